/*
 * Declares a settable Amazon S3 client, an asynchronous upload taking bucket, key and URL that
 * returns a string, and a progress event.
 */
using Amazon.S3;
using System;
using System.Threading.Tasks;
using ObroZa.Interfaces;

namespace ObroZa.Services
{
     public interface IUploadService
    {
        IAmazonS3 s3Client { get; set; }
        Task<string> UploadFileAsync(string WelsatroFile, string BucketName, string KeyName, string KeyValue, string UploadUrl);
        event EventHandler<UploadEventArgs> OnFileUploadProgressChanged;

    }
}
