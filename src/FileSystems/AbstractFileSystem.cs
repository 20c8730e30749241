/*
 * Defines the storage operations the rest of the program uses, with folder paths read from
 * appSettings when an instance is built. A missing key becomes an empty string, never null. Each
 * subclass implements the operations for one backend. ValidateConfigurations lets a subclass
 * reject incomplete settings before the storage is used.
 */
using System.Configuration;

namespace DFeRobo.FileSystems
{
    public abstract class AbstractFileSystem
    {
        /// <summary>
        /// Base field initializers run before any subclass constructor body, so AmazonFileSystem's
        /// constructor already sees these values. Each instance reads the settings once and keeps
        /// them, so a value changed later does not reach an existing instance.
        /// </summary>
        public readonly string UploadEmitidas = ConfigurationManager.AppSettings["UploadEmitidas"] ?? "";
        public readonly string UploadRecebidas = ConfigurationManager.AppSettings["UploadRecebidas"] ?? "";
        public readonly string UploadEmitidasProcessadas = ConfigurationManager.AppSettings["UploadEmitidasProcessadas"] ?? "";
        public readonly string UploadRecebidasProcessadas = ConfigurationManager.AppSettings["UploadRecebidasProcessadas"] ?? "";
        public readonly string DownloadEmitidas = ConfigurationManager.AppSettings["DownloadEmitidas"] ?? "";
        public readonly string DownloadRecebidas = ConfigurationManager.AppSettings["DownloadRecebidas"] ?? "";
        public readonly string DownloadTerceiras = ConfigurationManager.AppSettings["DownloadTerceiras"] ?? "";
        public readonly string ArquivosInvalidos = ConfigurationManager.AppSettings["ArquivosInvalidos"] ?? "";
        public readonly string ArquivosNaoProcessados = ConfigurationManager.AppSettings["ArquivosNaoProcessados"] ?? "";
        public readonly string UploadDOCs = ConfigurationManager.AppSettings["UploadDOCs"] ?? "";
        public readonly string UploadProcessadasDOCs = ConfigurationManager.AppSettings["UploadProcessadasDOCs"] ?? "";
        public readonly string DownloadDOCs = ConfigurationManager.AppSettings["DownloadDOCs"] ?? "";
        public readonly string ArquivosInvalidosDOCs = ConfigurationManager.AppSettings["ArquivosInvalidosDOCs"] ?? "";
        public readonly string ArquivosNaoProcessadosDOCs = ConfigurationManager.AppSettings["ArquivosNaoProcessadosDOCs"] ?? "";
        public readonly string DownloadEventosEmitidas = ConfigurationManager.AppSettings["DownloadEventosEmitidas"] ?? "";
        public readonly string DownloadEventosRecebidas = ConfigurationManager.AppSettings["DownloadEventosRecebidas"] ?? "";
        public readonly string DownloadEventosTerceiras = ConfigurationManager.AppSettings["DownloadEventosTerceiras"] ?? "";

        /// <summary>
        /// The base check accepts everything. Overrides combine their own required-setting checks
        /// with this result, so returning false here would make every backend report invalid.
        /// </summary>
        public virtual bool ValidateConfigurations()
        {
            return true;
        }

        /// <summary>
        /// Implementations choose which path fields to create and how they treat an empty path.
        /// </summary>
        public abstract void CreateDefaultFolders();
        public abstract string[] GetFiles(string path);
        public abstract void CreateFolder(string path);
        public abstract void CreateFile(string path, string file);
        public abstract void CreateFile(string path, byte[] file);
        public abstract string GetFileInfoName(string path);
        /// <summary>
        /// Backends differ when the source is missing or the target already exists. Callers must
        /// not rely on either behavior.
        /// </summary>
        public abstract void FileMove(string file, string newpath);
        public abstract string ReadFile(string file);
        public abstract bool FileExists(string file);
        public abstract bool DirectoryExists(string file);
    }
}
