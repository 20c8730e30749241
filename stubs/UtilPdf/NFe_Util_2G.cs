// Stand-in for the DANFE printing library NFe_Util_2G, which can't be had: only the call that
// Program.geraPDFDanfe makes. It writes a small PDF for an NF-e and throws for any other XML.
namespace NFe_Util_2G
{
    public class Util
    {
        public void geraPdfDANFE(string xml, string logotipo, string opcao1, string opcao2, string opcao3, string opcao4, string orientacao, string parametros, ref string resultado)
        {
            string chave = UtilPdf.PdfSimples.Gerar(xml, "DANFE", "http://www.portalfiscal.inf.br/nfe", new[] { "NFe" }, "infNFe", parametros);
            resultado = "DANFE gerado com sucesso: " + chave;
        }
    }
}
