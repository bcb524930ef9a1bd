namespace CBFS_Storage
{
	/// <summary>
	/// Defines the method of compression.
	/// </summary>
	public enum SolFSCompression : int
	{
		/// <summary>
		/// The values are cast to byte for the native call, so each one must fit in 0 to 255.
		/// </summary>
		crNoCompression = 0,
		crDefault = 1,
		crCustom = 2,
		crZLib = 3,
		crRLE = 4,
		crUnknown = 255
	}

	/// <summary>
	///  Defines the method of encryption.
	/// </summary>
	public enum SolFSEncryption : int
	{
		/// <summary>
		/// These values also go to the native call as a byte. The groups of 2 to 5, 35 to 37 and 67
		/// to 69 share their low five bits (2 to 5 and 3 to 5), so the native side can take key
		/// size and key-derivation mode as separate bits.
		/// </summary>
		ecNoEncryption = 0,
		ecDefault = 1,
		ecXTS_AES256_PBKDF2_HMAC_SHA256 = 2,
		ecCustom256_PBKDF2_HMAC_SHA256 = 3,
		ecCustom512_PBKDF2_HMAC_SHA256 = 4,
		ecCustom1024_PBKDF2_HMAC_SHA256 = 5,
		ecCustom256_CustomKeyDerive = 35,
		ecCustom512_CustomKeyDerive = 36,
		ecCustom1024_CustomKeyDerive = 37,
		ecCustom256_DirectKey = 67,
		ecCustom512_DirectKey = 68,
		ecCustom1024_DirectKey = 69,
		ecUnknown = 255
	}

	/// <summary>
	/// Defines the error codes for the library.
	/// </summary>
	public struct SolFSErrorCode
	{
		/// <documentation>
		/// <summary>File specified is not valid storage</summary>
		/// </documentation>
		public const int errInvalidStorageFile = -1;
		public const int errInvalidPageSize = -2;
		public const int errStorageFileCorrupted = -3;
		public const int errTooManyTransactionsCommiting = -4;
		public const int errFileOrDirectoryAlreadyExists = -5;
		public const int errExistsActiveTransactions = -6;
		public const int errTagAlreadyExistInFile = -7;
		public const int errFileNotFound = -8;
		public const int errPathNotFound = -9;
		public const int errSharingViolation = -10;
		/// <summary>
		/// Read treats this code as a normal end of data rather than an exception.
		/// </summary>
		public const int errSeekBeyondEOF = -11;
		public const int errNoMoreFiles = -12;
		public const int errInvalidFileName = -13;
		public const int errStorageActive = -14;
		public const int errStorageNotActive = -15;
		public const int errInvalidPassword = -16;
		public const int errStorageReadOnly = -17;
		public const int errNoEncryptionHandlers = -18;
		public const int errOutOfMemory = -19;
		public const int errLinkDestinationNotFound = -20;
		public const int errFileIsNotSymLink = -21;
		public const int errBufferTooSmall = -22;
		public const int errBadCompressedData = -23;
		public const int errInvalidParameter = -24;
		public const int errStorageFull = -25;
		public const int errInterruptedByUser = -26;
		public const int errTagNotFound = -27;
		public const int errDirectoryNotEmpty = -28;
		public const int errHandleClosed = -29;
		public const int errInvalidStreamHandle = -30;
		public const int errFileAccessDenied = -31;
		public const int errNoCompressionHandlers = -32;
		public const int errNotImplemented = -33;
		public const int errLicenseKeyNotSet = -34;
		public const int errDriverNotInstalled = -35;
		public const int errLicenseKeyExpired = -36;
		public const int errNewStorageVersion = -37;
		/// <summary>
		/// Marks the lowest sequential code and equals errNewStorageVersion. Any new code below -37
		/// must update it.
		/// </summary>
		public const int errLastSolFSError = -37;
		/// <summary>
		/// Sits outside the sequential range, so it cannot be found by scanning from -1 to
		/// errLastSolFSError.
		/// </summary>
		public const int errInternalError = -200;
	}

	/// <summary>
	/// Contains file attributes.
	/// </summary>
	public struct SolFSFileAttribute
	{
		/// <documentation>
		/// <summary>The file is a normal file.</summary>
		/// </documentation>
		public const uint attrFile = 1u;
		/// <summary>
		/// The attributes are single-bit flags and combine with bitwise OR.
		/// </summary>
		public const uint attrDirectory = 2u;
		public const uint attrDataTree = 4u;
		public const uint attrCompressed = 8u;
		public const uint attrEncrypted = 16u;
		public const uint attrSymLink = 32u;
		public const uint attrReadOnly = 64u;
		public const uint attrArchive = 128u;
		public const uint attrHidden = 256u;
		public const uint attrSystem = 512u;
		public const uint attrTemporary = 1024u;
		public const uint attrDeleteOnClose = 2048u;
		public const uint attrSecret = 4096u;
		public const uint attrExtAttr = 8192u;
		/// <summary>
		/// All bits set, so it matches any attribute combination in a search.
		/// </summary>
		public const uint attrAnyFile = 4294967295u;
	}

	/// <summary>
	/// Contains definitions for file properties.
	/// </summary>
	public struct SolFSFileProperies
	{
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The attributes of the file or directory.</summary>
		/// </documentation>
		public const uint fpAttributes = 1u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. Persistently stored access flags for the file or directory. The mode is stored in OS-independent representation. Modes may be set to inherit from other files or directories or user or group default file creation mask.</summary>
		/// </documentation>
		public const uint fpMode = 2u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. Persistently stored user id of the account of the file or directory owner.</summary>
		/// </documentation>
		public const uint fpOwnerID = 4u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. Persistently stored group id of the account assigned to the file or directory group owner.</summary>
		/// </documentation>
		public const uint fpGroupID = 8u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The date/time of the file or directory creation.</summary>
		/// </documentation>
		public const uint fpCreation = 16u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The date/time of the file or directory last modification.</summary>
		/// </documentation>
		public const uint fpModification = 32u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The date/time of the file or directory last access.</summary>
		/// </documentation>
		public const uint fpLastAccess = 64u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The date/time of the file or directory last property change.</summary>
		/// </documentation>
		public const uint fpLastChange = 128u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. The date/time of the file or directory last backup/archiving.</summary>
		/// </documentation>
		public const uint fpLastArchiving = 256u;
		/// <documentation>
		/// <summary>Used in IsPropertyAvailable, GetProperty, SetProperty and ClearProperty methods. Set of all file or directory properties supported by the library.</summary>
		/// </documentation>
		public const uint fpAll = 511u;
	}

	/// <summary>
	/// Defines flags for method FindByQuery.
	/// </summary>
	public struct SolFSFindByQueryFlag
	{
		/// <documentation>
		/// <summary>Recursively goes into the subfolders of the specified folder.</summary>
		/// </documentation>
		public const int fqfRecurseSubdirectories = 1;
	}

	/// <summary>
	/// Defines flags for methods FindByMask, FindByQuery and FindFirstByQuery.
	/// </summary>
	public struct SolFSFindFileFlag
	{
		/// <documentation>
		/// <summary>SearchRec.Name will be filled</summary>
		/// </documentation>
		public const uint ffNeedName = 1u;
		/// <documentation>
		/// <summary>SearchRec.FullName will be filled</summary>
		/// </documentation>
		public const uint ffNeedFullName = 2u;
		/// <documentation>
		/// <summary>SearchRec.Attributes will be filled</summary>
		/// </documentation>
		public const uint ffNeedAttributes = 4u;
		/// <documentation>
		/// <summary>SearchRec.Size and SearchRec.AllocSize will be filled</summary>
		/// </documentation>
		public const uint ffNeedSizes = 8u;
		/// <documentation>
		/// <summary>SearchRec.MetadataSize will be filled</summary>
		/// </documentation>
		public const uint ffNeedMetadataSize = 16u;
		/// <documentation>
		/// <summary>SearchRec.LastTime will be filled</summary>
		/// </documentation>
		public const uint ffNeedTimes = 32u;
		/// <documentation>
		/// <summary>SearchRec.LinkDestination will be filled</summary>
		/// </documentation>
		public const uint ffNeedLinkDest = 64u;
		/// <documentation>
		/// <summary>SearchRec.Name, SearchRec.FullName and SearchRec.LinkDestination will be 8-bit ANSI strings potentially simplifying work with English and 8-bit single byte encoding strings</summary>
		/// </documentation>
		public const uint ffNeedAnsiStrings = 256u;
		/// <documentation>
		/// <summary>The routines behave like a FAT volume is walked: enumerate only existing files, hide and/or ignore key metadata object or subtrees etc.</summary>
		/// </documentation>
		public const uint ffEmulateFAT = 4096u;
		/// <documentation>
		/// <summary>Automatically recurses into subdirectories.</summary>
		/// </documentation>
		public const uint ffRecurseSubdir = 8192u;
		/// <documentation>
		/// <summary>When FindByMask/FindByQuery enumerates a case-sensitive directory, it usually recognizes files whose name differs in lower/uppercased letters as different strings. This flag forces enumeration and name matching of these files as if their names were the same.</summary>
		/// </documentation>
		public const uint ffCaseInsensitive = 16384u;
	}

	/// <summary>
	/// Indicates the type of operation being performed by SolFSStorage.
	/// </summary>
	public enum SolFSProgressOperation : int
	{
		/// <documentation>
		/// <summary>Storage is being formatted.</summary>
		/// </documentation>
		poFormatting = 0,
		/// <documentation>
		/// <summary>Equivalent to chkAllocationsAndPages.</summary>
		/// </documentation>
		poChecking1 = 1,
		/// <documentation>
		/// <summary>Equivalent to chkTagsAndChains.</summary>
		/// </documentation>
		poChecking2 = 2,
		/// <documentation>
		/// <summary>Equivalent to chkData and chkMetadata.</summary>
		/// </documentation>
		poChecking3 = 3,
		/// <documentation>
		/// <summary>Internal file system data structures are being verified.</summary>
		/// </documentation>
		poChecking4 = 4,
		/// <documentation>
		/// <summary>FAT verification stage.</summary>
		/// </documentation>
		poChecking5 = 5,
		/// <documentation>
		/// <summary>NOT USED.</summary>
		/// </documentation>
		poReserved1 = 6,
		/// <documentation>
		/// <summary>NOT USED.</summary>
		/// </documentation>
		poReserved2 = 7,
		/// <documentation>
		/// <summary>Corrupted page has been deleted as part of disk checking and recovery process with flag cfDeleteCorrupted set.</summary>
		/// </documentation>
		poPageCorrupted = 8,
		/// <documentation>
		/// <summary>Orphaned page has been deleted during the repair with flag cfDeleteCorrupted set.</summary>
		/// </documentation>
		poPageOrphaned = 9,
		/// <documentation>
		/// <summary>Files being re-written applying new compression settings.</summary>
		/// </documentation>
		poCompressing = 10,
		/// <documentation>
		/// <summary>File data is being decompressed, usually as part of the conversion process to a new compression settings.</summary>
		/// </documentation>
		poDecompressing = 11,
		/// <documentation>
		/// <summary>File data is being encrypted with a new encryption settings.</summary>
		/// </documentation>
		poEncrypting = 12,
		/// <documentation>
		/// <summary>File data is being decrypted, usually it is a part of conversion procedure which applies new encryption settings.</summary>
		/// </documentation>
		poDecrypting = 13,
		/// <documentation>
		/// <summary>PageStorage compaction.</summary>
		/// </documentation>
		poCompacting = 14
	}

	/// <summary>
	/// Defines flags for thr method Flags.
	/// </summary>
	public struct SolFSStorageFlags
	{
		/// <documentation>
		/// <summary>The file size is fixed and cannot be altered</summary>
		/// </documentation>
		public const uint sfFixedSize = 1u;
		/// <documentation>
		/// <summary>The file is damaged</summary>
		/// </documentation>
		public const long sfCorrupted = 2L;
		/// <documentation>
		/// <summary>The file is opened as read-only</summary>
		/// </documentation>
		public const uint sfReadOnly = 65536u;
		/// <documentation>
		/// <summary>Case sensitivity mode is set. Files with names "A.txt" and "a.txt" considered as different</summary>
		/// </documentation>
		public const uint sfCaseSensitive = 131072u;
		/// <documentation>
		/// <summary>Transactions are enabled: any changes to the file contents are performed atomically - or completed fully as a whole, or fully canceled</summary>
		/// </documentation>
		public const uint sfUseTransactions = 262144u;
		/// <documentation>
		/// <summary>Last file system object access times are updated</summary>
		/// </documentation>
		public const uint sfUseAccessTime = 524288u;
		/// <documentation>
		/// <summary>System file cache is used to speed-up frequently-accessed file data</summary>
		/// </documentation>
		public const uint sfUseSystemCache = 1048576u;
		/// <documentation>
		/// <summary>Valid password is set, enabling encryption handlers</summary>
		/// </documentation>
		public const uint sfValidPasswordSet = 2097152u;
		/// <documentation>
		/// <summary>The parent does not limit free space for nested files and subdirectories. It is up to user to make sure that file system does not run out of space, otherwise unstable system behavior may result</summary>
		/// </documentation>
		public const uint sfUseParentSize = 4194304u;
	}

	/// <summary>
	/// Defines the tag data types.
	/// </summary>
	public enum SolFSTagDataType : int
	{
		/// <summary>
		/// The numbers are stored with the tag, so existing values must not be renumbered.
		/// </summary>
		tdtRawData = 0,
		tdtBoolean = 1,
		tdtString = 2,
		tdtDateTime = 3,
		tdtNumber = 4,
		tdtAnsiString = 5,
	}

	/// <summary>
	/// Defines the method to create or open file.
	/// </summary>
	public enum StorageOpenMode : int
	{
		///<summary>Always create file (erase file data, if it exists)</summary>
		somCreateNew = 0,
		///<summary>Create file, or if it exists, truncate its contents to zero.</summary>
		somCreateAlways = 1,
		///<summary>Open existing file, fail if not found</summary>
		somOpenExisting = 2,
		///<summary>Open existing or create a new file</summary>
		somOpenAlways  = 3
	}
}
