// Stand-in for Affirma.ThreeSharp.Wrapper.ThreeSharpWrapper: the members 020's AmazonS3Storage
// calls, handing each on to AWSSDK.S3. The wrapper is built from the two keys alone, so the S3
// service URL comes from a setting: ThreeSharpWrapper.ServiceUrl, which defaults to the APPS_S3_URL
// environment variable and, without it, to Amazon's service.
using System;
using System.IO;
using System.Threading;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

namespace Affirma.ThreeSharp.Wrapper
{
    public class ThreeSharpWrapper
    {
        /// <summary>
        /// The S3 endpoint every wrapper made afterwards talks to.
        /// </summary>
        public static string ServiceUrl = Environment.GetEnvironmentVariable("APPS_S3_URL") ?? "https://s3.amazonaws.com";

        private readonly AmazonS3Client client;

        public ThreeSharpWrapper(string awsAccessKeyId, string awsSecretAccessKey)
        {
            // Path-style addressing and checksums only when required, so S3-compatible servers
            // on a plain host name and port understand the requests.
            AmazonS3Config config = new AmazonS3Config
            {
                ServiceURL = ServiceUrl,
                ForcePathStyle = true,
                RequestChecksumCalculation = RequestChecksumCalculation.WHEN_REQUIRED,
                ResponseChecksumValidation = ResponseChecksumValidation.WHEN_REQUIRED
            };
            client = new AmazonS3Client(new BasicAWSCredentials(awsAccessKeyId, awsSecretAccessKey), config);
        }

        public void AddStringObject(string bucketName, string keyName, string data)
        {
            // Chunk encoding off: otherwise the chunk signatures are stored as part of the object.
            client.PutObjectAsync(new PutObjectRequest { BucketName = bucketName, Key = keyName, ContentBody = data, UseChunkEncoding = false }).GetAwaiter().GetResult();
        }

        public void AddFileObject(string bucketName, string keyName, string localfile)
        {
            client.PutObjectAsync(new PutObjectRequest { BucketName = bucketName, Key = keyName, FilePath = localfile, UseChunkEncoding = false }).GetAwaiter().GetResult();
        }

        public string GetStringObject(string bucketName, string keyName)
        {
            using (GetObjectResponse response = client.GetObjectAsync(bucketName, keyName).GetAwaiter().GetResult())
            using (StreamReader reader = new StreamReader(response.ResponseStream))
            {
                return reader.ReadToEnd();
            }
        }

        public void GetFileObject(string bucketName, string keyName, string localfile)
        {
            using (GetObjectResponse response = client.GetObjectAsync(bucketName, keyName).GetAwaiter().GetResult())
            {
                response.WriteResponseStreamToFileAsync(localfile, false, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// A signed GET address for the object, valid for one hour.
        /// </summary>
        public string GetUrl(string bucketName, string keyName)
        {
            GetPreSignedUrlRequest request = new GetPreSignedUrlRequest
            {
                BucketName = bucketName,
                Key = keyName,
                Verb = HttpVerb.GET,
                Expires = DateTime.UtcNow.AddHours(1),
                Protocol = ServiceUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ? Protocol.HTTP : Protocol.HTTPS
            };
            return client.GetPreSignedURL(request);
        }
    }
}
