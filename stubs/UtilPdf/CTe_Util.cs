// Stand-in for the DACTE printing library CTe_Util, which can't be had: only the call that
// Program.geraPDFDacte makes. It writes a small PDF for a CT-e or CT-e OS and throws for any other XML.
namespace CTe_Util
{
    public class Util
    {
        public void geraPdfDACTE(string xml, string logotipo, string opcao1, string opcao2, string parametros, out string resultado)
        {
            string chave = UtilPdf.PdfSimples.Gerar(xml, "DACTE", "http://www.portalfiscal.inf.br/cte", new[] { "CTe", "CTeOS" }, "infCte", parametros);
            resultado = "DACTE gerado com sucesso: " + chave;
        }
    }
}
