/*
 * Declares the contract for working with a container file. Callers can set and read a library
 * version as an int, initialise with a key, and open a container file with a key and an optional
 * read-only flag. They can then open, create, check for and delete files by name, read the
 * Product, and close. Read-only properties, none with a setter here, give content, publisher,
 * product and contact details and limits such as opens, watch time and validity. Three methods
 * take a file path to return content info, JSON info or a stream.
 */
using ObroZa.Models;
using System;
using System.IO;

namespace ObroZa.Contracts
{
    public interface IContainerService
    {
        int GetLibVer();

        void SetLibVer(int libVer);

        void Init(string key);

        bool FileExists(string fileName);

        bool Active { get; }

        /// <summary>
        /// readOnly is optional, so a two-argument call passes false.
        /// </summary>
        void Open(string containerFile, string key, bool readOnly = false);

        Stream OpenFile(string fileName, string key, string password = "");

        Stream OpenFileEx(string fileName, string key);

        Stream CreateFileEx(string fileName);

        Product GetProduct();

        void DeleteFile(string fileName);

        void Close(bool force = false);

        long contentid { get; }

        string contentname { get; }

        string contenttitle { get; }

        long sortorder { get; }

        long contentkey { get; }

        long contenttype { get; }

        string filename { get; }

        long contentsize { get; }

        string extension { get; }

        string imageurl { get; }

        long durationinseconds { get; }

        string mimetype { get; }

        string displayname { get; }

        long publisherid { get; }

        string publishername { get; }

        string publisheremail { get; }

        bool allowedsecondscreen { get; }

        DateTime encryptiondate { get; }

        long contentlength { get; }

        long productid { get; }

        long productcode { get; }

        string productname { get; }

        string contactname { get; }

        string contactmobile { get; }

        string contactemail { get; }

        long eopens { get; }

        long ewatchtime { get; }

        long evalidity { get; }

        long opens { get; }

        string watchtime { get; }

        long validity { get; }

        long validityindays { get; }

        long tenantid { get; }

        long revision { get; }

        ContentInfo GetContentInfo(string filePath, string fileName);

        s3json GetJsonInfo(string filePath);

        Stream GetStream(string filePath, string fileName);
    }
}
