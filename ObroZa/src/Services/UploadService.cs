/*
 * Uploads a local file to an S3 bucket and reports its progress to subscribers. UploadFileAsync
 * stores the file path in FilePath and builds a TransferUtility from the s3Client property, which
 * must be set first. It hooks OnUploadProgressEvent to the request, awaits the upload, and then
 * fills the caller's URL template. Each progress callback turns the SDK percentage into a fraction
 * and raises OnFileUploadProgressChanged with the stored FilePath. FilePath is one shared field,
 * so overlapping uploads on one instance all report the most recently started path.
 */
using System;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon;
using Amazon.Runtime;
using Amazon.S3.Model;
using Amazon.S3.Transfer;

namespace ObroZa.Services
{
    public class UploadEventArgs : EventArgs
    {
        public string FilePath;
        /// <summary>
        /// Progress holds a fraction from 0 to 1 rather than a percentage, for example 0.42 for
        /// 42%.
        /// </summary>
        public float Progress;
        public string ProgressText = "";

        public UploadEventArgs(string filePath, float progress, string progressText)
        {
            FilePath = filePath;
            Progress = progress;
            ProgressText = progressText;
        }
    }

    public class UploadService : IUploadService
    {
        private IAmazonS3 _s3Client;
        private string _filePath;
        /// <summary>
        /// This delegate backs the custom event below, and OnUploadProgressEvent invokes it
        /// directly.
        /// </summary>
        EventHandler<UploadEventArgs> OnFileUploadProgressChangedEvent;

        public IAmazonS3 s3Client
        {
            get { return _s3Client; }
            set { _s3Client = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }


        public event EventHandler<UploadEventArgs> OnFileUploadProgressChanged
        {
            add
            {
                // The loop reads the current delegate, builds a combined one and swaps it in only
                // if the field still matches the snapshot. If another thread changed the field in
                // between, the loop retries with the new value, so concurrent subscriptions are
                // not lost.
                EventHandler<UploadEventArgs> handler;
                EventHandler<UploadEventArgs> current = OnFileUploadProgressChangedEvent;
                do
                {
                    handler = current;
                    EventHandler<UploadEventArgs> desired = (EventHandler<UploadEventArgs>)Delegate.Combine(handler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnFileUploadProgressChangedEvent, desired, handler);
                }
                while (handler != current);
            }
            remove
            {
                EventHandler<UploadEventArgs> handler;
                EventHandler<UploadEventArgs> current = OnFileUploadProgressChangedEvent;
                do
                {
                    handler = current;
                    EventHandler<UploadEventArgs> desired = (EventHandler<UploadEventArgs>)Delegate.Remove(handler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnFileUploadProgressChangedEvent, desired, handler);
                }
                while (handler != current);
            }
        }

        public async Task<string> UploadFileAsync(string WelsatroFile, string BucketName, string KeyName, string KeyValue, string uploadUrl)
        {
            string response;
            try
            
          { 
            // A null path returns an empty string without uploading and leaves FilePath unchanged.
            if(WelsatroFile == null)
                {
                    return string.Empty;
                }
                // OnUploadProgressEvent reads FilePath, so it must be set before the upload
                // starts.
                FilePath = WelsatroFile;
                

                TransferUtility fileTransferUtility = new TransferUtility(_s3Client);
                // PartSize is 6 × 1048576 bytes. The key is KeyName and KeyValue joined as they
                // are, so "docs/" plus "a.pdf" gives "docs/a.pdf".
                var fileTransferUtilityRequest = new TransferUtilityUploadRequest
                {
                    BucketName = BucketName,
                    FilePath = WelsatroFile,
                    StorageClass = S3StorageClass.Standard,
                    PartSize = 6291456, // 6 MB.  
                    Key = (KeyName + KeyValue),
                    CannedACL = S3CannedACL.PublicRead,
                    
                };
         // The handler is attached before UploadAsync so the first progress reports are not
         // missed.
         fileTransferUtilityRequest.UploadProgressEvent += new EventHandler<UploadProgressArgs>(OnUploadProgressEvent);
                
                await fileTransferUtility.UploadAsync(fileTransferUtilityRequest);
                
                // The template gets BucketName as {0} and the object key as {1}. Escaping then encodes
                // characters such as spaces so the result can be used as an address.
                response = string.Format(uploadUrl, BucketName, KeyName + KeyValue);
                response = Uri.EscapeUriString(response);
                
            }
            catch (AmazonS3Exception amazonS3Exception)
            {
                throw amazonS3Exception;
            }
            
            catch(Exception ex)
            {
                throw ex;
            }

          return response;
        }

        void OnUploadProgressEvent(object sender, UploadProgressArgs e)
        {
            // For example, a PercentDone of 42 becomes 0.42f, and the text reads like "42% 2642411
            // of 6291456".
            float progress = (float)((TransferProgressArgs)e).PercentDone / 100.0f;
            string progresText = $"{e.PercentDone}% {e.TransferredBytes} of {e.TotalBytes}";

            // The delegate is null when nothing has subscribed, so it is checked before being
            // called.
            if (OnFileUploadProgressChangedEvent != null)
            {
                OnFileUploadProgressChangedEvent(this, new UploadEventArgs(FilePath, progress, progresText));
            }
        }
    }
}
