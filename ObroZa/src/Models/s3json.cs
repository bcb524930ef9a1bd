/*
 * Groups S3 storage settings: the provider name, the access key and secret, the region, bucket and
 * endpoint, and a file path.
 */
namespace ObroZa.Models
{ public class s3json { public string S3Provider { get; set; }
      public string AccessKey { get; set; } public string AccessSecret { get; set; }
        public string Region { get; set; } public string BucketName { get; set; }
          public string Endpoint { get; set; } public string S3FilePath { get; set; } } }
