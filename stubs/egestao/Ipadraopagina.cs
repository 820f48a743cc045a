// Stand-in for the business layer's page helper (egestao.Ipadraopagina): EnvioEmail sends through
// System.Net.Mail with Web.config's settings; with the pickup-directory setting each mail is a
// .eml file (a relative pickup folder is taken under |DataDirectory|).
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using egestao.Negocio;

namespace egestao
{
    public class Ipadraopagina
    {
        public void EnvioEmail(string remetente, string assunto, string mensagem, string destinatario)
        {
            var secao = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (var smtp = new SmtpClient())
            using (var email = new MailMessage(remetente, destinatario, assunto, mensagem))
            {
                // o SmtpClient do Mono não lê deliveryMethod da configuração
                smtp.DeliveryMethod = secao.DeliveryMethod;
                if (smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    string pasta = Path.Combine(clsBase.PastaDados, secao.SpecifiedPickupDirectory.PickupDirectoryLocation ?? "email");
                    Directory.CreateDirectory(pasta);
                    smtp.PickupDirectoryLocation = pasta;
                }
                smtp.Send(email);
            }
        }
    }
}
