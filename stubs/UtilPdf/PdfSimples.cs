// Stand-in: part of the replacement for the DANFE/DACTE printing libraries (NFe_Util_2G and
// CTe_Util), which can't be had. It writes a small one-page PDF naming the document, with the
// usual binary comment line after the header.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace UtilPdf
{
    internal static class PdfSimples
    {
        /// <summary>
        /// Finds the element "documento" (NFe, CTe, CTeOS) in the namespace given; throws when the
        /// XML is not of that type. Writes the PDF to the path of "[ARQUIVO=path]" and returns the key.
        /// </summary>
        internal static string Gerar(string xml, string tipo, XNamespace ns, string[] documentos, string infElemento, string parametros)
        {
            XDocument doc = XDocument.Parse(xml);
            XElement inf = doc.Descendants().Where(e => documentos.Any(d => e.Name == ns + d)).Elements(ns + infElemento).FirstOrDefault();
            if (inf == null)
            {
                throw new ArgumentException("O XML informado não é do tipo " + tipo + ".");
            }
            string chave = ((string)inf.Attribute("Id") ?? "").Replace("NFe", "").Replace("CTe", "");

            int inicio = parametros.IndexOf("[ARQUIVO=", StringComparison.Ordinal);
            int fim = inicio < 0 ? -1 : parametros.IndexOf(']', inicio);
            if (fim < 0)
            {
                throw new ArgumentException("Parâmetro [ARQUIVO=caminho] não informado.");
            }
            string caminho = parametros.Substring(inicio + 9, fim - inicio - 9);

            string texto = "BT /F1 18 Tf 50 780 Td (" + tipo + ") Tj 0 -30 Td /F1 10 Tf (Chave: " + chave + ") Tj ET";
            string[] objetos =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + texto.Length + " >>\nstream\n" + texto + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n");
            var posicoes = new int[objetos.Length];
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int posicao in posicoes)
            {
                pdf.Append(posicao.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(caminho, pdf.ToString(), Encoding.GetEncoding("ISO-8859-1"));
            return chave;
        }
    }
}
