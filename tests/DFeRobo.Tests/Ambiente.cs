using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DFeRobo.Tests
{
    /// <summary>
    /// A copy of the robot's output folder with its own config and controle.xml, where
    /// DFeRobo.exe runs as a user runs it, and optionally the web-service stand-in on a free port.
    /// </summary>
    public sealed class Ambiente : IDisposable
    {
        public const string Cnpj = "11222333000181";
        private static readonly string Raiz, Saida;
        /// <summary>
        /// A new GUID per instance keeps each test's folder apart from the others.
        /// </summary>
        public readonly string Pasta = Path.Combine(Path.GetTempPath(), "dferobo-" + Guid.NewGuid().ToString("N"));
        private Process _servico;

        static Ambiente()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Raiz = Path.GetFullPath(Path.Combine(bin, "../../../../.."));
            Saida = bin.Substring(bin.IndexOf(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar, StringComparison.Ordinal) + 1);
        }

        public Ambiente()
        {
            Directory.CreateDirectory(Pasta);
            // Logs and controle.xml are skipped so that every test starts from the controle.xml in
            // src, which is copied next.
            foreach (string arquivo in Directory.GetFiles(Path.Combine(Raiz, "src", Saida)).Where(a => !a.EndsWith(".log") && !a.EndsWith("controle.xml")))
            {
                File.Copy(arquivo, Path.Combine(Pasta, Path.GetFileName(arquivo)));
            }
            File.Copy(Path.Combine(Raiz, "src", "controle.xml"), Path.Combine(Pasta, "controle.xml"));
            Configurar("Usuario", "usuario");
            Configurar("Senha", "senha");
        }

        public string Caminho(string relativo) => Path.Combine(Pasta, relativo);

        public static int PortaLivre()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // caller can bind that port.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            int porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            return porta;
        }

        /// <summary>Sets an appSettings value of DFeRobo.exe.config.</summary>
        public void Configurar(string chave, string valor)
        {
            string config = Caminho("DFeRobo.exe.config");
            XDocument doc = XDocument.Load(config);
            // Single throws unless exactly one add element has the key, so a test can only set
            // keys the config already holds.
            doc.Descendants("add").Single(e => (string)e.Attribute("key") == chave).SetAttributeValue("value", valor);
            doc.Save(config);
        }

        /// <summary>Sets a value of controle.xml, such as ("apenasCancelamento", "recebidos", "x").</summary>
        public void Controle(string elemento, string filho, string valor)
        {
            XDocument doc = XDocument.Load(Caminho("controle.xml"));
            // The element and its child must already exist, or a NullReferenceException is thrown.
            doc.Root.Element(elemento).Element(filho).Value = valor;
            doc.Save(Caminho("controle.xml"));
        }

        public string Controle(string elemento, string filho) => XDocument.Load(Caminho("controle.xml")).Root.Element(elemento).Element(filho).Value;

        /// <summary>Starts the web-service stand-in on a free port and points the robot's endpoints at it.</summary>
        public void IniciarServico()
        {
            string endereco = "http://localhost:" + PortaLivre() + "/";
            string config = Caminho("DFeRobo.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("http://localhost:8733/", endereco));
            Directory.CreateDirectory(Caminho("Eventos"));

            _servico = Iniciar(Path.Combine(Raiz, "stubs", "DFeServico", Saida, "DFeServico.exe"),
                "Endereco=" + endereco + " Usuario=usuario Senha=senha Cnpj=11222333 PastaEventos=" + Caminho("Eventos"));
            string linha = _servico.StandardOutput.ReadLine();
            Assert.StartsWith("Serviços em", linha);
        }

        public static Process Iniciar(string exe, string argumentos, string pasta = null)
        {
            // The path is quoted so folders with spaces survive, and the working folder defaults
            // to the executable's own.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + argumentos)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = pasta ?? Path.GetDirectoryName(exe)
            };
            return Process.Start(info);
        }

        /// <summary>Runs "mono DFeRobo.exe" in the folder and returns what it printed.</summary>
        public string Executar(params (string nome, string valor)[] ambiente)
        {
            var info = new ProcessStartInfo("mono", "DFeRobo.exe") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Pasta };
            foreach (var variavel in ambiente)
            {
                info.EnvironmentVariables[variavel.nome] = variavel.valor;
            }
            using (Process robo = Process.Start(info))
            {
                // Output is read to the end before the wait, so the robot cannot block on a full
                // pipe; a run longer than 120 seconds fails the test.
                string saida = robo.StandardOutput.ReadToEnd();
                Assert.True(robo.WaitForExit(120000));
                return saida;
            }
        }

        public string Escrever(string relativo, string conteudo)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Caminho(relativo)));
            File.WriteAllText(Caminho(relativo), conteudo);
            return Caminho(relativo);
        }

        /// <summary>
        /// Files from all subfolders are listed with paths relative to the folder and sorted; a
        /// missing folder gives an empty array.
        /// </summary>
        public string[] Arquivos(string pasta) =>
            Directory.Exists(Caminho(pasta)) ? Directory.GetFiles(Caminho(pasta), "*", SearchOption.AllDirectories).Select(a => a.Substring(Caminho(pasta).Length + 1)).OrderBy(a => a).ToArray() : new string[0];

        /// <summary>A key of 44 digits for model 55 (NF-e) or 57 (CT-e): state 35, yyMM, the issuer's CNPJ, number n.</summary>
        public static string Chave(string aamm, string cnpj, int n, string modelo = "55") => "35" + aamm + cnpj + modelo + "001" + n.ToString("D9") + "1" + n.ToString("D8") + "1";

        /// <summary>An NF-e inside its nfeProc envelope, as the robot expects it.</summary>
        public static string NFe(string chave, string emit, string dest, string transportador = "99000111000199") =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"4.00\">\n  <NFe>\n    <infNFe Id=\"NFe" + chave + "\" versao=\"4.00\">\n" +
            "      <ide><dhEmi>20" + chave.Substring(2, 2) + "-" + chave.Substring(4, 2) + "-10T10:00:00-03:00</dhEmi></ide>\n      <emit><CNPJ>" + emit + "</CNPJ></emit>\n      <dest><CNPJ>" + dest + "</CNPJ></dest>\n" +
            "      <transp><transporta><CNPJ>" + transportador + "</CNPJ></transporta></transp>\n    </infNFe>\n  </NFe>\n</nfeProc>\n";

        /// <summary>
        /// Unlike NFe, this XML has no declaration, no dest and a fixed issue date of 2020-01-05,
        /// and the third CNPJ goes in rem.
        /// </summary>
        public static string CTe(string chave, string emit, string rem) =>
            "<cteProc xmlns=\"http://www.portalfiscal.inf.br/cte\"><CTe><infCte Id=\"CTe" + chave + "\"><ide><dhEmi>2020-01-05T10:00:00-03:00</dhEmi></ide><emit><CNPJ>" + emit + "</CNPJ></emit><rem><CNPJ>" + rem + "</CNPJ></rem></infCte></CTe></cteProc>";

        public void Dispose()
        {
            if (_servico != null && !_servico.HasExited)
            {
                _servico.Kill();
                _servico.WaitForExit(10000);
            }
            try
            {
                // An IOException leaves the folder in place instead of failing the test.
                Directory.Delete(Pasta, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
