// Stand-in for the vendor's DOCs web service (contract WSDOCs.IDOCs): stores the files it receives
// under the next id and serves them back as the original bytes or as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using DFeRobo.WSDOCs;

namespace DFeServico
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ServicoDOCs : IDOCsServidor
    {
        private static readonly string[] Tipos = { "original", "email", "extraido", "padrao" };

        private readonly List<ChamadaInclusaoDocs> _docs = new List<ChamadaInclusaoDocs>();

        public RetornoInclusao Inclusao(ChamadaInclusaoDocs chamadaInclusaoDocs)
        {
            string erro = Program.VerificarConta(chamadaInclusaoDocs.usuario, chamadaInclusaoDocs.senha, "IDOCs.Inclusao");
            if (erro != null)
            {
                return new RetornoInclusao { statusGeral = Status("2", erro) };
            }
            if (chamadaInclusaoDocs.documento == null || chamadaInclusaoDocs.documento.Length == 0)
            {
                return new RetornoInclusao { statusGeral = Status("1", "Documento vazio.") };
            }

            _docs.Add(chamadaInclusaoDocs);
            return new RetornoInclusao { statusGeral = Status("0", "Documento incluído. Id " + _docs.Count) };
        }

        public RetornoDownloadDocs Download(ChamadaDownload chamadaDownload)
        {
            string erro = Program.VerificarConta(chamadaDownload.usuario, chamadaDownload.senha, "IDOCs.Download");
            if (erro != null)
            {
                return new RetornoDownloadDocs { statusGeral = Status("2", erro) };
            }
            int tipo = Array.IndexOf(new[] { "0", "1", "2", "3" }, chamadaDownload.tipoDocumento);
            if (tipo < 0)
            {
                return new RetornoDownloadDocs { statusGeral = Status("1", "Tipo de documento inválido.") };
            }

            int inicio = Program.Nsu(chamadaDownload.nsuDfe);
            var pagina = _docs.Skip(inicio).Take(Program.Pagina).Select((d, i) => new Docs
            {
                id_doc = (inicio + i + 1).ToString(),
                nsu = (inicio + i + 1).ToString(),
                nome = tipo == 0 ? d.filename : Path.GetFileNameWithoutExtension(d.filename) + "_" + Tipos[tipo] + ".txt",
                file = tipo == 0 ? Convert.ToBase64String(d.documento) : Encoding.UTF8.GetString(d.documento)
            }).ToArray();

            if (pagina.Length == 0)
            {
                return new RetornoDownloadDocs { statusGeral = Status("1", "Nenhum documento localizado.") };
            }
            return new RetornoDownloadDocs { documentos = pagina, statusGeral = Status("0", pagina.Length + " documento(s).") };
        }

        private static StatusGeral Status(string codigo, string mensagem)
        {
            return new StatusGeral { codigo = codigo, mensagem = mensagem };
        }
    }
}
