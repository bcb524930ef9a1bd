namespace ObroZa.Models
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Serenity;
    using Serenity.Data;
    using Serenity.Data.Mapping;
    using ObroZa.Interfaces;
    using System.ComponentModel;
    using Newtonsoft.Json.Serialization;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Essentials;
    using System.IO;

    public class Content : IViewMapper, INotifyPropertyChanged
    {
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.4.0.0")]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
            if (propertyChangedEventHandler != null)
            {
                propertyChangedEventHandler(this, eventArgs);
            }
        }

        private int? _id;
        public int? Id
        {
            get => _id;
            set { if (!Nullable.Equals<int>(Id, value)) { _id = value; RaisePropertyChanged(PropertyChangeArgs.Download_Id); RaisePropertyChanged(PropertyChangeArgs.Id); } }
        }

        public int Download_Id => Convert.ToInt32(Id);

        private string _name;
        public string Name
        {
            get => _name;
            set { if (!string.Equals(_name, value, StringComparison.Ordinal)) { _name = value; RaisePropertyChanged(PropertyChangeArgs.Name); } }
        }

        public string Title
        {
            get => _title;
            set { if (!string.Equals(_title, value, StringComparison.Ordinal)) { _title = value; RaisePropertyChanged(PropertyChangeArgs.hfj); RaisePropertyChanged(PropertyChangeArgs.Title); } }
        }

        private string _title;

        private int _examId;
        public int ExamId
        {
            get => _examId;
            set { if (_examId != value) { _examId = value; RaisePropertyChanged(PropertyChangeArgs.ExamId); } }
        }

        private int _sortOrder;
        public int SortOrder
        {
            get => _sortOrder;
            set { if (_sortOrder != value) { _sortOrder = value; RaisePropertyChanged(PropertyChangeArgs.her); } }
        }

        private string _shortDescription;
        public string ShortDescription
        {
            get => _shortDescription;
            set { if (!string.Equals(_shortDescription, value, StringComparison.Ordinal)) { _shortDescription = value; RaisePropertyChanged(PropertyChangeArgs.ShortDescription); } }
        }

        private string _secureServerUrl;
        public string SecureServerUrl
        {
            get => _secureServerUrl;
            set { if (!string.Equals(_secureServerUrl, value, StringComparison.Ordinal)) { _secureServerUrl = value; RaisePropertyChanged(PropertyChangeArgs.hdr); } }
        }

        private DateTime _lastPlayedContent;
        public DateTime LastPlayedContent
        {
            get => _lastPlayedContent;
            set { if (!DateTime.Equals(_lastPlayedContent, value)) { _lastPlayedContent = value; RaisePropertyChanged(PropertyChangeArgs.LastPlayedContent); } }
        }

        private string _longDescription;
        public string LongDescription
        {
            get => _longDescription;
            set { if (!string.Equals(_longDescription, value, StringComparison.Ordinal)) { _longDescription = value; RaisePropertyChanged(PropertyChangeArgs.LongDescription); } }
        }

        private bool _supportsStandard;
        public bool SupportsStandard
        {
            get => _supportsStandard;
            set { if (_supportsStandard != value) { _supportsStandard = value; RaisePropertyChanged(PropertyChangeArgs.hev); } }
        }

        private bool _supportsWidescreen;
        public bool SupportsWidescreen
        {
            get => _supportsWidescreen;
            set { if (_supportsWidescreen != value) { _supportsWidescreen = value; RaisePropertyChanged(PropertyChangeArgs.hew); } }
        }

        private int _moduleId;
        public int ModuleId
        {
            get => _moduleId;
            set { if (_moduleId != value) { _moduleId = value; RaisePropertyChanged(PropertyChangeArgs.hco); } }
        }

        private string _moduleName;
        public string ModuleName
        {
            get => _moduleName;
            set { if (!string.Equals(_moduleName, value, StringComparison.Ordinal)) { _moduleName = value; RaisePropertyChanged(PropertyChangeArgs.hcp); } }
        }

        private int _productId;
        public int ProductId
        {
            get => _productId;
            set { if (_productId != value) { _productId = value; RaisePropertyChanged(PropertyChangeArgs.ProductId); } }
        }

        private string _extension;
        public string Extension
        {
            get => _extension;
            set
            {
                if (!string.Equals(_extension, value, StringComparison.Ordinal))
                {
                    _extension = value;
                    RaisePropertyChanged(PropertyChangeArgs.SizeApplicable);
                    RaisePropertyChanged(PropertyChangeArgs.LengthApplicable);
                    RaisePropertyChanged(PropertyChangeArgs.hbn);
                }
            }
        }

        private int _contentKey;
        public int ContentKey
        {
            get => _contentKey;
            set { if (_contentKey != value) { _contentKey = value; RaisePropertyChanged(PropertyChangeArgs.ContentKey); } }
        }

        private short _eContentType;
        public short EContentType
        {
            get { return _eContentType; }
            set
            {
                if (_eContentType != value)
                {
                    _eContentType = value;
                    RaisePropertyChanged(PropertyChangeArgs.ImageIcon);
                    RaisePropertyChanged(PropertyChangeArgs.ImageUrl);
                    RaisePropertyChanged(PropertyChangeArgs.IsExamContent);
                    RaisePropertyChanged(PropertyChangeArgs.IsContentPlayed);
                    RaisePropertyChanged(PropertyChangeArgs.IsExamPlayed);
                    RaisePropertyChanged(PropertyChangeArgs.Background);
                    RaisePropertyChanged(PropertyChangeArgs.hfe);
                    RaisePropertyChanged(PropertyChangeArgs.EContentType);
                }
            }
        }

        private bool _isDownloadedfile;
        public bool IsDownloadedfile
        {
            get => _isDownloadedfile;
            set { if (_isDownloadedfile != value) { _isDownloadedfile = value; RaisePropertyChanged(PropertyChangeArgs.hce); } }
        }

        private DateTime _startDate;
        public DateTime StartDate
        {
            get => _startDate;
            set { if (!DateTime.Equals(_startDate, value)) { _startDate = value; RaisePropertyChanged(PropertyChangeArgs.StartDate); } }
        }

        private DateTime _endDate;
        public DateTime EndDate
        {
            get => _endDate;
            set { if (!DateTime.Equals(_endDate, value)) { _endDate = value; RaisePropertyChanged(PropertyChangeArgs.EndDate); } }
        }

        private DateTime _examPlayedDate;
        public DateTime ExamPlayedDate
        {
            get => _examPlayedDate;
            set
            {
                if (!DateTime.Equals(_examPlayedDate, value))
                {
                    _examPlayedDate = value;
                    RaisePropertyChanged(PropertyChangeArgs.IsExamPlayed);
                    RaisePropertyChanged(PropertyChangeArgs.ExamPlayedDate);
                }
            }
        }

        private int _examAttemptCount;
        public int ExamAttemptCount
        {
            get => _examAttemptCount;
            set { if (_examAttemptCount != value) { _examAttemptCount = value; RaisePropertyChanged(PropertyChangeArgs.ExamAttemptCount); } }
        }

        private int _examattempted;
        public int Examattempted
        {
            get => _examattempted;
            set { if (_examattempted != value) { _examattempted = value; RaisePropertyChanged(PropertyChangeArgs.Examattempted); } }
        }

        private bool _isComplementary;
        public bool IsComplementary
        {
            get => _isComplementary;
            set { if (_isComplementary != value) { _isComplementary = value; RaisePropertyChanged(PropertyChangeArgs.hcc); } }
        }

        private string _signedDraftStreamingUrl;
        public string SignedDraftStreamingUrl
        {
            get => _signedDraftStreamingUrl;
            set { if (!string.Equals(_signedDraftStreamingUrl, value, StringComparison.Ordinal)) { _signedDraftStreamingUrl = value; RaisePropertyChanged(PropertyChangeArgs.hel); } }
        }

        private string _signedStreamingUrl;
        public string SignedStreamingUrl
        {
            get => _signedStreamingUrl;
            set { if (!string.Equals(_signedStreamingUrl, value, StringComparison.Ordinal)) { _signedStreamingUrl = value; RaisePropertyChanged(PropertyChangeArgs.hci); RaisePropertyChanged(PropertyChangeArgs.hem); } }
        }

        private int _productTotalAllowedDuration;
        public int ProductTotalAllowedDuration
        {
            get => _productTotalAllowedDuration;
            set { if (_productTotalAllowedDuration != value) { _productTotalAllowedDuration = value; RaisePropertyChanged(PropertyChangeArgs.hdh); } }
        }

        private string _downloadedFilePath = string.Empty;
        /// <summary>
        /// downloadedFilePath
        /// </summary>
        public string downloadedFilePath
        {
            get { return _downloadedFilePath; }
            set
            {
                if (!string.Equals(_downloadedFilePath, value, StringComparison.Ordinal))
                {
                    _downloadedFilePath = value;
                    RaisePropertyChanged(PropertyChangeArgs.IsDownloadUrl);
                    RaisePropertyChanged(PropertyChangeArgs.gzl);
                    RaisePropertyChanged(PropertyChangeArgs.gzn);
                }
            }
        }

        private string _notNull = string.Empty;
        /// <summary>
        /// NotNull
        /// </summary>
        public string NotNull
        {
            get => _notNull;
            set { if (!string.Equals(_notNull, value, StringComparison.Ordinal)) { _notNull = value; RaisePropertyChanged(PropertyChangeArgs.hcq); } }
        }

        public string ImageIcon
        {
            get
            {
                switch (EContentType)
                {
                    case 1: return "Images/document_icon.png";
                    case 2: return "Images/ebook_icon.png";
                    case 3: return "Images/presentation_icon.png";
                    case 4: return "Images/video.png";
                    case 5: return "Images/webContent.svg";
                    case 6: return "Images/audio.png";
                }
                return "Images/content_icon.png";
            }
        }

        private string _imageUrl;

        public string ImageUrl
        {
            get
            {
                if ((_imageUrl == "Images/content_icon.png") || string.IsNullOrEmpty(_imageUrl) || (_imageUrl == "Images/document_icon.png"))
                {
                    switch (EContentType)
                    {
                        case 1: _imageUrl = "Images/document_icon.png"; break;
                        case 2: _imageUrl = "Images/ebook_icon.png"; break;
                        case 3: _imageUrl = "Images/presentation_icon.png"; break;
                        case 4: _imageUrl = "Images/video.png"; break;
                        case 5: _imageUrl = "Images/webContent.svg"; break;
                        case 6: _imageUrl = "Images/audio.png"; break;
                    }
                }
                return Uri.TryCreate(_imageUrl, UriKind.Absolute, out var uriResult)
                    && ((uriResult.Scheme == Uri.UriSchemeHttp) || (uriResult.Scheme == Uri.UriSchemeHttps))
                    ? _imageUrl
                    : null;
            }
            set { if (!string.Equals(_imageUrl, value, StringComparison.Ordinal)) { _imageUrl = value; RaisePropertyChanged(PropertyChangeArgs.ImageUrl); } }
        }

        private long _draftDurationInSeconds;
        public long DraftDurationInSeconds
        {
            get => _draftDurationInSeconds;
            set { if (_draftDurationInSeconds != value) { _draftDurationInSeconds = value; RaisePropertyChanged(PropertyChangeArgs.DraftDurationInSeconds); } }
        }

        private string _draftMimeType;
        public string DraftMimeType
        {
            get => _draftMimeType;
            set { if (!string.Equals(_draftMimeType, value, StringComparison.Ordinal)) { _draftMimeType = value; RaisePropertyChanged(PropertyChangeArgs.gzv); } }
        }

        private int _draftLength;
        public int DraftLength
        {
            get => _draftLength;
            set { if (_draftLength != value) { _draftLength = value; RaisePropertyChanged(PropertyChangeArgs.DraftLength); } }
        }

        private long _draftSize;
        public long DraftSize
        {
            get => _draftSize;
            set { if (_draftSize != value) { _draftSize = value; RaisePropertyChanged(PropertyChangeArgs.gzw); } }
        }

        private long _draftFileSize;
        public long DraftFileSize
        {
            get => _draftFileSize;
            set { if (_draftFileSize != value) { _draftFileSize = value; RaisePropertyChanged(PropertyChangeArgs.gzu); } }
        }

        private string _draftFileCheckSum;
        public string DraftFileCheckSum
        {
            get => _draftFileCheckSum;
            set { if (!string.Equals(_draftFileCheckSum, value, StringComparison.Ordinal)) { _draftFileCheckSum = value; RaisePropertyChanged(PropertyChangeArgs.gzt); } }
        }

        private string _draftContentUrl;
        public string DraftContentUrl
        {
            get => _draftContentUrl;
            set { if (!string.Equals(_draftContentUrl, value, StringComparison.Ordinal)) { _draftContentUrl = value; RaisePropertyChanged(PropertyChangeArgs.gzp); } }
        }

        private string _draftFallbackUrl1;
        public string DraftFallbackUrl1
        {
            get => _draftFallbackUrl1;
            set { if (!string.Equals(_draftFallbackUrl1, value, StringComparison.Ordinal)) { _draftFallbackUrl1 = value; RaisePropertyChanged(PropertyChangeArgs.gzq); } }
        }

        private string _draftFallbackUrl2;
        public string DraftFallbackUrl2
        {
            get => _draftFallbackUrl2;
            set { if (!string.Equals(_draftFallbackUrl2, value, StringComparison.Ordinal)) { _draftFallbackUrl2 = value; RaisePropertyChanged(PropertyChangeArgs.gzr); } }
        }

        private string _draftFallbackUrl3;
        public string DraftFallbackUrl3
        {
            get => _draftFallbackUrl3;
            set { if (!string.Equals(_draftFallbackUrl3, value, StringComparison.Ordinal)) { _draftFallbackUrl3 = value; RaisePropertyChanged(PropertyChangeArgs.gzs); } }
        }

        private string _draftStreamingUrl;
        public string DraftStreamingUrl
        {
            get => _draftStreamingUrl;
            set { if (!string.Equals(_draftStreamingUrl, value, StringComparison.Ordinal)) { _draftStreamingUrl = value; RaisePropertyChanged(PropertyChangeArgs.gzx); } }
        }

        private long _durationInSeconds;
        public long DurationInSeconds
        {
            get => _durationInSeconds;
            set
            {
                if (_durationInSeconds != value)
                {
                    _durationInSeconds = value;
                    RaisePropertyChanged(PropertyChangeArgs.hfc);
                    RaisePropertyChanged(PropertyChangeArgs.TimeConversion);
                    RaisePropertyChanged(PropertyChangeArgs.DurationInSeconds);
                }
            }
        }

        private string _mimeType;
        public string MimeType
        {
            get => _mimeType;
            set { if (!string.Equals(_mimeType, value, StringComparison.Ordinal)) { _mimeType = value; RaisePropertyChanged(PropertyChangeArgs.hcn); } }
        }

        private int? _length;
        public int? Length
        {
            get => _length;
            set { if (!Nullable.Equals<int>(Length, value)) { _length = value; RaisePropertyChanged(PropertyChangeArgs.Length); } }
        }

        private long _size;
        public long Size
        {
            get => _size;
            set
            {
                if (_size != value)
                {
                    _size = value;
                    RaisePropertyChanged(PropertyChangeArgs.FileSizeinString);
                    RaisePropertyChanged(PropertyChangeArgs.Size);
                }
            }
        }

        private long? _fileSize;
        public long? FileSize
        {
            get => _fileSize;
            set { if (!Nullable.Equals<long>(FileSize, value)) { _fileSize = value; RaisePropertyChanged(PropertyChangeArgs.hbu); } }
        }

        public string FileSizeinString
        {
            get
            {
                long KBInBytes = 1024;
                long MBInBytes = KBInBytes * KBInBytes;
                long GBInBytes = KBInBytes * KBInBytes * KBInBytes;
                long TBInBytes = GBInBytes * KBInBytes;

                var value = (double)Size;
                string documentSize = "b";

                if (Size >= TBInBytes)
                {
                    value = Math.Round((double)Size / TBInBytes, 2);
                    documentSize = "Tb";
                }
                else if (Size >= GBInBytes)
                {
                    value = Math.Round((double)Size / GBInBytes, 2);
                    documentSize = "Gb";
                }
                else if (Size >= MBInBytes)
                {
                    value = Math.Round((double)Size / MBInBytes, 2);
                    documentSize = "Mb";
                }
                else if (Size >= KBInBytes)
                {
                    value = Math.Round((double)Size / KBInBytes, 2);
                    documentSize = "Kb";
                }

                return string.Format("{0} {1}", value, documentSize);
            }
            set { if (!string.Equals(FileSizeinString, value, StringComparison.Ordinal)) { RaisePropertyChanged(PropertyChangeArgs.FileSizeinString); } }
        }

        private string _downloadFilePath;
        public string DownloadFilePath
        {
            get => _downloadFilePath;
            set { if (!string.Equals(_downloadFilePath, value, StringComparison.Ordinal)) { _downloadFilePath = value; RaisePropertyChanged(PropertyChangeArgs.gzo); } }
        }

        private string _amsVodUrl;
        public string AmsVodUrl
        {
            get => _amsVodUrl;
            set { if (!string.Equals(_amsVodUrl, value, StringComparison.Ordinal)) { _amsVodUrl = value; RaisePropertyChanged(PropertyChangeArgs.gxz); } }
        }

        private string _appNameVod;
        public string AppNameVod
        {
            get => _appNameVod;
            set { if (!string.Equals(_appNameVod, value, StringComparison.Ordinal)) { _appNameVod = value; RaisePropertyChanged(PropertyChangeArgs.gyb); } }
        }

        private string _fileCheckSum;
        public string FileCheckSum
        {
            get => _fileCheckSum;
            set { if (!string.Equals(_fileCheckSum, value, StringComparison.Ordinal)) { _fileCheckSum = value; RaisePropertyChanged(PropertyChangeArgs.hbr); } }
        }

        private bool _serialKeyAllowSecondScreen;
        public bool SerialKeyAllowSecondScreen
        {
            get => _serialKeyAllowSecondScreen;
            set { if (_serialKeyAllowSecondScreen != value) { _serialKeyAllowSecondScreen = value; RaisePropertyChanged(PropertyChangeArgs.hdv); } }
        }

        private int _productOpens;
        public int ProductOpens
        {
            get => _productOpens;
            set { if (_productOpens != value) { _productOpens = value; RaisePropertyChanged(PropertyChangeArgs.ProductOpens); } }
        }

        private string _productName;
        public string ProductName
        {
            get => _productName;
            set {
                if (!string.Equals(_productName, value, StringComparison.Ordinal))
                {
                    _productName = value;
                    RaisePropertyChanged(PropertyChangeArgs.ProductName);
                }
            }
        }

        private float _productWatchTime;
        public float ProductWatchTime
        {
            get => _productWatchTime;
            set
            {
                if (_productWatchTime != value)
                {
                    _productWatchTime = value;
                    RaisePropertyChanged(PropertyChangeArgs.hfc);
                    RaisePropertyChanged(PropertyChangeArgs.ProductWatchTime);
                }
            }
        }


        private string _productWatchTimeInTime;
        public string ProductWatchTimeInTime
        {
            get => _productWatchTimeInTime;
            set { if (!string.Equals(_productWatchTimeInTime, value, StringComparison.Ordinal)) { _productWatchTimeInTime = value; RaisePropertyChanged(PropertyChangeArgs.ProductWatchTimeInTime); } }
        }

        private bool _isContentUrl;
        public bool IsContentUrl
        {
            get => _isContentUrl;
            set { if (_isContentUrl != value) { _isContentUrl = value; RaisePropertyChanged(PropertyChangeArgs.ContentUrl); RaisePropertyChanged(PropertyChangeArgs.IsContentUrlAvailable); RaisePropertyChanged(PropertyChangeArgs.IsDownloadUrl); RaisePropertyChanged(PropertyChangeArgs.hcf); RaisePropertyChanged(PropertyChangeArgs.IsContentUrl); } }
        }

        private bool _isExamCompleted;
        public bool IsExamCompleted
        {
            get => _isExamCompleted;
            set { if (_isExamCompleted != value) { _isExamCompleted = value; RaisePropertyChanged(PropertyChangeArgs.IsExamCompleted); } }
        }

        private bool _serialKeyAnalyticsRequired;
        public bool SerialKeyAnalyticsRequired
        {
            get => _serialKeyAnalyticsRequired;
            set { if (_serialKeyAnalyticsRequired != value) { _serialKeyAnalyticsRequired = value; RaisePropertyChanged(PropertyChangeArgs.hdw); } }
        }

        private string _contentUrl;
        public string ContentUrl
        {
            get
            {
                if ((_contentUrl == "Images/content_icon.png") || string.IsNullOrEmpty(_contentUrl))
                {
                    return null;
                }
                IsContentUrl = Uri.TryCreate(_contentUrl, UriKind.Absolute, out var uriResult)
                            && ((uriResult.Scheme == Uri.UriSchemeHttp) || (uriResult.Scheme == Uri.UriSchemeHttps));
                if (!IsContentUrl)
                {
                    return null;
                }
                return _contentUrl;
            }
            set { if (!string.Equals(_contentUrl, value, StringComparison.Ordinal)) { _contentUrl = value; RaisePropertyChanged(PropertyChangeArgs.IsContentUrlAvailable); RaisePropertyChanged(PropertyChangeArgs.IsDownloadUrl); RaisePropertyChanged(PropertyChangeArgs.hcf); RaisePropertyChanged(PropertyChangeArgs.ContentUrl); } }
        }

        public bool IsContentUrlAvailable
        {
            get
            {
                return !(string.IsNullOrEmpty(ContentUrl));
            }
        }

        public bool IsExamContent
        {
            get
            {
                return EContentType == 10;
            }
        }

        public bool SizeApplicable
        {
            get
            {
                return (Extension != ".m3u8");
            }
        }

        public bool LengthApplicable
        {
            get
            {
                return (Extension != ".pptx") && (Extension != ".pdf") && (Extension != ".epub");
            }
        }

        public bool IsDownloadUrl
        {
            get
            {
                if ((ContentUrl == "") || (downloadedFilePath == "Images/content_icon.png"))
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsFileAvailable
        {
            get
            {
                if ((ContentUrl == null) || (ContentUrl == ""))
                {
                    return false;
                }
                var filePath = "";
                var dirName = "";
                var path = "";
                if (Device.RuntimePlatform == Device.Android)
                {
                    dirName = "ObroZa";
                    path = (System.IO.Path.Combine(FileSystem.CacheDirectory, dirName, System.IO.Path.GetFileName(ContentUrl)));
                    if (File.Exists(path))
                    {
                        IsDownloadComplete = true;
                        Download_IsFileAvailable = true;
                        return true;
                    }
                    else
                    {
                        IsDownloadComplete = false;
                        Download_IsFileAvailable = false;
                        return false;
                    }
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    dirName = "ObroZa";
                    filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), dirName);
                    path = System.IO.Path.Combine(filePath, System.IO.Path.GetFileName(ContentUrl));
                    if (File.Exists(path))
                    {
                        IsDownloadComplete = true;
                        Download_IsFileAvailable = true;
                        return true;
                    }
                    else
                    {
                        IsDownloadComplete = false;
                        Download_IsFileAvailable = false;
                        return false;
                    }
                }
                else if (Device.RuntimePlatform == Device.UWP)
                {
                    dirName = "ObroZa";
                    filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), dirName);
                    path = System.IO.Path.Combine(filePath, System.IO.Path.GetFileName(ContentUrl));
                    if (File.Exists(path))
                    {
                        IsDownloadComplete = true;
                        Download_IsFileAvailable = true;
                        return true;
                    }
                    else
                    {
                        IsDownloadComplete = false;
                        Download_IsFileAvailable = false;
                        return false;
                    }
                }
                else if (Device.RuntimePlatform == Device.WPF)
                {
                    dirName = "ObroZa";
                    filePath = System.IO.Path.Combine(FileSystem.CacheDirectory, dirName);
                    path = System.IO.Path.Combine(filePath, System.IO.Path.GetFileName(ContentUrl));
                    if (File.Exists(path))
                    {
                        IsDownloadComplete = true;
                        Download_IsFileAvailable = true;
                        return true;
                    }
                    IsDownloadComplete = false;
                    Download_IsFileAvailable = false;
                    return false;
                }
                Download_IsFileAvailable = false;
                return false;
            }
            set { if (IsFileAvailable != value) { IsDownloadComplete = value; RaisePropertyChanged(PropertyChangeArgs.hcf); } }
        }

        private bool _isDownloadComplete;
        public bool IsDownloadComplete
        {
            get
            {
                return _isDownloadComplete;
            }
            set
            {
                if (_isDownloadComplete != value)
                {
                    _isDownloadComplete = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_IsDownloadComplete);
                    RaisePropertyChanged(PropertyChangeArgs.IsDownloadComplete);
                }
            }
        }

        public bool IsStreamUrl
        {
            get
            {
                return !(string.IsNullOrEmpty(StreamingUrl2) && string.IsNullOrEmpty(SignedStreamingUrl) && string.IsNullOrEmpty(FallbackUrl1));
            }
        }

        private bool _isdeleted;
        public bool Isdeleted
        {
            get => _isdeleted;
            set { if (_isdeleted != value) { _isdeleted = value; RaisePropertyChanged(PropertyChangeArgs.Isdeleted); } }
        }

        public bool IsPlayUrl
        {
            get
            {
                return !string.IsNullOrEmpty(StreamingUrl2) && !string.IsNullOrEmpty(FallbackUrl1);
            }
        }

        private string _fallbackUrl1;
        public string FallbackUrl1
        {
            get => _fallbackUrl1;
            set { if (!string.Equals(_fallbackUrl1, value, StringComparison.Ordinal)) { _fallbackUrl1 = value; RaisePropertyChanged(PropertyChangeArgs.hci); RaisePropertyChanged(PropertyChangeArgs.hch); RaisePropertyChanged(PropertyChangeArgs.hbo); } }
        }

        private string _fallbackUrl2;
        public string FallbackUrl2
        {
            get => _fallbackUrl2;
            set { if (!string.Equals(_fallbackUrl2, value, StringComparison.Ordinal)) { _fallbackUrl2 = value; RaisePropertyChanged(PropertyChangeArgs.hby); RaisePropertyChanged(PropertyChangeArgs.hdn); RaisePropertyChanged(PropertyChangeArgs.hbp); } }
        }

        private string _fallbackUrl3;
        public string FallbackUrl3
        {
            get => _fallbackUrl3;
            set { if (!string.Equals(_fallbackUrl3, value, StringComparison.Ordinal)) { _fallbackUrl3 = value; RaisePropertyChanged(PropertyChangeArgs.hbq); } }
        }

        private string _streamingUrl2;
        public string StreamingUrl2
        {
            get => _streamingUrl2;
            set { if (!string.Equals(_streamingUrl2, value, StringComparison.Ordinal)) { _streamingUrl2 = value; RaisePropertyChanged(PropertyChangeArgs.hci); RaisePropertyChanged(PropertyChangeArgs.hch); RaisePropertyChanged(PropertyChangeArgs.heu); } }
        }

        private bool _released;
        public bool Released
        {
            get => _released;
            set { if (_released != value) { _released = value; RaisePropertyChanged(PropertyChangeArgs.hdk); } }
        }

        private DateTime? _releasedDate;
        public DateTime? ReleasedDate
        {
            get => _releasedDate;
            set { if (!Nullable.Equals<DateTime>(ReleasedDate, value)) { _releasedDate = value; RaisePropertyChanged(PropertyChangeArgs.hdl); } }
        }

        private short _revision;
        public short Revision
        {
            get => _revision;
            set { if (_revision != value) { _revision = value; RaisePropertyChanged(PropertyChangeArgs.hdm); } }
        }

        private int _parentId;
        public int ParentId
        {
            get => _parentId;
            set { if (_parentId != value) { _parentId = value; RaisePropertyChanged(PropertyChangeArgs.hcr); } }
        }

        private int _contentModule;
        public int ContentModule
        {
            get => _contentModule;
            set { if (_contentModule != value) { _contentModule = value; RaisePropertyChanged(PropertyChangeArgs.ContentModule); } }
        }

        private bool _isFileDownloadStarted;
        public bool IsFileDownloadStarted
        {
            get => _isFileDownloadStarted;
            set { if (_isFileDownloadStarted != value) { _isFileDownloadStarted = value; RaisePropertyChanged(PropertyChangeArgs.Download_IsFileDownloadStarted); RaisePropertyChanged(PropertyChangeArgs.hcg); } }
        }

        public bool Download_IsFileDownloadStarted
        {
            get
            {
                return IsFileDownloadStarted;
            }
            set
            {
                if (Download_IsFileDownloadStarted != value)
                {
                    IsFileDownloadStarted = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_IsFileDownloadStarted);
                }
            }
        }

        public bool Download_IsDownloadComplete
        {
            get
            {
                return IsDownloadComplete;
            }
            set
            {
                if (Download_IsDownloadComplete != value)
                {
                    IsDownloadComplete = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_IsDownloadComplete);
                }
            }
        }

        public double Download_DownloadPercentage
        {
            get
            {
                return DownloadPercentage;
            }
            set
            {
                if (Download_DownloadPercentage != value)
                {
                    DownloadPercentage = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_DownloadPercentage);
                }
            }
        }

        private double _downloadPercentage;
        public double DownloadPercentage
        {
            get
            {
                return _downloadPercentage;
            }
            set
            {
                if (_downloadPercentage != value)
                {
                    _downloadPercentage = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_DownloadPercentage);
                    RaisePropertyChanged(PropertyChangeArgs.DownloadPercentage);
                }
            }
        }

        public double Download_DownloadBarPercentage
        {
            get
            {
                return DownloadBarPercentage;
            }
            set
            {
                if (Download_DownloadBarPercentage != value)
                {
                    DownloadBarPercentage = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_DownloadBarPercentage);
                }
            }
        }


        private double _downloadBarPercentage;
        public double DownloadBarPercentage
        {
            get
            {
                return _downloadBarPercentage;
            }
            set
            {
                if (_downloadBarPercentage != value)
                {
                    _downloadBarPercentage = value;
                    RaisePropertyChanged(PropertyChangeArgs.Download_DownloadBarPercentage);
                    RaisePropertyChanged(PropertyChangeArgs.gzm);
                }
            }
        }

        private double _productEOpens;
        public double ProductEOpens
        {
            get => _productEOpens;
            set { if (_productEOpens != value) { _productEOpens = value; RaisePropertyChanged(PropertyChangeArgs.ProductEOpens); } }
        }

        private double _productEWatchTime;
        public double ProductEWatchTime
        {
            get => _productEWatchTime;
            set {
                if (_productEWatchTime != value)
                {
                    _productEWatchTime = value;
                    RaisePropertyChanged(PropertyChangeArgs.ProductEWatchTime);
                }
            }
        }

        private string _consumeWatchTimeInTime;
        public string ConsumeWatchTimeInTime
        {
            get => _consumeWatchTimeInTime;
            set { if (!string.Equals(_consumeWatchTimeInTime, value, StringComparison.Ordinal)) { _consumeWatchTimeInTime = value; RaisePropertyChanged(PropertyChangeArgs.ConsumeWatchTimeInTime); } }
        }

        private string _productAllowedDevices;
        public string ProductAllowedDevices
        {
            get => _productAllowedDevices;
            set {
                if (!string.Equals(_productAllowedDevices, value, StringComparison.Ordinal))
                {
                    _productAllowedDevices = value;
                    RaisePropertyChanged(PropertyChangeArgs.hcs);
                }
            }
        }

        private bool _examContent;
        public bool ExamContent
        {
            get => _examContent;
            set { if (_examContent != value) { _examContent = value; RaisePropertyChanged(PropertyChangeArgs.ExamContent); } }
        }

        private float _examNegativeMarks;
        public float ExamNegativeMarks
        {
            get => _examNegativeMarks;
            set { if (_examNegativeMarks != value) { _examNegativeMarks = value; RaisePropertyChanged(PropertyChangeArgs.hay); } }
        }

        private int _examResultType;
        public int ExamResultType
        {
            get => _examResultType;
            set { if (_examResultType != value) { _examResultType = value; RaisePropertyChanged(PropertyChangeArgs.hbm); } }
        }

        private string _examCode;
        public string ExamCode
        {
            get => _examCode;
            set { if (!string.Equals(_examCode, value, StringComparison.Ordinal)) { _examCode = value; RaisePropertyChanged(PropertyChangeArgs.haw); } }
        }

        private string _examName;
        public string ExamName
        {
            get => _examName;
            set { if (!string.Equals(_examName, value, StringComparison.Ordinal)) { _examName = value; RaisePropertyChanged(PropertyChangeArgs.ExamName); } }
        }

        private int _examEExamType;
        public int ExamEExamType
        {
            get => _examEExamType;
            set { if (_examEExamType != value) { _examEExamType = value; RaisePropertyChanged(PropertyChangeArgs.hax); } }
        }

        private string _examInstruction;
        public string ExamInstruction
        {
            get => _examInstruction;
            set { if (!string.Equals(_examInstruction, value, StringComparison.Ordinal)) { _examInstruction = value; RaisePropertyChanged(PropertyChangeArgs.ExamInstruction); } }
        }

        private int _examS3Version;
        public int ExamS3Version
        {
            get => _examS3Version;
            set { if (_examS3Version != value) { _examS3Version = value; RaisePropertyChanged(PropertyChangeArgs.ExamS3Version); } }
        }

        private string _examS3FilePath;
        public string ExamS3FilePath
        {
            get => _examS3FilePath;
            set { if (!string.Equals(_examS3FilePath, value, StringComparison.Ordinal)) { _examS3FilePath = value; RaisePropertyChanged(PropertyChangeArgs.ExamS3FilePath); } }
        }

        private double _examMaxMarks;
        public double ExamMaxMarks
        {
            get => _examMaxMarks;
            set { if (_examMaxMarks != value) { _examMaxMarks = value; RaisePropertyChanged(PropertyChangeArgs.ExamMaxMarks); } }
        }

        private int _examDurationInSeconds;
        public int ExamDurationInSeconds
        {
            get => _examDurationInSeconds;
            set { if (_examDurationInSeconds != value) { _examDurationInSeconds = value; RaisePropertyChanged(PropertyChangeArgs.ExamDurationInSeconds); } }
        }

        private string _examQuestionPaperFile;
        public string ExamQuestionPaperFile
        {
            get => _examQuestionPaperFile;
            set { if (!string.Equals(_examQuestionPaperFile, value, StringComparison.Ordinal)) { _examQuestionPaperFile = value; RaisePropertyChanged(PropertyChangeArgs.ExamQuestionPaperFile); } }
        }

        private string _examModelAnswerFile;
        public string ExamModelAnswerFile
        {
            get => _examModelAnswerFile;
            set { if (!string.Equals(_examModelAnswerFile, value, StringComparison.Ordinal)) { _examModelAnswerFile = value; RaisePropertyChanged(PropertyChangeArgs.ExamModelAnswerFile); } }
        }

        private int _examIsActive;
        public int ExamIsActive
        {
            get => _examIsActive;
            set { if (_examIsActive != value) { _examIsActive = value; RaisePropertyChanged(PropertyChangeArgs.ExamIsActive); } }
        }

        private string _encIV;

        /// <summary>
        /// EncIV
        /// </summary>
        public string EncIV
        {
            get => _encIV;
            set { if (!string.Equals(_encIV, value, StringComparison.Ordinal)) { _encIV = value; RaisePropertyChanged(PropertyChangeArgs.gzy); } }
        }


        private string _fileKeyUrl;
        public string FileKeyUrl
        {
            get => _fileKeyUrl;
            set { if (!string.Equals(_fileKeyUrl, value, StringComparison.Ordinal)) { _fileKeyUrl = value; RaisePropertyChanged(PropertyChangeArgs.hbs); } }
        }

        public bool IsContentPlayed
        {
            get
            {
                if ((ContentPlayedDate == default(DateTime)) || IsExamContent)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsExamPlayed
        {
            get
            {
                if ((ExamPlayedDate == default(DateTime)) || !IsExamContent)
                {
                    return false;
                }
                return true;
            }
            set { if (IsExamPlayed != value) { RaisePropertyChanged(PropertyChangeArgs.IsExamPlayed); } }
        }

        private DateTime _contentPlayedDate;
        public DateTime ContentPlayedDate
        {
            get => _contentPlayedDate;
            set
            {
                if (!DateTime.Equals(_contentPlayedDate, value))
                {
                    _contentPlayedDate = value;
                    RaisePropertyChanged(PropertyChangeArgs.IsContentPlayed);
                    RaisePropertyChanged(PropertyChangeArgs.ContentPlayedDate);
                }
            }
        }

        private int _productEValidity;
        public int ProductEValidity
        {
            get => _productEValidity;
            set {
                if (_productEValidity != value)
                {
                    _productEValidity = value;
                    RaisePropertyChanged(PropertyChangeArgs.hcz);
                }
            }
        }

        private ObroZa.Interfaces.IDownloader _downloader;

        [NotMapped]
        public ObroZa.Interfaces.IDownloader Downloader
        {
            get
            {
                return _downloader;
            }
            set
            {
                if (!object.Equals(_downloader, value))
                {
                    _downloader = value;
                    RaisePropertyChanged(PropertyChangeArgs.Downloader);
                }
            }
        }

        public int TotalWatchTimeInSeconds
        {
            get
            {
                return (int)(DurationInSeconds * ProductWatchTime);
            }
        }

        public string TimeConversion
        {
            get
            {
                int Seconds, Minutes, Hours;
                string strHours, strMinutes, strSeconds;
                int remainder = Convert.ToInt32(DurationInSeconds);
                Hours = remainder / 3600;
                remainder = remainder % 3600;
                Minutes = remainder / 60;
                remainder = remainder % 60;
                Seconds = remainder;
                strHours = Hours.ToString();
                strMinutes = Minutes.ToString();
                strSeconds = Seconds.ToString();
                return strHours + ":" + strMinutes + ":" + strSeconds;
            }
        }

        public string ViewName
        {
            get
            {
                return Title;
            }
            set
            {
                if (!string.Equals(ViewName, value, StringComparison.Ordinal))
                {
                    Title = value;
                    RaisePropertyChanged(PropertyChangeArgs.hfj);
                }
            }
        }

        public string Background
        {
            get
            {
                switch (EContentType)
                {
                    case 1: return "bg_blue.jpg";
                    case 2: return "bg_violet.jpg";
                    case 3: return "bg_yellow.jpg";
                    case 4: return "bg_blue.jpg";
                    case 5: return "bg_violet.jpg";
                    case 6: return "bg_yellow.jpg";
                }
                return "bg_green.jpg";
            }
        }

        private string _infoImage;
        public string InfoImage
        {
            get => _infoImage;
            set { if (!string.Equals(_infoImage, value, StringComparison.Ordinal)) { _infoImage = value; RaisePropertyChanged(PropertyChangeArgs.InfoImage); } }
        }

        public string DownloadImage
        {
            get
            {
                return _downloadImage;
            }
            set
            {
                if (!string.Equals(_downloadImage, value, StringComparison.Ordinal))
                {
                    _downloadImage = value;
                    RaisePropertyChanged(PropertyChangeArgs.DownloadImage);
                }
            }
        }

        private string _downloadImage;

        private bool _playImage;
        public bool PlayImage
        {
            get => _playImage;
            set { if (_playImage != value) { _playImage = value; RaisePropertyChanged(PropertyChangeArgs.PlayImage); } }
        }

        private readonly bool _contentButtonsVisibility = true;

        public bool ContentButtonsVisibility => _contentButtonsVisibility;

        public string UnicodeForContent
        {
            get
            {
                switch (EContentType)
                {
                    case 1: return "󰈙";
                    case 2: return "";
                    case 4: return "󰕧";
                    case 5: return "󰖟";
                }
                return "󰈔";
            }
        }

        private bool _isProgress;

        public bool IsProgress
        {
            get => _isProgress;
            set {
                if (_isProgress != value)
                {
                    _isProgress = value;
                    RaisePropertyChanged(PropertyChangeArgs.IsProgress);
                }
            }
        }

        public bool HasRios
        {
            get
            {
                return !(string.IsNullOrEmpty(FallbackUrl2));
            }
        }

        public string Rios
        {
            get
            {
                return FallbackUrl2;
            }
        }

        public bool Download_IsFileAvailable
        {
            get => _downloadIsFileAvailable;
            set { if (_downloadIsFileAvailable != value) { _downloadIsFileAvailable = value; RaisePropertyChanged(PropertyChangeArgs.Download_IsFileAvailable); } }
        }

        private bool _downloadIsFileAvailable;

        public string Download_downloadedFilePath
        {
            get => downloadedFilePath;
            set { if (!string.Equals(Download_downloadedFilePath, value, StringComparison.Ordinal)) { downloadedFilePath = value; RaisePropertyChanged(PropertyChangeArgs.gzl); } }
        }

        public double CoursePercentage
        {
            get
            {
                return course_Percentage;
            }
            set
            {
                if (course_Percentage != value)
                {
                    course_Percentage = value;
                    RaisePropertyChanged(PropertyChangeArgs.Percentage);
                    RaisePropertyChanged(PropertyChangeArgs.CoursePercentage);
                }
            }
        }

        public double course_Percentage;

        public string Percentage
        {
            get
            {
                return Convert.ToInt32(CoursePercentage * 100).ToString();
            }
            set { if (!string.Equals(Percentage, value, StringComparison.Ordinal)) { RaisePropertyChanged(PropertyChangeArgs.Percentage); } }
        }


        public IViewMapper GetViewMapperObject()
        {
            return this;
        }

        public string Author { get; set; }
        public double Price { get; set; }
        public double Rating { get; set; }

        /// <summary>
        /// 1 when the content's progress is shown from its analytics.
        /// </summary>
        public int Concurrent { get; set; }

    }
}
