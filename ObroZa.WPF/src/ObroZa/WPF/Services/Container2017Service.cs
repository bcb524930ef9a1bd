/*
 * Implements IContainerService for one container format by routing every method and property
 * through CallDispatcher.Invoke. Each call passes a fixed numeric identifier, this instance, and
 * the call's arguments boxed in an object array, or null when there are none. The returned object
 * is cast to the declared type, so the real work and any state, including the storage field, sit
 * behind the dispatcher. Property getters take the same route, so each read is a new dispatched
 * call rather than a cached value. Container2022Service exposes the same members, routed to
 * different identifiers.
 */
using System;
using System.IO;
using ObroZa.Contracts;
using ObroZa.Models;

namespace ObroZa.WPF.Services
{
    public class Container2017Service : IContainerService
    {
        /// <summary>
        /// No member of this class names this field directly; each passes this instance to the
        /// dispatcher instead.
        /// </summary>
        private CBFS_Storage.SolFSStorage storage;

        /// <summary>
        /// Both paths go in declared order as a two-element array. The reference cast lets a null
        /// result through as null, but a result of another type throws InvalidCastException.
        /// </summary>
        public ContentInfo GetContentInfo(string welsatroFilePath, string fileName)
        {
            return (ContentInfo)CallDispatcher.Invoke(1227060, null, this, new object[] { welsatroFilePath, fileName });
        }

        /// <summary>
        /// A single-element argument array; the s3json cast follows the same null and type rules as
        /// GetContentInfo.
        /// </summary>
        public s3json GetJsonInfo(string Filepath)
        {
            return (s3json)CallDispatcher.Invoke(1220702, null, this, new object[] { Filepath });
        }

        /// <summary>
        /// The Stream is handed straight to the caller, and nothing in this class disposes it.
        /// </summary>
        public Stream GetStream(string filePath, string fileName)
        {
            return (Stream)CallDispatcher.Invoke(1242634, null, this, new object[] { filePath, fileName });
        }

        /// <summary>
        /// Value-type properties unbox the result. A null result throws NullReferenceException, and
        /// a boxed value of a different type, such as an int under a long property, throws
        /// InvalidCastException.
        /// </summary>
        public bool Active => (bool)CallDispatcher.Invoke(1124622, null, this, null);
        public long contentid => (long)CallDispatcher.Invoke(1124734, null, this, null);
        /// <summary>
        /// String properties use a reference cast, so a null result is returned to the caller as
        /// null.
        /// </summary>
        public string contentname => (string)CallDispatcher.Invoke(1124489, null, this, null);
        public string contenttitle => (string)CallDispatcher.Invoke(1124570, null, this, null);
        public long sortorder => (long)CallDispatcher.Invoke(1124599, null, this, null);
        public long contentkey => (long)CallDispatcher.Invoke(1124358, null, this, null);
        public long contenttype => (long)CallDispatcher.Invoke(1124433, null, this, null);
        public string filename => (string)CallDispatcher.Invoke(1124448, null, this, null);
        public long contentsize => (long)CallDispatcher.Invoke(1126333, null, this, null);
        public string extension => (string)CallDispatcher.Invoke(1126348, null, this, null);
        public string imageurl => (string)CallDispatcher.Invoke(1126169, null, this, null);
        public long durationinseconds => (long)CallDispatcher.Invoke(1126186, null, this, null);
        public string mimetype => (string)CallDispatcher.Invoke(1126213, null, this, null);
        public string displayname => (string)CallDispatcher.Invoke(1126038, null, this, null);
        public long publisherid => (long)CallDispatcher.Invoke(1126051, null, this, null);
        public string publishername => (string)CallDispatcher.Invoke(1126130, null, this, null);
        public string publisheremail => (string)CallDispatcher.Invoke(1125903, null, this, null);
        public bool allowedsecondscreen => (bool)CallDispatcher.Invoke(1125976, null, this, null);
        /// <summary>
        /// DateTime is a value type, so this getter follows the same unboxing rules as Active.
        /// </summary>
        public DateTime encryptiondate => (DateTime)CallDispatcher.Invoke(1126005, null, this, null);
        public long contentlength => (long)CallDispatcher.Invoke(1125764, null, this, null);
        public long productid => (long)CallDispatcher.Invoke(1125847, null, this, null);
        public long productcode => (long)CallDispatcher.Invoke(1125683, null, this, null);
        public string productname => (string)CallDispatcher.Invoke(1125862, null, this, null);
        public string contactname => (string)CallDispatcher.Invoke(1124653, null, this, null);
        public string contactmobile => (string)CallDispatcher.Invoke(1124861, null, this, null);
        public string contactemail => (string)CallDispatcher.Invoke(1126693, null, this, null);
        public long eopens => (long)CallDispatcher.Invoke(1126774, null, this, null);
        public long ewatchtime => (long)CallDispatcher.Invoke(1126529, null, this, null);
        public long evalidity => (long)CallDispatcher.Invoke(1126608, null, this, null);
        public long opens => (long)CallDispatcher.Invoke(1126627, null, this, null);
        /// <summary>
        /// watchtime is typed string while ewatchtime is long, so the two can't be compared without
        /// a conversion.
        /// </summary>
        public string watchtime => (string)CallDispatcher.Invoke(1126450, null, this, null);
        public long validity => (long)CallDispatcher.Invoke(1126479, null, this, null);
        public long validityindays => (long)CallDispatcher.Invoke(1128350, null, this, null);
        public long tenantid => (long)CallDispatcher.Invoke(1128361, null, this, null);
        public long revision => (long)CallDispatcher.Invoke(1128440, null, this, null);

        /// <summary>
        /// The bool unbox throws if the dispatcher returns null rather than a boxed bool.
        /// </summary>
        public bool FileExists(string fileName)
        {
            return (bool)CallDispatcher.Invoke(1128283, null, this, new object[] { fileName });
        }

        /// <summary>
        /// The key is forwarded unchanged as the only array element. Nothing is returned, so
        /// success can't be read from a result.
        /// </summary>
        public void Init(string key)
        {
            CallDispatcher.Invoke(1128306, null, this, new object[] { key });
        }

        public int GetLibVer()
        {
            return (int)CallDispatcher.Invoke(1128080, null, this, null);
        }

        /// <summary>
        /// The int is boxed into the argument array. GetLibVer unboxes its result back to int.
        /// </summary>
        public void SetLibVer(int libVer)
        {
            CallDispatcher.Invoke(1128097, null, this, new object[] { libVer });
        }

        /// <summary>
        /// The compiler applies the readOnly default at each call site, so callers that omit it
        /// always send false.
        /// </summary>
        public void Open(string containerFile, string key, bool readOnly = false)
        {
            CallDispatcher.Invoke(1127991, null, this, new object[] { containerFile, key, readOnly });
        }

        /// <summary>
        /// Omitting the password sends an empty string, not null, as the third element.
        /// </summary>
        public Stream OpenFile(string fileName, string key, string password = "")
        {
            return (Stream)CallDispatcher.Invoke(1125005, null, this, new object[] { fileName, key, password });
        }

        public Stream OpenFileEx(string fileName, string key)
        {
            return (Stream)CallDispatcher.Invoke(1125088, null, this, new object[] { fileName, key });
        }

        public Stream CreateFileEx(string fileName)
        {
            return (Stream)CallDispatcher.Invoke(1124968, null, this, new object[] { fileName });
        }

        public void DeleteFile(string fileName)
        {
            CallDispatcher.Invoke(1124772, null, this, new object[] { fileName });
        }

        /// <summary>
        /// Callers that omit force send false, so any forced behaviour needs an explicit true.
        /// </summary>
        public void Close(bool force = false)
        {
            CallDispatcher.Invoke(1126668, null, this, new object[] { force });
        }

        public Product GetProduct()
        {
            return (Product)CallDispatcher.Invoke(1125698, null, this, null);
        }

        /// <summary>
        /// The constructor sets nothing, so the storage field stays null unless a dispatched call
        /// assigns it.
        /// </summary>
        public Container2017Service()
        {
        }
    }
}
