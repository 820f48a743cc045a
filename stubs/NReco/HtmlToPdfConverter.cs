// Stand-in for NReco.PdfGenerator (a wrapper of wkhtmltopdf): hands the HTML on to Debian's
// wkhtmltopdf and returns or writes the PDF.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public byte[] GeneratePdf(string htmlContent)
        {
            string saida = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                GeneratePdf(htmlContent, null, saida);
                return File.ReadAllBytes(saida);
            }
            finally
            {
                File.Delete(saida);
            }
        }

        /// <summary>
        /// coverHtml is ignored in this stub, unlike NReco, which adds it to the PDF as a cover
        /// page when it is not null.
        /// </summary>
        public void GeneratePdf(string htmlContent, string coverHtml, string outputPdfFilePath)
        {
            string entrada = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(entrada, htmlContent);
            try
            {
                var inicio = new ProcessStartInfo("wkhtmltopdf", $"--quiet \"{entrada}\" \"{outputPdfFilePath}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true
                };
                using (Process processo = Process.Start(inicio))
                {
                    string erro = processo.StandardError.ReadToEnd();
                    processo.WaitForExit();
                    if (processo.ExitCode != 0 && !File.Exists(outputPdfFilePath))
                        throw new Exception("wkhtmltopdf: " + erro);
                }
            }
            finally
            {
                File.Delete(entrada);
            }
        }
    }
}
