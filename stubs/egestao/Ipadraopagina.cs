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
            EnvioEmail(remetente, assunto, mensagem, destinatario, null);
        }

        /// <summary>Destinatários separados por ponto e vírgula; o anexo vai junto quando informado.</summary>
        public void EnvioEmail(string remetente, string assunto, string mensagem, string destinatario, Attachment anexo)
        {
            var secao = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (var smtp = new SmtpClient())
            using (var email = new MailMessage(remetente, destinatario.Replace(';', ','), assunto, mensagem))
            {
                if (anexo != null)
                    email.Attachments.Add(anexo);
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
