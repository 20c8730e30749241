/*
 * Maps the folder layout onto keys in one S3 bucket, named by the bucketpadrao setting. Every path
 * has its backslashes turned into forward slashes. A folder is a zero-length object whose key ends
 * in a slash, and a file is an object whose key is the converted path. All operations go through
 * the single client built in the constructor from the access key settings.
 */
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;

namespace DFeRobo.FileSystems
{
    public class AmazonFileSystem : AbstractFileSystem
    {
        /// <summary>
        /// AWSProfileName, AWSRegion and BucketPadraoIn are only checked for presence in
        /// ValidateConfigurations. In this class the client is built from the keys alone with a
        /// default AmazonS3Config.
        /// </summary>
        public readonly string AWSProfileName = ConfigurationManager.AppSettings["AWSProfileName"] ?? "";
        public readonly string AWSRegion = ConfigurationManager.AppSettings["AWSRegion"] ?? "";
        public readonly string BucketPadrao = ConfigurationManager.AppSettings["bucketpadrao"] ?? "";
        public readonly string BucketPadraoIn = ConfigurationManager.AppSettings["bucketpadrao-in"] ?? "";
        public readonly string AccessKey = ConfigurationManager.AppSettings["accesskey"] ?? "";
        public readonly string SecretAccesskey = ConfigurationManager.AppSettings["secretaccesskey"] ?? "";

        private readonly AmazonS3Client _s3Client;

        public AmazonFileSystem()
        {
            var s3Config = new AmazonS3Config();
            // The client is created even when the keys are empty, because ValidateConfigurations
            // can only be called on an already constructed instance.
            _s3Client = new AmazonS3Client(AccessKey, SecretAccesskey, s3Config);
        }

        public override bool ValidateConfigurations()
        {
            bool validConfigs = base.ValidateConfigurations();
            // One missing value makes the result false. The base result is kept, so the base rules
            // still apply.
            if (string.IsNullOrEmpty(AWSProfileName) || string.IsNullOrEmpty(AWSRegion) || string.IsNullOrEmpty(BucketPadrao) || 
                string.IsNullOrEmpty(BucketPadraoIn) || string.IsNullOrEmpty(AccessKey) || string.IsNullOrEmpty(SecretAccesskey))
            {
                validConfigs = false;
            }

            return validConfigs;
        }

        public override void CreateDefaultFolders()
        {
            // This list has no DOCs folders, so those prefixes are not pre-created in the bucket.
            // Empty settings are skipped inside CreateFolder.
            this.CreateFolder(UploadEmitidas);
            this.CreateFolder(UploadRecebidas);
            this.CreateFolder(UploadEmitidasProcessadas);
            this.CreateFolder(UploadRecebidasProcessadas);
            this.CreateFolder(DownloadEmitidas);
            this.CreateFolder(DownloadRecebidas);
            this.CreateFolder(DownloadTerceiras);
            this.CreateFolder(ArquivosInvalidos);
            this.CreateFolder(ArquivosNaoProcessados);
            this.CreateFolder(DownloadEventosEmitidas);
            this.CreateFolder(DownloadEventosRecebidas);
            this.CreateFolder(DownloadEventosTerceiras);
        }

        public override void CreateFile(string path, string file)
        {
            // The text is stored as UTF-8 bytes with no byte order mark. ReadFile decodes it with
            // its default UTF-8 reader.
            CreateFile(path, Encoding.UTF8.GetBytes(file));
        }

        public override void CreateFile(string path, byte[] file)
        {
            // The double-backslash replacement runs first so a pair such as a\\b becomes a/b.
            // Running only the single replacement would give a//b.
            path = path.Replace("\\\\", "/");
            path = path.Replace("\\", "/");

            var newObject = new PutObjectRequest();
            newObject.BucketName = BucketPadrao;
            newObject.Key = path;
            // The whole array is uploaded from memory. An existing object with the same key is
            // replaced.
            newObject.InputStream = new MemoryStream(file);

            _s3Client.PutObject(newObject);
        }

        public override void CreateFolder(string path)
        {
            path = path.Replace("\\\\", "/");
            path = path.Replace("\\", "/");

            // The check runs after conversion, so an empty setting creates no marker object at the
            // bucket root.
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            // The trailing slash makes the key a folder marker, e.g. Upload\Emitidas becomes
            // Upload/Emitidas/.
            if (!path.EndsWith("/"))
            {
                path += "/";
            }

            if (!this.DirectoryExists(path))
            {
                var putObject = new PutObjectRequest();
                putObject.BucketName = BucketPadrao;
                putObject.Key = path;
                putObject.StorageClass = S3StorageClass.Standard;
                putObject.ServerSideEncryptionMethod = ServerSideEncryptionMethod.None;
                // The body is empty because the object exists only so the prefix shows up as a
                // folder.
                putObject.ContentBody = String.Empty;
                _s3Client.PutObject(putObject);
            }
        }

        public override bool DirectoryExists(string path)
        {
            path = path.Replace("\\\\", "/");
            path = path.Replace("\\", "/");
            return new S3DirectoryInfo(_s3Client, BucketPadrao, path).Exists;
        }

        public override bool FileExists(string file)
        {
            file = file.Replace("\\\\", "/");
            file = file.Replace("\\", "/");
            return new S3FileInfo(_s3Client, BucketPadrao, file).Exists;
        }

        public override void FileMove(string file, string newpath)
        {
            file = file.Replace("\\\\", "/");
            file = file.Replace("\\", "/");

            newpath = newpath.Replace("\\\\", "/");
            newpath = newpath.Replace("\\", "/");

            S3FileInfo oldFile = new S3FileInfo(_s3Client, BucketPadrao, file);
            S3FileInfo newFile = new S3FileInfo(_s3Client, BucketPadrao, newpath);
            // newpath must be the full target key including the file name, since it is wrapped as
            // a file and not as a folder. No existence check runs first, unlike
            // LocalFileSystem.FileMove.
            oldFile.MoveTo(newFile);
        }

        public override string GetFileInfoName(string path)
        {
            // For example, Upload\Emitidas\a.xml becomes Upload/Emitidas/a.xml and returns a.xml.
            // With no slash, LastIndexOf gives -1, so the start is 0 and the whole string is
            // returned. A key ending in a slash returns an empty string.
            path = path.Replace("\\\\", "/");
            path = path.Replace("\\", "/");
            // The S3 IO classes split names on backslashes, so the name is the part after the last slash.
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Returns full object keys rather than bare names, so a result can go straight to
        /// ReadFile, FileMove or GetFileInfoName.
        /// </summary>
        public override string[] GetFiles(string path)
        {
            path = path.Replace("\\\\", "/");
            path = path.Replace("\\", "/");

            // The trailing slash keeps a prefix such as Upload from also matching keys under
            // Uploads/.
            if (!path.EndsWith("/"))
            {
                path += "/";
            }

            // ListObjects matches by prefix, so its result includes the folder marker object
            // itself, which is removed here. Keys in subfolders are also returned. Only one
            // listing page is read.
            return _s3Client.ListObjects(BucketPadrao, path).S3Objects.Where(x => x.Key != path).Select(x => x.Key).ToArray();
        }

        public override string ReadFile(string file)
        {
            file = file.Replace("\\\\", "/");
            file = file.Replace("\\", "/");

            // The whole object is read as text. StreamReader defaults to UTF-8 and honours a byte
            // order mark, which matches what CreateFile(string) writes. The response is disposed
            // last, after its stream and reader.
            using (var response = _s3Client.GetObject(BucketPadrao, file))
            using (var responseStream = response.ResponseStream)
            using (var reader = new StreamReader(responseStream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
