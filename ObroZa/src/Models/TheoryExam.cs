/*
 * Holds one row of storage settings: credentials, endpoint, region and bucket, plus preview and
 * upload paths, a storage-type code, a default flag and a tenant id.
 */
namespace ObroZa.Models
{
    public class TheoryExam
    {
        public int Id { get; set; }
        public string AccessKeyId { get; set; }
        public string SecretAccessKey { get; set; }
        public string Endpoint { get; set; }
        public string Region { get; set; }
        public string BucketName { get; set; }
        public int S3Types { get; set; }
        public bool IsDefault { get; set; }
        public string UrlPreview { get; set; }
        public string UploadPath { get; set; }
        public int TenantId { get; set; }
    }
}
