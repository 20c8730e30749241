// Stand-in for the vendor's DF-e and DOCs web services, which can't be had: hosts both services
// with Mono's ServiceHost on BasicHttpBinding and keeps what it receives in memory while it runs.
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;

namespace DFeServico
{
    public static class Program
    {
        /// <summary>Page size of every download.</summary>
        public const int Pagina = 50;

        public static string Usuario, Senha, Cnpj, PastaEventos;

        public static void Main(string[] args)
        {
            string endereco = Configuracao(args, "Endereco");
            Usuario = Configuracao(args, "Usuario");
            Senha = Configuracao(args, "Senha");
            Cnpj = Configuracao(args, "Cnpj");
            PastaEventos = Configuracao(args, "PastaEventos");

            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;

            var hostDFe = new ServiceHost(new ServicoDFe(), new Uri(endereco + "DFe"));
            hostDFe.AddServiceEndpoint(typeof(IDFeServidor), binding, "");
            var hostDOCs = new ServiceHost(new ServicoDOCs(), new Uri(endereco + "DOCs"));
            hostDOCs.AddServiceEndpoint(typeof(IDOCsServidor), binding, "");
            hostDFe.Open();
            hostDOCs.Open();

            Console.WriteLine("Serviços em " + endereco + "DFe e " + endereco + "DOCs (eventos em " + PastaEventos + ").");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>An argument "Chave=valor" overrides the appSettings key of the same name.</summary>
        private static string Configuracao(string[] args, string chave)
        {
            foreach (string arg in args)
            {
                if (arg.StartsWith(chave + "=", StringComparison.OrdinalIgnoreCase))
                {
                    return arg.Substring(chave.Length + 1);
                }
            }
            return ConfigurationManager.AppSettings[chave] ?? "";
        }

        /// <summary>Null when the pair is the account's, else the message of code "2".</summary>
        public static string VerificarConta(string usuario, string senha, string operacao)
        {
            bool valida = usuario == Usuario && senha == Senha;
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + operacao + (valida ? "" : ": usuário ou senha inválidos"));
            return valida ? null : "Usuário ou senha inválidos.";
        }

        /// <summary>Reads an NSU sent by the robot; empty means 0.</summary>
        public static int Nsu(string valor)
        {
            int nsu;
            return int.TryParse(valor, out nsu) ? nsu : 0;
        }
    }
}
