/*
 * Implements IContainerService for a second container format, keeping the vault handle as its
 * per-instance field. Every member forwards to CallDispatcher.Invoke with its own numeric
 * identifier, this instance, and an object array of arguments, or null when there are none, then
 * casts the boxed result to the declared type. It offers the same operations as
 * Container2017Service, so callers holding IContainerService can use either one without branching.
 * Each property read is a separate dispatched call, so two reads of the same property are two
 * calls.
 */
using System;
using System.IO;
using ObroZa.Contracts;
using ObroZa.Models;

namespace ObroZa.WPF.Services
{
    public class Container2022Service : IContainerService
    {
        /// <summary>
        /// The vault handle is not named by any member here; it is reachable only through the
        /// instance passed to each dispatched call.
        /// </summary>
        private callback.CBFSVault.Cbvault vault;

        /// <summary>
        /// Unboxing to bool throws NullReferenceException on a null result and InvalidCastException
        /// on a boxed value of another type.
        /// </summary>
        public bool Active => (bool)CallDispatcher.Invoke(1120180, null, this, null);
        public long contentid => (long)CallDispatcher.Invoke(1120203, null, this, null);
        public string contentname => (string)CallDispatcher.Invoke(1120026, null, this, null);
        public string contenttitle => (string)CallDispatcher.Invoke(1120055, null, this, null);
        public long sortorder => (long)CallDispatcher.Invoke(1120064, null, this, null);
        /// <summary>
        /// The long properties unbox exactly; a boxed int or short in place of a long throws rather
        /// than widening.
        /// </summary>
        public long contentkey => (long)CallDispatcher.Invoke(1119891, null, this, null);
        public long contenttype => (long)CallDispatcher.Invoke(1119906, null, this, null);
        public string filename => (string)CallDispatcher.Invoke(1119997, null, this, null);
        public long contentsize => (long)CallDispatcher.Invoke(1119758, null, this, null);
        public string extension => (string)CallDispatcher.Invoke(1119833, null, this, null);
        public string imageurl => (string)CallDispatcher.Invoke(1119850, null, this, null);
        public long durationinseconds => (long)CallDispatcher.Invoke(1119623, null, this, null);
        public string mimetype => (string)CallDispatcher.Invoke(1119702, null, this, null);
        public string displayname => (string)CallDispatcher.Invoke(1119715, null, this, null);
        public long publisherid => (long)CallDispatcher.Invoke(1119548, null, this, null);
        public string publishername => (string)CallDispatcher.Invoke(1119567, null, this, null);
        public string publisheremail => (string)CallDispatcher.Invoke(1119384, null, this, null);
        public bool allowedsecondscreen => (bool)CallDispatcher.Invoke(1119413, null, this, null);
        /// <summary>
        /// DateTime is unboxed too, so a null result throws here as well.
        /// </summary>
        public DateTime encryptiondate => (DateTime)CallDispatcher.Invoke(1119430, null, this, null);
        public long contentlength => (long)CallDispatcher.Invoke(1119249, null, this, null);
        public long productid => (long)CallDispatcher.Invoke(1119347, null, this, null);
        public long productcode => (long)CallDispatcher.Invoke(1119264, null, this, null);
        public string productname => (string)CallDispatcher.Invoke(1120155, null, this, null);
        public string contactname => (string)CallDispatcher.Invoke(1121288, null, this, null);
        public string contactmobile => (string)CallDispatcher.Invoke(1123125, null, this, null);
        public string contactemail => (string)CallDispatcher.Invoke(1123142, null, this, null);
        public long eopens => (long)CallDispatcher.Invoke(1122963, null, this, null);
        public long ewatchtime => (long)CallDispatcher.Invoke(1122978, null, this, null);
        public long evalidity => (long)CallDispatcher.Invoke(1123069, null, this, null);
        public long opens => (long)CallDispatcher.Invoke(1122828, null, this, null);
        /// <summary>
        /// watchtime is a string, unlike the long ewatchtime two lines above.
        /// </summary>
        public string watchtime => (string)CallDispatcher.Invoke(1122911, null, this, null);
        public long validity => (long)CallDispatcher.Invoke(1122920, null, this, null);
        public long validityindays => (long)CallDispatcher.Invoke(1122747, null, this, null);
        public long tenantid => (long)CallDispatcher.Invoke(1122762, null, this, null);
        public long revision => (long)CallDispatcher.Invoke(1122789, null, this, null);

        /// <summary>
        /// The key is the sole argument. No value comes back to confirm the call worked.
        /// </summary>
        public void Init(string key)
        {
            CallDispatcher.Invoke(1122683, null, this, new object[] { key });
        }

        /// <summary>
        /// readOnly defaults to false at the call site, and the value is boxed as the third array
        /// element.
        /// </summary>
        public void Open(string filePath, string key, bool readOnly = false)
        {
            CallDispatcher.Invoke(1122668, null, this, new object[] { filePath, key, readOnly });
        }

        /// <summary>
        /// The empty-string password default means the dispatcher never gets null from callers that
        /// omit it.
        /// </summary>
        public Stream OpenFile(string fileName, string key, string password = "")
        {
            return (Stream)CallDispatcher.Invoke(1123777, null, this, new object[] { fileName, key, password });
        }

        /// <summary>
        /// Takes the same name and key as OpenFile but has no password argument, so the array has
        /// two elements.
        /// </summary>
        public Stream OpenFileEx(string fileName, string key)
        {
            return (Stream)CallDispatcher.Invoke(1123623, null, this, new object[] { fileName, key });
        }

        /// <summary>
        /// Only the file name is passed; the returned Stream belongs to the caller.
        /// </summary>
        public Stream CreateFileEx(string fileName)
        {
            return (Stream)CallDispatcher.Invoke(1123496, null, this, new object[] { fileName });
        }

        /// <summary>
        /// A null result throws when it is unboxed to bool.
        /// </summary>
        public bool FileExists(string fileName)
        {
            return (bool)CallDispatcher.Invoke(1123553, null, this, new object[] { fileName });
        }

        /// <summary>
        /// The two paths are passed in parameter order, and a null ContentInfo is returned as is.
        /// </summary>
        public ContentInfo GetContentInfo(string welsatroFilePath, string fileName)
        {
            return (ContentInfo)CallDispatcher.Invoke(1123384, null, this, new object[] { welsatroFilePath, fileName });
        }

        public s3json GetJsonInfo(string Filepath)
        {
            return (s3json)CallDispatcher.Invoke(1122183, null, this, new object[] { Filepath });
        }

        /// <summary>
        /// The caller owns the returned Stream; this class keeps no reference to close it later.
        /// </summary>
        public Stream GetStream(string filePath, string fileName)
        {
            return (Stream)CallDispatcher.Invoke(1121317, null, this, new object[] { filePath, fileName });
        }

        /// <summary>
        /// Omitting force sends false.
        /// </summary>
        public void Close(bool force = false)
        {
            CallDispatcher.Invoke(1126832, null, this, new object[] { force });
        }

        public void DeleteFile(string fileName)
        {
            CallDispatcher.Invoke(1237669, null, this, new object[] { fileName });
        }

        /// <summary>
        /// The Product cast returns null unchanged but throws on a result of another type.
        /// </summary>
        public Product GetProduct()
        {
            return (Product)CallDispatcher.Invoke(1238451, null, this, null);
        }

        public int GetLibVer()
        {
            return (int)CallDispatcher.Invoke(1237746, null, this, null);
        }

        /// <summary>
        /// The version number is boxed as an int and is the only argument.
        /// </summary>
        public void SetLibVer(int libVer)
        {
            CallDispatcher.Invoke(1237507, null, this, new object[] { libVer });
        }

        /// <summary>
        /// No fields are set here; the vault handle starts as null.
        /// </summary>
        public Container2022Service()
        {
        }
    }
}
