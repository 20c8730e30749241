using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Amazon.S3;
using Amazon.S3.Model;
using Xunit;

namespace DFeRobo.Tests
{
    public class AmazonTests
    {
        /// <summary>
        /// The credentials "teste" match the ones the test's own S3 client uses against the
        /// emulator; SemChaveDeAcessoNaoTocaEmNada overrides accesskey after this call.
        /// </summary>
        private static void ConfigurarS3(Ambiente ambiente)
        {
            ambiente.Configurar("UseAWS", "1");
            ambiente.Configurar("AWSProfileName", "default");
            ambiente.Configurar("AWSRegion", "us-east-1");
            ambiente.Configurar("bucketpadrao", "bucketpadrao");
            ambiente.Configurar("bucketpadrao-in", "bucketpadrao-in");
            ambiente.Configurar("accesskey", "teste");
            ambiente.Configurar("secretaccesskey", "teste");
        }

        [Fact]
        public void UploadEDownloadNoBucket()
        {
            int porta = Ambiente.PortaLivre();
            string s3 = "http://127.0.0.1:" + porta;
            using (var ambiente = new Ambiente())
            using (Process moto = Process.Start(new ProcessStartInfo("python3", "-m moto.server -H 127.0.0.1 -p " + porta) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true }))
            {
                try
                {
                    // Both redirected streams are drained asynchronously so the server cannot
                    // stall on a full pipe.
                    moto.BeginErrorReadLine();
                    moto.BeginOutputReadLine();
                    Aguardar(porta);
                    ambiente.IniciarServico();
                    ConfigurarS3(ambiente);
                    ambiente.Configurar("UploadEmitidas", "UploadEmitidas");
                    // The key's yyMM "1912" is the folder the test expects the processed object to
                    // land under.
                    string chave = Ambiente.Chave("1912", Ambiente.Cnpj, 1), nfe = Ambiente.NFe(chave, Ambiente.Cnpj, "99888777000100");
                    // ForcePathStyle puts the bucket name in the URL path, since the emulator is
                    // reached by IP address and not by a host name per bucket.
                    var bucket = new AmazonS3Client("teste", "teste", new AmazonS3Config { ServiceURL = s3, ForcePathStyle = true });
                    bucket.PutBucket("bucketpadrao");
                    bucket.PutObject(new PutObjectRequest { BucketName = "bucketpadrao", Key = "UploadEmitidas/a.xml", ContentBody = nfe });

                    // AWS_ENDPOINT_URL_S3 is set only in the robot's process environment and
                    // points its S3 calls at the emulator.
                    string saida = ambiente.Executar(("AWS_ENDPOINT_URL_S3", s3));

                    Assert.Contains("Finalizando...", saida);
                    Assert.Contains("fazer upload. 1 arquivos.", saida);
                    Assert.Equal(nfe, Ler(bucket, "UploadEmitidasProcessadas/1912/a.xml"));
                    Assert.Contains("infNFe Id=\"NFe" + chave, Ler(bucket, "DownloadEmitidas/" + chave + ".xml"));
                    // Only the key "UploadEmitidas/" itself may remain under the prefix, so a.xml
                    // must be gone from there, not just copied.
                    Assert.Equal(new[] { "UploadEmitidas/" }, bucket.ListObjects("bucketpadrao", "UploadEmitidas/").S3Objects.Select(o => o.Key));
                    Assert.False(Directory.Exists(ambiente.Caminho("UploadEmitidas")));
                }
                finally
                {
                    // Kill runs even when an assertion fails, because the emulator would otherwise
                    // keep running after the test.
                    moto.Kill();
                }
            }
        }

        [Fact]
        public void SemChaveDeAcessoNaoTocaEmNada()
        {
            using (var ambiente = new Ambiente())
            {
                ConfigurarS3(ambiente);
                ambiente.Configurar("accesskey", "");

                string saida = ambiente.Executar();

                Assert.Contains("Ausencia de informações de pastas no arquivo de configuração.", saida);
                Assert.DoesNotContain("Procura", saida);
                // No service was started here, so not even the Eventos folder exists, and any
                // subfolder would have been created by the robot.
                Assert.Empty(Directory.GetDirectories(ambiente.Pasta));
            }
        }

        private static string Ler(AmazonS3Client bucket, string chave)
        {
            using (GetObjectResponse resposta = bucket.GetObject("bucketpadrao", chave))
            using (var leitor = new StreamReader(resposta.ResponseStream))
            {
                return leitor.ReadToEnd();
            }
        }

        private static void Aguardar(int porta)
        {
            // Retries a TCP connection every 200 ms; the filter lets the SocketException escape
            // once 60 seconds have passed, which fails the test.
            for (DateTime limite = DateTime.Now.AddSeconds(60); ; System.Threading.Thread.Sleep(200))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", porta))
                    {
                        return;
                    }
                }
                catch (SocketException) when (DateTime.Now < limite)
                {
                }
            }
        }
    }
}
