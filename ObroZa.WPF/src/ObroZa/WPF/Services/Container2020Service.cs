using ObroZa.Contracts;
using ObroZa.Encryption;
using System;
using System.IO;
using Xamarin.Forms;
using static callback.CBFSStorage.Cbvault;
using ObroZa.Models;
using callback.CBFSStorage;
using System.Security.Policy;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ObroZa.WPF.Services
{
    public partial class Container2020Service : IContainerService
    {
        private Cbvault _vault;

        /// <summary>
        /// Each property re-reads the container on every access, so repeated reads cost a GetInfo
        /// call each time.
        /// </summary>
        public bool Active { get {
				return GetInfo("active").ToBoolean();
			} }

		public long contentid => GetInfo("contentid").ToInt64();

		public string contentname => GetInfo("contentname");

		public string contenttitle => GetInfo("contenttitle");

		public long sortorder => GetInfo("sortorder").ToInt64();

		public long contentkey => GetInfo("contentkey").ToInt64();

		public long contenttype => GetInfo("contenttype").ToInt64();

		public string filename => GetInfo("filename");

		public long contentsize => GetInfo("contentsize").ToInt64();

		public string extension => GetInfo("extension");

		public string imageurl => GetInfo("imageurl");

		public long durationinseconds => GetInfo("durationinseconds").ToInt64();

		public string mimetype => GetInfo("mimetype");

		public string displayname => GetInfo("displayname");

		public long publisherid => GetInfo("publisherid").ToInt64();

		public string publishername => GetInfo("publishername");

		public string publisheremail => GetInfo("publisheremail");

		public bool allowedsecondscreen => GetInfo("allowedsecondscreen").ToBoolean();

		/// <summary>
		/// DateTime.Parse uses the current culture and throws if the entry is missing or not a
		/// valid date.
		/// </summary>
		public DateTime encryptiondate => DateTime.Parse(GetInfo("encryptiondate"));

		public long contentlength => GetInfo("contentlength").ToInt64();

		public long productid => GetInfo("productid").ToInt64();

		public long productcode => GetInfo("productcode").ToInt64();

		public string productname => GetInfo("productname");

		public string contactname => GetInfo("contactname");

		public string contactmobile => GetInfo("contactmobile");

		public string contactemail => GetInfo("contactemail");

		public long eopens => GetInfo("eopens").ToInt64();

		public long ewatchtime => GetInfo("ewatchtime").ToInt64();

		public long evalidity => GetInfo("evalidity").ToInt64();

		/// <summary>
		/// If the container has no "opens" entry, this falls back to 15. The "watchtime" and
		/// "validity" entries fall back to 10 and 31 below.
		/// </summary>
		public long opens => GetInfo("opens", "15").ToInt64();

		/// <summary>
		/// This stays a string, unlike the other limits; GetProduct parses it into Product.WatchTime.
		/// </summary>
		public string watchtime => GetInfo("watchtime", "10");

		public long validity => GetInfo("validity", "31").ToInt64();

		public long validityindays => GetInfo("validityindays").ToInt64();

		public long tenantid => GetInfo("tenantid").ToInt64();

		public long revision => GetInfo("revision").ToInt64();

		/// <summary>
		/// This must run before Open or any other member, since every other member uses _vault.
		/// </summary>
		public void Init(string key)
		{
            // Create an instance of Cbvault
            _vault = new Cbvault();
            // Assigning the key to use for encrypting/decrypting
            _vault.SimpleProcessingKey = key;
            // Assigning the license information (obtained after registering CBFS Vault)
            _vault.RuntimeLicense = SecretKeys.Cbfsvalult;
        }

        /// <summary>
        /// Slot 1 of the storage comments holds the library number. When that number is present and
        /// the container is not opened read-only, it is written back through SetLibVer.
        /// </summary>
        public void Open(string filePath, string key, bool readOnly = false)
		{
            _vault.StorageFile = filePath;
            _vault.Open(readOnly);
			var info = _vault.GetStorageComments(1);
            var obj = JObject.Parse(info);
            if (obj.ContainsKey("__internal_info"))
            {
                var internalInfo = obj["__internal_info"].ToString();

                var j = JObject.Parse(internalInfo);
                if (j.ContainsKey("LibNumber"))
                {
                    // int.Parse throws if LibNumber is not numeric, and the exception leaves the
                    // vault already open.
                    int ver = int.Parse((string)j["LibNumber"]);
                    if (!readOnly)
                        this.SetLibVer(ver);
                }
            }
        }

        public Stream OpenFile(string fileName, string key, string password = "")
        {
            _vault.SimpleProcessingKey = key;
            return _vault.OpenFile(fileName);
        }

        public Stream OpenFileEx(string fileName, string key)
		{
            _vault.SimpleProcessingKey = key;
            return _vault.OpenFileEx(fileName);
        }

        public Stream CreateFileEx(string fileName)
        {
            // This replaces the processing key for the whole vault. Later calls to OpenFile and
            // OpenFileEx set their own key again before use.
            _vault.SimpleProcessingKey = SecretKeys.Key_73;
            return _vault.CreateFileEx(fileName);
        }




		public bool FileExists(string fileName)
		{
			return _vault.FileExists(fileName);
		}

        public ContentInfo GetContentInfo(string welsatroFilePath, string fileName)
        {
            try
            {

                // This retargets the shared vault's storage file, which affects every later call
                // on this instance. Any failure to read or parse the mapping returns null instead
                // of throwing.
                _vault.StorageFile = welsatroFilePath;
                var json = _vault.GetFileComments(fileName);
                var mapping = JsonConvert.DeserializeObject<Mapping>(json);
                ContentInfo aa = new ContentInfo
                {
                    ContentId = mapping.ContentId,
                    ContentExtension = mapping.Extension,
                    UserComments = mapping.UserComments
                };
                if (aa.UserComments.Uid != 0)
			{
				return aa;
            }

                return aa;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public s3json GetJsonInfo(string Filepath)
        {

            // A missing entry gives a null stream, so the caller receives null rather than an
            // exception.
            using (var file = FileExists(Filepath) ? OpenFile(Filepath, SecretKeys.Key_public) : null)
            {
                if (file == null)
                    return null;

                string x = new StreamReader(file).ReadToEnd();

                file?.Close();
                return JsonConvert.DeserializeObject<s3json>(x);
            }
        }

        /// <summary>
        /// This points the vault at filePath and returns null on any failure, so callers must check
        /// the result.
        /// </summary>
        public Stream GetStream(string filePath, string fileName)
        {
            try
            {
                _vault.StorageFile = filePath;

                return OpenFileEx(fileName, SecretKeys.Key_public);
            }
            catch (Exception e )
            {

                return null;
            }
        }

		/// <summary>
		/// Close errors are only logged. ForceClose runs in the finally block only when force is
		/// false, even after Close has succeeded.
		/// </summary>
		public void Close(bool force = false)
		{
            try
            {
                if (_vault == null)
                    return;
                _vault.Close();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Message);
            }
            finally
            {
                if (!force)
                    _vault?.ForceClose();
            }
        }

		public void DeleteFile(string fileName)
		{
			_vault.DeleteFile(fileName);
		}

        public Product GetProduct()
        {
            return new Product
            {
                Id = (int)productid,

                ProductCode = (int)productcode,
                Name = productname,
                ContactName = contactname,
                ContactEmail = contactemail,
                ContactMobile = contactmobile,

                EOpens = (short)eopens,
                EWatchTime = (short)ewatchtime,
                EValidity = (short)evalidity,
                Opens = (int)opens,

                WatchTime = float.Parse(watchtime),
                ValidityInDays = (int)validity,
                TenantId = (int)tenantid
            };
        }

		/// <summary>
		/// This reads the same slot-1 JSON that Open reads.
		/// </summary>
		public int GetLibVer()
		{
            var info = _vault.GetStorageComments(1);
            var obj = JObject.Parse(info);
            if (obj.ContainsKey("__internal_info"))
            {
                Console.WriteLine("\nLibrary Version InternalInfo:" + obj["__internal_info"]);

                var internalInfo = obj["__internal_info"].ToString();

                var j = JObject.Parse(internalInfo);
                if (j.ContainsKey("LibNumber"))
                {
                    var libVer = (string)j["LibNumber"];
                    return int.Parse(libVer);
                }
            }

            // The value -99 means the container has no __internal_info or no LibNumber.
            return -99;
        }

		public void SetLibVer(int libVer)
		{
            // The number is stored as a string inside a nested object. For example, libVer 3 gives
            // {"__internal_info": {"LibNumber": "3"}}, which Open and GetLibVer read back through
            // ToString and then int.Parse.
            _vault.SetStorageComments(1, "{\"__internal_info\": {\"LibNumber\": \"" + libVer + "\"}}");
        }
	}
}
