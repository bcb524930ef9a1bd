/*
 * Declares the settable settings for reaching an S3 bucket: provider, credentials, region, bucket
 * name, endpoint and file path.
 */
namespace ObroZa.Models
{
    public interface IS3Config
    {
        string S3Provider { get; set; }
        string AccessKey { get; set; }
        string AccessSecret { get; set; }
        string Region { get; set; }
        string BucketName { get; set; }
        string Endpoint { get; set; }
        string S3FilePath { get; set; }
    }
}
