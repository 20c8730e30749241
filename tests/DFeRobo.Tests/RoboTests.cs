/*
 * xUnit tests that run the program inside a disposable `Ambiente` folder set. Each test writes
 * input files into upload folders, calls `Executar`, and checks which folders the files reach, the
 * text it returns, and the values read back with `Controle`. Settings are changed with
 * `Configurar`, and most tests call `IniciarServico` before `Executar`. `EnviarUmaDeCadaOrigem`
 * and `Evento` build inputs that several tests share.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DFeRobo.Tests
{
    public class RoboTests
    {
        /// <summary>
        /// Counterparty and carrier identifiers. They differ from `Ambiente.Cnpj`, so a note's
        /// origin (emitted, received or carried) depends on which party the company's number fills.
        /// </summary>
        private const string Outro = "99888777000100", Transportador = "55444333000122";

        [Fact]
        public void SemSenhaNaoEnviaNada()
        {
            using (var ambiente = new Ambiente())
            {
                // With an empty password the run must stop before uploading. It reports the
                // missing credentials, leaves `a.xml` in place and never creates the processed
                // folder.
                ambiente.Configurar("Senha", "");
                ambiente.Escrever("UploadEmitidas/a.xml", Ambiente.NFe(Ambiente.Chave("1912", Ambiente.Cnpj, 1), Ambiente.Cnpj, Outro));

                string saida = ambiente.Executar();

                Assert.Contains("Ausencia de usuário ou senha.", saida);
                Assert.Equal(new[] { "a.xml" }, ambiente.Arquivos("UploadEmitidas"));
                Assert.False(Directory.Exists(ambiente.Caminho("UploadEmitidasProcessadas")));
            }
        }

        [Fact]
        public void UploadSeparaProcessadosInvalidosENaoProcessados()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                // Only this file is a well-formed NF-e. The next four cover a non-XML name, an
                // empty file, XML of another shape, and truncated XML in the received folder.
                ambiente.Escrever("UploadEmitidas/valida.xml", Ambiente.NFe(Ambiente.Chave("1912", Ambiente.Cnpj, 1), Ambiente.Cnpj, Outro));
                ambiente.Escrever("UploadEmitidas/texto.txt", "texto");
                ambiente.Escrever("UploadEmitidas/vazia.xml", "");
                ambiente.Escrever("UploadEmitidas/outra.xml", "<nota><numero>1</numero></nota>");
                ambiente.Escrever("UploadRecebidas/quebrada.xml", "<nfeProc><NFe>");

                ambiente.Executar();

                // The processed copy lands in a subfolder named by the first argument given to
                // `Chave`, here "1912".
                Assert.Equal(new[] { Path.Combine("1912", "valida.xml") }, ambiente.Arquivos("UploadEmitidasProcessadas"));
                // Files that are not NF-e go to `ArquivosInvalidos`. The truncated XML goes to
                // `ArquivosNaoProcessados` instead. Expected names are in alphabetical order, so
                // the test depends on `Arquivos` returning them sorted.
                Assert.Equal(new[] { "outra.xml", "texto.txt", "vazia.xml" }, ambiente.Arquivos("ArquivosInvalidos"));
                Assert.Equal(new[] { "quebrada.xml" }, ambiente.Arquivos("ArquivosNaoProcessados"));
                Assert.Empty(ambiente.Arquivos("UploadEmitidas"));

                // A second run on the same environment with a wrong password. The rejected file
                // must stay in `UploadEmitidas` and the output must carry code 2.
                ambiente.Configurar("Senha", "errada");
                ambiente.Escrever("UploadEmitidas/recusada.xml", Ambiente.NFe(Ambiente.Chave("2001", Ambiente.Cnpj, 2), Ambiente.Cnpj, Outro));
                string saida = ambiente.Executar();

                Assert.Contains("Código: 2", saida);
                Assert.Equal(new[] { "recusada.xml" }, ambiente.Arquivos("UploadEmitidas"));
            }
        }

        [Fact]
        public void DownloadTrazCadaOrigemEGravaONsu()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                string emitida, recebida, transportada;
                EnviarUmaDeCadaOrigem(ambiente, out emitida, out recebida, out transportada);

                ambiente.Executar();

                // Each note returns under its key in the download folder for its origin. The
                // carried note was uploaded as received but must come back in `DownloadTerceiras`.
                Assert.Equal(new[] { emitida + ".xml" }, ambiente.Arquivos("DownloadEmitidas"));
                Assert.Equal(new[] { recebida + ".xml" }, ambiente.Arquivos("DownloadRecebidas"));
                Assert.Equal(new[] { transportada + ".xml" }, ambiente.Arquivos("DownloadTerceiras"));
                Assert.Contains("<CNPJ>" + Outro + "</CNPJ>", File.ReadAllText(ambiente.Caminho("DownloadRecebidas/" + recebida + ".xml")));
                // One NSU is stored per origin. The expected values follow the order emitidos,
                // recebidos, terceiros.
                Assert.Equal(new[] { "1", "2", "3" }, new[] { "emitidos", "recebidos", "terceiros" }.Select(o => ambiente.Controle("NSU", o)));

                // After the file is deleted, a second run must not bring it back, so a document
                // already downloaded is not fetched again.
                File.Delete(ambiente.Caminho("DownloadEmitidas/" + emitida + ".xml"));
                ambiente.Executar();
                Assert.Empty(ambiente.Arquivos("DownloadEmitidas"));
            }
        }

        [Fact]
        public void DownloadOrganizaPorCnpjEData()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                // Setting 2 nests downloads as company number, then the "1912"-style period from
                // the key, then the key file.
                ambiente.Configurar("OrganizacaoPastas", "2");
                string chave = Ambiente.Chave("2001", Ambiente.Cnpj, 1);
                ambiente.Escrever("UploadEmitidas/a.xml", Ambiente.NFe(chave, Ambiente.Cnpj, Outro));

                ambiente.Executar();

                Assert.Equal(new[] { Path.Combine(Ambiente.Cnpj, "2001", chave + ".xml") }, ambiente.Arquivos("DownloadEmitidas"));
            }
        }

        [Fact]
        public void GeraDanfeEDacte()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                ambiente.Configurar("GerarDANFeDACTe", "1");
                // The extra "57" argument makes `Chave` build a CT-e key. The NF-e key uses the
                // default from the three-argument call.
                string nfe = Ambiente.Chave("1912", Ambiente.Cnpj, 1), cte = Ambiente.Chave("2001", Ambiente.Cnpj, 2, "57");
                ambiente.Escrever("UploadEmitidas/a.xml", Ambiente.NFe(nfe, Ambiente.Cnpj, Outro));
                ambiente.Escrever("UploadEmitidas/b.xml", Ambiente.CTe(cte, Ambiente.Cnpj, Outro));

                ambiente.Executar();

                string danfe = File.ReadAllText(ambiente.Caminho("DownloadEmitidas/" + nfe + ".pdf"));
                string dacte = File.ReadAllText(ambiente.Caminho("DownloadEmitidas/" + cte + ".pdf"));
                // Each PDF is named after its key in `DownloadEmitidas`. The tests check that it
                // starts with the PDF header and holds the document-type label. The DANFE must
                // also contain the key.
                Assert.StartsWith("%PDF", danfe);
                Assert.Contains("(DANFE)", danfe);
                Assert.Contains(nfe, danfe);
                Assert.StartsWith("%PDF", dacte);
                Assert.Contains("(DACTE)", dacte);
                foreach (string chave in new[] { nfe, cte })
                {
                    // The four bytes at offsets 10 to 13 of every generated PDF must equal this
                    // fixed sequence.
                    Assert.Equal(new byte[] { 0xE2, 0xE3, 0xCF, 0xD3 }, File.ReadAllBytes(ambiente.Caminho("DownloadEmitidas/" + chave + ".pdf")).Skip(10).Take(4));
                }
            }
        }

        [Fact]
        public void DocsVaoEVoltam()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                // Non-text bytes check that the round trip keeps the content exactly as written.
                byte[] original = { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF, 0xC3, 0x28, 0x0A };
                Directory.CreateDirectory(ambiente.Caminho("UploadDOCs"));
                File.WriteAllBytes(ambiente.Caminho("UploadDOCs/nota.pdf"), original);

                ambiente.Executar();

                // The processed upload goes under a subfolder made from the two-digit year and
                // two-digit month of the current date.
                Assert.Equal(new[] { Path.Combine(DateTime.Now.ToString("yyMM"), "nota.pdf") }, ambiente.Arquivos("UploadProcessadasDOCs"));
                Assert.Equal(original, File.ReadAllBytes(ambiente.Caminho("DownloadDOCs/nota.pdf")));
                // One upload yields four outputs: the original name plus `_email`, `_extraido` and
                // `_padrao` text files.
                Assert.Equal(new[] { "nota.pdf", "nota_email.txt", "nota_extraido.txt", "nota_padrao.txt" }, ambiente.Arquivos("DownloadDOCs"));
                Assert.Equal("1", ambiente.Controle("docs", "original"));
                Assert.Equal("1", ambiente.Controle("docs", "padrao"));
            }
        }

        [Fact]
        public void EventosChegamPorOrigemEFiltramCancelamento()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                // Setting `apenasCancelamento` for `recebidos` before the run filters that
                // origin's events. Only cancellation (`110111`) events are kept for received
                // notes.
                ambiente.Controle("apenasCancelamento", "recebidos", "x");
                string emitida, recebida, transportada;
                EnviarUmaDeCadaOrigem(ambiente, out emitida, out recebida, out transportada);
                Evento(ambiente, "1.xml", emitida, "110111", "Cancelamento");
                Evento(ambiente, "2.xml", recebida, "210200", "Confirmacao da Operacao");
                Evento(ambiente, "3.xml", recebida, "110111", "Cancelamento");
                // Events 1 and 4 belong to the other origins and must pass unfiltered. Event 2 is
                // a confirmation on the received note, so the filter must drop it.
                Evento(ambiente, "4.xml", transportada, "110110", "Carta de Correcao");

                ambiente.Executar();

                // Event files are named key + "_" + the input file's base name, in a folder per
                // origin.
                Assert.Equal(new[] { emitida + "_1.xml" }, ambiente.Arquivos("DownloadEventosEmitidas"));
                Assert.Equal(new[] { recebida + "_3.xml" }, ambiente.Arquivos("DownloadEventosRecebidas"));
                Assert.Equal(new[] { transportada + "_4.xml" }, ambiente.Arquivos("DownloadEventosTerceiras"));
                // The received origin's event NSU is 3, not 2. The dropped confirmation does not
                // leave it behind.
                Assert.Equal(new[] { "1", "3", "4" }, new[] { "emitidos", "recebidos", "terceiros" }.Select(o => ambiente.Controle("nsuEventos", o)));
            }
        }

        [Fact]
        public void EnviaNoMaximoCinquentaPorExecucao()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                for (int n = 1; n <= 51; n++)
                {
                    // `D2` padding gives names 01 to 51, so they sort in numeric order.
                    ambiente.Escrever("UploadEmitidas/" + n.ToString("D2") + ".xml", Ambiente.NFe(Ambiente.Chave("1912", Ambiente.Cnpj, n), Ambiente.Cnpj, Outro));
                }

                ambiente.Executar();

                // A run sends at most 50 files and leaves the 51st for the next run, which then
                // processes it.
                Assert.Equal(50, ambiente.Arquivos("UploadEmitidasProcessadas").Length);
                Assert.Single(ambiente.Arquivos("UploadEmitidas"));

                ambiente.Executar();

                Assert.Equal(51, ambiente.Arquivos("UploadEmitidasProcessadas").Length);
            }
        }

        [Fact]
        public void DocsComOrganizacaoDePastasUsamSubpastas()
        {
            using (var ambiente = new Ambiente())
            {
                ambiente.IniciarServico();
                // Setting 1 splits DOC outputs into `Email`, `Extraido`, `Original` and `Padrao`
                // subfolders.
                ambiente.Configurar("OrganizacaoPastas", "1");
                ambiente.Escrever("UploadDOCs/nota.txt", "conteudo");

                ambiente.Executar();

                Assert.Equal(new[] { Path.Combine("Email", "nota_email.txt"), Path.Combine("Extraido", "nota_extraido.txt"), Path.Combine("Original", "nota.txt"), Path.Combine("Padrao", "nota_padrao.txt") },
                    ambiente.Arquivos("DownloadDOCs"));
                // The `_padrao` copy of a plain text upload keeps the original content unchanged.
                Assert.Equal("conteudo", File.ReadAllText(ambiente.Caminho("DownloadDOCs/Padrao/nota_padrao.txt")));
            }
        }

        /// <summary>Puts into the upload folders an NF-e emitted by, one addressed to and one carried by the company.</summary>
        private static void EnviarUmaDeCadaOrigem(Ambiente ambiente, out string emitida, out string recebida, out string transportada)
        {
            // All three keys use period "1912" and sequence numbers 1 to 3, so the keys differ and
            // can be told apart in assertions.
            emitida = Ambiente.Chave("1912", Ambiente.Cnpj, 1);
            recebida = Ambiente.Chave("1912", Outro, 2);
            transportada = Ambiente.Chave("1912", Transportador, 3);
            ambiente.Escrever("UploadEmitidas/a.xml", Ambiente.NFe(emitida, Ambiente.Cnpj, Outro));
            ambiente.Escrever("UploadRecebidas/b.xml", Ambiente.NFe(recebida, Outro, Ambiente.Cnpj));
            // The fourth argument puts the company into the note as carrier. Neither the issuer
            // nor the recipient is the company.
            ambiente.Escrever("UploadRecebidas/c.xml", Ambiente.NFe(transportada, Transportador, Outro, Ambiente.Cnpj));
        }

        private static void Evento(Ambiente ambiente, string nome, string chave, string tpEvento, string descricao)
        {
            // Writes a minimal `procEventoNFe` in the NF-e namespace holding just the key, event
            // type and description. It goes into `Eventos` under the given file name.
            ambiente.Escrever("Eventos/" + nome, "<procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><evento><infEvento><chNFe>" + chave + "</chNFe><tpEvento>" + tpEvento +
                "</tpEvento><detEvento><descEvento>" + descricao + "</descEvento></detEvento></infEvento></evento></procEventoNFe>");
        }
    }
}
