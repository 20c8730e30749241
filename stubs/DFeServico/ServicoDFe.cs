// Stand-in for the vendor's DF-e web service (contract WSDFe.IDFe): stores the NF-e and CT-e it
// receives, numbers them by NSU and serves them back by origin; serves the events of a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using DFeRobo.WSDFe;

namespace DFeServico
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ServicoDFe : IDFeServidor
    {
        private static readonly XNamespace NFe = "http://www.portalfiscal.inf.br/nfe";
        private static readonly XNamespace CTe = "http://www.portalfiscal.inf.br/cte";

        private class Dfe
        {
            public int Nsu;
            public string Chave, Xml;
            public XElement Inf;
        }

        private readonly List<Dfe> _documentos = new List<Dfe>();

        public RetornoInclusao Inclusao(ChamadaInclusao chamadaInclusao)
        {
            string erro = Program.VerificarConta(chamadaInclusao.usuario, chamadaInclusao.senha, "IDFe.Inclusao");
            if (erro != null)
            {
                return new RetornoInclusao { statusGeral = Status("2", erro) };
            }

            XElement inf = null;
            try
            {
                inf = XDocument.Parse(chamadaInclusao.documento).Descendants()
                    .Where(e => e.Name == NFe + "NFe" || e.Name == CTe + "CTe" || e.Name == CTe + "CTeOS")
                    .Elements().FirstOrDefault(e => e.Name == NFe + "infNFe" || e.Name == CTe + "infCte");
            }
            catch (Exception)
            {
            }
            string id = (string)inf?.Attribute("Id");
            if (string.IsNullOrEmpty(id))
            {
                return new RetornoInclusao { statusGeral = Status("1", "Documento não é uma NF-e, CT-e ou CT-e OS.") };
            }

            var dfe = new Dfe { Nsu = _documentos.Count + 1, Chave = id.Substring(3), Xml = chamadaInclusao.documento, Inf = inf };
            _documentos.Add(dfe);
            return new RetornoInclusao { statusGeral = Status("0", "Documento incluído. NSU " + dfe.Nsu) };
        }

        public RetornoDownload Download(ChamadaDownload chamadaDownload)
        {
            string erro = Program.VerificarConta(chamadaDownload.usuario, chamadaDownload.senha, "IDFe.Download");
            if (erro != null)
            {
                return new RetornoDownload { statusGeral = Status("2", erro) };
            }

            DateTime dataInicio;
            bool porData = DateTime.TryParse(chamadaDownload.dataInicio, CultureInfo.InvariantCulture, DateTimeStyles.None, out dataInicio);
            string cnpj = Cnpj(chamadaDownload.cnpjFilial);
            var pagina = _documentos
                .Where(d => d.Nsu > Program.Nsu(chamadaDownload.nsuDfe) && DaOrigem(d.Inf, chamadaDownload.tipoDocumento, cnpj))
                .Where(d => !chamadaDownload.apenasTransportador || Casa(CnpjDe(d.Inf, d.Inf.Name.LocalName == "infNFe" ? "transp/transporta" : "emit"), cnpj))
                .Where(d => !porData || Emissao(d.Inf) >= dataInicio.Date)
                .Take(Program.Pagina)
                .Select(d => new Documento { chaveDfe = d.Chave, dfe = d.Xml, nsuDfe = d.Nsu.ToString() })
                .ToArray();

            if (pagina.Length == 0)
            {
                return new RetornoDownload { statusGeral = Status("1", "Nenhum documento localizado.") };
            }
            return new RetornoDownload { documentos = pagina, statusGeral = Status("0", pagina.Length + " documento(s).", pagina.Last().nsuDfe) };
        }

        public RetornoDownloadEventos DownloadEventos(ChamadaDownloadEventos chamadaDownloadEventos)
        {
            string erro = Program.VerificarConta(chamadaDownloadEventos.usuario, chamadaDownloadEventos.senha, "IDFe.DownloadEventos");
            if (erro != null)
            {
                return new RetornoDownloadEventos { statusGeral = Status("2", erro) };
            }

            string cnpj = Cnpj(chamadaDownloadEventos.cnpjFilial);
            var arquivos = Directory.Exists(Program.PastaEventos) ? Directory.GetFiles(Program.PastaEventos, "*.xml").OrderBy(a => a, StringComparer.Ordinal).ToArray() : new string[0];
            var eventos = new List<Evento>();
            for (int i = Program.Nsu(chamadaDownloadEventos.nsuEvento); i < arquivos.Length && eventos.Count < Program.Pagina; i++)
            {
                string xml = File.ReadAllText(arquivos[i]);
                XDocument evento = XDocument.Parse(xml);
                string chave = evento.Descendants().FirstOrDefault(e => e.Name.LocalName == "chNFe" || e.Name.LocalName == "chCTe")?.Value;
                string tpEvento = evento.Descendants().FirstOrDefault(e => e.Name.LocalName == "tpEvento")?.Value;
                Dfe dfe = _documentos.FirstOrDefault(d => d.Chave == chave);
                if (dfe != null && DaOrigem(dfe.Inf, chamadaDownloadEventos.tipoDocumento, cnpj) && (!chamadaDownloadEventos.apenasCancelamento || tpEvento == "110111"))
                {
                    string descricao = evento.Descendants().FirstOrDefault(e => e.Name.LocalName == "descEvento")?.Value;
                    eventos.Add(new Evento { chave = chave, xml = xml, descricao = descricao, nsuEvento = (i + 1).ToString() });
                }
            }

            if (eventos.Count == 0)
            {
                return new RetornoDownloadEventos { statusGeral = Status("1", "Nenhum evento localizado.") };
            }
            return new RetornoDownloadEventos { documentos = eventos.ToArray(), statusGeral = Status("0", eventos.Count + " evento(s).", eventos.Last().nsuEvento) };
        }

        private static StatusGeral Status(string codigo, string mensagem, string ultNsu = null)
        {
            return new StatusGeral { codigo = codigo, mensagem = mensagem, ultNsu = ultNsu };
        }

        /// <summary>The branch CNPJ when given, else the account's.</summary>
        private static string Cnpj(string cnpjFilial)
        {
            return string.IsNullOrEmpty(cnpjFilial) ? Program.Cnpj : cnpjFilial;
        }

        /// <summary>A CNPJ matches the company's when it begins with it (root or full CNPJ).</summary>
        private static bool Casa(string valor, string cnpj)
        {
            return !string.IsNullOrEmpty(valor) && !string.IsNullOrEmpty(cnpj) && valor.StartsWith(cnpj, StringComparison.Ordinal);
        }

        /// <summary>The CNPJ of a path of elements under infNFe/infCte, such as "emit" or "transp/transporta".</summary>
        private static string CnpjDe(XElement inf, string caminho)
        {
            IEnumerable<XElement> elementos = new[] { inf };
            foreach (string nome in caminho.Split('/'))
            {
                elementos = elementos.Elements(inf.Name.Namespace + nome);
            }
            return elementos.Elements(inf.Name.Namespace + "CNPJ").FirstOrDefault()?.Value;
        }

        /// <summary>1 - emitted by the company, 0 - addressed to it, 3 - it stands elsewhere in the document.</summary>
        private static bool DaOrigem(XElement inf, string tipoDocumento, string cnpj)
        {
            bool emitente = Casa(CnpjDe(inf, "emit"), cnpj);
            bool destinatario = Casa(CnpjDe(inf, "dest"), cnpj);
            switch (tipoDocumento)
            {
                case "1": return emitente;
                case "0": return destinatario;
                case "3": return !emitente && !destinatario && inf.Descendants(inf.Name.Namespace + "CNPJ").Any(c => Casa(c.Value, cnpj));
                default: return false;
            }
        }

        private static DateTime Emissao(XElement inf)
        {
            XElement ide = inf.Element(inf.Name.Namespace + "ide");
            string data = (string)ide?.Element(inf.Name.Namespace + "dhEmi") ?? (string)ide?.Element(inf.Name.Namespace + "dEmi") ?? "";
            DateTime emissao;
            return DateTime.TryParse(data.Length >= 10 ? data.Substring(0, 10) : data, CultureInfo.InvariantCulture, DateTimeStyles.None, out emissao) ? emissao : DateTime.MinValue;
        }
    }
}
