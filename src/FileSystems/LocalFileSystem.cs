/*
 * Carries out the same storage operations on the local disk through System.IO, using paths exactly
 * as configured. Only CreateDefaultFolders guards against empty settings. The other methods pass
 * paths straight to File and Directory, so exceptions for bad or missing paths reach the caller.
 */
using System.IO;

namespace DFeRobo.FileSystems
{
    public class LocalFileSystem : AbstractFileSystem
    {
        public override void CreateDefaultFolders()
        {
            // The whitespace check skips unset keys, which the base class turns into empty
            // strings. Directory.Exists returns false for an empty path, so without the check
            // CreateDirectory would get one and throw. Each folder is tested on its own, so one
            // empty key does not stop the rest.
            if (!Directory.Exists(UploadEmitidas) && !string.IsNullOrWhiteSpace(UploadEmitidas))
                Directory.CreateDirectory(UploadEmitidas);
            if (!Directory.Exists(UploadRecebidas) && !string.IsNullOrWhiteSpace(UploadRecebidas))
                Directory.CreateDirectory(UploadRecebidas);
            if (!Directory.Exists(UploadEmitidasProcessadas) && !string.IsNullOrWhiteSpace(UploadEmitidasProcessadas))
                Directory.CreateDirectory(UploadEmitidasProcessadas);
            if (!Directory.Exists(UploadRecebidasProcessadas) && !string.IsNullOrWhiteSpace(UploadRecebidasProcessadas))
                Directory.CreateDirectory(UploadRecebidasProcessadas);
            if (!Directory.Exists(DownloadEmitidas) && !string.IsNullOrWhiteSpace(DownloadEmitidas))
                Directory.CreateDirectory(DownloadEmitidas);
            if (!Directory.Exists(DownloadRecebidas) && !string.IsNullOrWhiteSpace(DownloadRecebidas))
                Directory.CreateDirectory(DownloadRecebidas);
            if (!Directory.Exists(DownloadTerceiras) && !string.IsNullOrWhiteSpace(DownloadTerceiras))
                Directory.CreateDirectory(DownloadTerceiras);
            if (!Directory.Exists(ArquivosInvalidos) && !string.IsNullOrWhiteSpace(ArquivosInvalidos))
                Directory.CreateDirectory(ArquivosInvalidos);
            if (!Directory.Exists(ArquivosNaoProcessados) && !string.IsNullOrWhiteSpace(ArquivosNaoProcessados))
                Directory.CreateDirectory(ArquivosNaoProcessados);
            // The five DOCs folders are created here as well, unlike in the S3 backend.
            if (!Directory.Exists(UploadDOCs) && !string.IsNullOrWhiteSpace(UploadDOCs))
                Directory.CreateDirectory(UploadDOCs);
            if (!Directory.Exists(UploadProcessadasDOCs) && !string.IsNullOrWhiteSpace(UploadProcessadasDOCs))
                Directory.CreateDirectory(UploadProcessadasDOCs);
            if (!Directory.Exists(DownloadDOCs) && !string.IsNullOrWhiteSpace(DownloadDOCs))
                Directory.CreateDirectory(DownloadDOCs);
            if (!Directory.Exists(ArquivosInvalidosDOCs) && !string.IsNullOrWhiteSpace(ArquivosInvalidosDOCs))
                Directory.CreateDirectory(ArquivosInvalidosDOCs);
            if (!Directory.Exists(ArquivosNaoProcessadosDOCs) && !string.IsNullOrWhiteSpace(ArquivosNaoProcessadosDOCs))
                Directory.CreateDirectory(ArquivosNaoProcessadosDOCs);
            if (!Directory.Exists(DownloadEventosEmitidas) && !string.IsNullOrWhiteSpace(DownloadEventosEmitidas))
                Directory.CreateDirectory(DownloadEventosEmitidas);
            if (!Directory.Exists(DownloadEventosRecebidas) && !string.IsNullOrWhiteSpace(DownloadEventosRecebidas))
                Directory.CreateDirectory(DownloadEventosRecebidas);
            if (!Directory.Exists(DownloadEventosTerceiras) && !string.IsNullOrWhiteSpace(DownloadEventosTerceiras))
                Directory.CreateDirectory(DownloadEventosTerceiras);
        }

        public override void CreateFile(string path, string file)
        {
            // WriteAllText writes UTF-8 without a byte order mark and overwrites an existing file.
            // The parent folder must already exist.
            File.WriteAllText(path, file);
        }

        public override void CreateFile(string path, byte[] file)
        {
            File.WriteAllBytes(path, file);
        }

        public override void CreateFolder(string path)
        {
            // Missing parent folders are created too, and nothing happens if the folder already
            // exists.
            Directory.CreateDirectory(path);
        }

        public override bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public override bool FileExists(string file)
        {
            return File.Exists(file);
        }

        public override void FileMove(string file, string newpath)
        {
            // The move is silently skipped when the source is missing or a file already sits at
            // the target. A duplicate name therefore leaves the file where it was, and File.Move
            // never throws for an existing target. newpath is a full file path, not a folder.
            if (File.Exists(file) && !File.Exists(newpath))
            {
                File.Move(file, newpath);
            }
        }

        public override string GetFileInfoName(string path)
        {
            // Returns the part after the last separator, e.g. C:\in\a.xml gives a.xml. The file
            // need not exist.
            return new FileInfo(path).Name;
        }

        public override string[] GetFiles(string path)
        {
            // Returns full paths of the files directly in the folder. Unlike the S3 listing, it
            // does not include files in subfolders.
            return Directory.GetFiles(path);
        }

        public override string ReadFile(string file)
        {
            // true turns on byte order mark detection, so UTF-16 or UTF-8 with a mark is read
            // correctly. Without a mark, UTF-8 is assumed.
            using (var reader = new StreamReader(file, true))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
