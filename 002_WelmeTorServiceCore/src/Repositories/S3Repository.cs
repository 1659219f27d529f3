using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using WelmeTor.Service.Core.Helper;
using WelmeTor.Service.Core.Interfaces;

namespace WelmeTor.Service.Core.Repositories
{
    /// <summary>
    /// Waiver PDFs in one bucket. Visitors keep the object's key, and a short-lived presigned URL
    /// is made each time one is asked for, so the bucket itself stays private.
    /// </summary>
    public class S3Repository : IS3Repository
    {
        private static readonly string BucketName = ConfigurationManager.AppSetting["S3:BucketName"];
        private static readonly string ServiceUrl = ConfigurationManager.AppSetting["S3:ServiceUrl"];
        private static readonly int UrlExpiryMinutes = Convert.ToInt32(ConfigurationManager.AppSetting["S3:UrlExpiryMinutes"]);

        private static AmazonS3Client CreateClient()
        {
            return new AmazonS3Client(
                new BasicAWSCredentials(ConfigurationManager.AppSetting["S3:AccessKey"], ConfigurationManager.AppSetting["S3:SecretKey"]),
                new AmazonS3Config
                {
                    ServiceURL = ServiceUrl,
                    AuthenticationRegion = ConfigurationManager.AppSetting["S3:Region"],
                    ForcePathStyle = true
                });
        }

        /// <summary>
        /// The key back from a URL that GetUrl made: its path less the bucket.
        /// </summary>
        public string GetFilePath(string url)
        {
            var path = Uri.UnescapeDataString(new Uri(url).AbsolutePath).TrimStart('/');
            return path.StartsWith(BucketName + "/") ? path.Substring(BucketName.Length + 1) : path;
        }

        /// <summary>
        /// Takes the stored key and answers a presigned GET URL for it.
        /// </summary>
        public string GetUrl(string url)
        {
            using var client = CreateClient();
            return client.GetPreSignedURL(new GetPreSignedUrlRequest
            {
                BucketName = BucketName,
                Key = url,
                Verb = HttpVerb.GET,
                Expires = DateTime.UtcNow.AddMinutes(UrlExpiryMinutes),
                Protocol = ServiceUrl.StartsWith("https") ? Protocol.HTTPS : Protocol.HTTP
            });
        }

        public async Task<string> UploadPdf(string filePath, long id)
        {
            var key = $"visitors/{id}/{Path.GetFileName(filePath)}";
            using var client = CreateClient();
            await client.PutObjectAsync(new PutObjectRequest
            {
                BucketName = BucketName,
                Key = key,
                FilePath = filePath,
                ContentType = "application/pdf",
                // Without this the object stored by an S3 stand-in holds the chunk signatures.
                UseChunkEncoding = false
            });
            return key;
        }
    }
}
