/*
 * Defines the integer codes for the storage API as named constants: negative error results,
 * bit-flag sets and small enumerations, each group under its own section comment. Flag groups use
 * distinct powers of two, so values combine with bitwise OR and are tested with AND. Enumeration
 * groups are plain counters, so OR-ing two members gives a third member or an unnamed number
 * rather than a set, and their members are compared by equality.
 */
namespace callback.CBFSStorage {
	/// <summary>
	/// Every member is a public const int, so its value is copied into each calling assembly at
	/// compile time, and changing a number here has no effect on callers until they are rebuilt.
	/// </summary>
	public class Constants 
	{
		// Return codes. 
		public const int CBFSSTORAGE_ERR_INVALID_VAULT_FILE = -1;
		/// <summary>
		/// The error codes run downward from -1 but skip -34 and -36, so code that maps them by
		/// range or array index must allow for those gaps.
		/// </summary>
		public const int CBFSSTORAGE_ERR_INVALID_PAGE_SIZE = -2;
		public const int CBFSSTORAGE_ERR_VAULT_CORRUPTED = -3;
		public const int CBFSSTORAGE_ERR_TOO_MANY_TRANSACTIONS = -4;
		public const int CBFSSTORAGE_ERR_FILE_ALREADY_EXISTS = -5;
		public const int CBFSSTORAGE_ERR_TRANSACTIONS_STILL_ACTIVE = -6;
		public const int CBFSSTORAGE_ERR_TAG_ALREADY_EXISTS = -7;
		public const int CBFSSTORAGE_ERR_FILE_NOT_FOUND = -8;
		public const int CBFSSTORAGE_ERR_PATH_NOT_FOUND = -9;
		public const int CBFSSTORAGE_ERR_SHARING_VIOLATION = -10;
		public const int CBFSSTORAGE_ERR_SEEK_BEYOND_EOF = -11;
		public const int CBFSSTORAGE_ERR_NO_MORE_FILES = -12;
		public const int CBFSSTORAGE_ERR_INVALID_FILE_NAME = -13;
		public const int CBFSSTORAGE_ERR_VAULT_ACTIVE = -14;
		public const int CBFSSTORAGE_ERR_VAULT_NOT_ACTIVE = -15;
		public const int CBFSSTORAGE_ERR_INVALID_PASSWORD = -16;
		public const int CBFSSTORAGE_ERR_VAULT_READ_ONLY = -17;
		public const int CBFSSTORAGE_ERR_NO_ENCRYPTION_HANDLERS = -18;
		public const int CBFSSTORAGE_ERR_OUT_OF_MEMORY = -19;
		public const int CBFSSTORAGE_ERR_SYMLINK_DESTINATION_NOT_FOUND = -20;
		public const int CBFSSTORAGE_ERR_FILE_IS_NOT_SYMLINK = -21;
		public const int CBFSSTORAGE_ERR_BUFFER_TOO_SMALL = -22;
		public const int CBFSSTORAGE_ERR_BAD_COMPRESSED_DATA = -23;
		public const int CBFSSTORAGE_ERR_INVALID_PARAMETER = -24;
		public const int CBFSSTORAGE_ERR_VAULT_FULL = -25;
		public const int CBFSSTORAGE_ERR_INTERRUPTED_BY_USER = -26;
		public const int CBFSSTORAGE_ERR_TAG_NOT_FOUND = -27;
		public const int CBFSSTORAGE_ERR_DIRECTORY_NOT_EMPTY = -28;
		public const int CBFSSTORAGE_ERR_HANDLE_CLOSED = -29;
		public const int CBFSSTORAGE_ERR_INVALID_STREAM_HANDLE = -30;
		public const int CBFSSTORAGE_ERR_FILE_ACCESS_DENIED = -31;
		public const int CBFSSTORAGE_ERR_NO_COMPRESSION_HANDLERS = -32;
		public const int CBFSSTORAGE_ERR_NOT_IMPLEMENTED = -33;
		public const int CBFSSTORAGE_ERR_DRIVER_NOT_INSTALLED = -35;
		public const int CBFSSTORAGE_ERR_NEW_VAULT_VERSION = -37;
		public const int CBFSSTORAGE_ERR_FILE_IS_NOT_DIRECTORY = -38;
		public const int CBFSSTORAGE_ERR_INVALID_TAG_DATA_TYPE = -39;
		public const int CBFSSTORAGE_ERR_VAULT_FILE_DOES_NOT_EXIST = -40;
		public const int CBFSSTORAGE_ERR_VAULT_FILE_ALREADY_EXISTS = -41;
		public const int CBFSSTORAGE_ERR_CALLBACK_MODE_FAILURE = -42;
		public const int CBFSSTORAGE_ERR_EXTERNAL_ERROR = -43;
		// File attribute flags. 
		public const int CBFSSTORAGE_FATTR_FILE = 1;
		/// <summary>
		/// The values from FILE to RESERVED_3 are single bits 0 through 15, so DIRECTORY | HIDDEN
		/// is 2 + 256 = 258.
		/// </summary>
		public const int CBFSSTORAGE_FATTR_DIRECTORY = 2;
		public const int CBFSSTORAGE_FATTR_DATA_STREAM = 4;
		public const int CBFSSTORAGE_FATTR_COMPRESSED = 8;
		public const int CBFSSTORAGE_FATTR_ENCRYPTED = 16;
		public const int CBFSSTORAGE_FATTR_SYMLINK = 32;
		public const int CBFSSTORAGE_FATTR_READONLY = 64;
		public const int CBFSSTORAGE_FATTR_ARCHIVE = 128;
		public const int CBFSSTORAGE_FATTR_HIDDEN = 256;
		public const int CBFSSTORAGE_FATTR_SYSTEM = 512;
		public const int CBFSSTORAGE_FATTR_TEMPORARY = 1024;
		public const int CBFSSTORAGE_FATTR_DELETE_ON_CLOSE = 2048;
		public const int CBFSSTORAGE_FATTR_RESERVED_0 = 4096;
		public const int CBFSSTORAGE_FATTR_RESERVED_1 = 8192;
		public const int CBFSSTORAGE_FATTR_RESERVED_2 = 16384;
		public const int CBFSSTORAGE_FATTR_RESERVED_3 = 32768;
		/// <summary>
		/// 61503 is 0xF03F: the six type bits FILE through SYMLINK (1+2+4+8+16+32 = 63) plus the
		/// four reserved bits (4096+8192+16384+32768 = 61440).
		/// </summary>
		public const int CBFSSTORAGE_FATTR_NO_USER_CHANGE = 61503;
		/// <summary>
		/// 2146435072 is 0x7FF00000, which is bits 20 through 30, above every named attribute bit
		/// and below the sign bit.
		/// </summary>
		public const int CBFSSTORAGE_FATTR_USER_DEFINED = 2146435072;
		/// <summary>
		/// 2147483647 is 0x7FFFFFFF, every bit except the sign bit, so it covers each attribute
		/// value above, including the user-defined range.
		/// </summary>
		public const int CBFSSTORAGE_FATTR_ANY_FILE = 2147483647;
		// Check vault flags.
		public const int CBFSSTORAGE_CR_CHECK_ONLY = 1;
		public const int CBFSSTORAGE_CR_CHECK_ALL_PAGES = 2;
		// Create vault flags.
		public const int CBFSSTORAGE_FMF_FAST_FORMAT = 1;
		// List files flags. 
		public const int CBFSSTORAGE_FF_NEED_NAME = 1;
		/// <summary>
		/// The NEED_ values are separate bits from 1 to 64 that can be OR-ed together, so NEED_NAME
		/// | NEED_SIZE | NEED_TIMES is 1 + 8 + 32 = 41.
		/// </summary>
		public const int CBFSSTORAGE_FF_NEED_FULL_NAME = 2;
		public const int CBFSSTORAGE_FF_NEED_ATTRIBUTES = 4;
		public const int CBFSSTORAGE_FF_NEED_SIZE = 8;
		public const int CBFSSTORAGE_FF_NEED_METADATA_SIZE = 16;
		public const int CBFSSTORAGE_FF_NEED_TIMES = 32;
		public const int CBFSSTORAGE_FF_NEED_LINK_DEST = 64;
		/// <summary>
		/// These mode bits start at 4096 and leave bits 7 through 11 unused, so they never collide
		/// with any NEED_ value.
		/// </summary>
		public const int CBFSSTORAGE_FF_EMULATE_FAT = 4096;
		public const int CBFSSTORAGE_FF_RECURSIVE = 8192;
		public const int CBFSSTORAGE_FF_CASE_INSENSITIVE = 16384;
		// OpenMethod enum constants. 
		public const int CBFSSTORAGE_OM_CREATE_NEW = 0;
		/// <summary>
		/// Open methods are an enumeration, not flags: OR-ing CREATE_ALWAYS (1) with OPEN_EXISTING
		/// (2) gives 3, which is OPEN_ALWAYS.
		/// </summary>
		public const int CBFSSTORAGE_OM_CREATE_ALWAYS = 1;
		public const int CBFSSTORAGE_OM_OPEN_EXISTING = 2;
		public const int CBFSSTORAGE_OM_OPEN_ALWAYS = 3;
		// Vault flags. 
		public const int CBFSSTORAGE_ST_FIXED_SIZE = 1;
		/// <summary>
		/// Vault flags are single bits from 1 to 256, so a value of 34 decodes as READ_ONLY (2)
		/// plus ENCRYPTED (32).
		/// </summary>
		public const int CBFSSTORAGE_ST_READ_ONLY = 2;
		public const int CBFSSTORAGE_ST_CORRUPTED = 4;
		public const int CBFSSTORAGE_ST_TRANSACTIONS_USED = 8;
		public const int CBFSSTORAGE_ST_ACCESS_TIME_USED = 16;
		public const int CBFSSTORAGE_ST_ENCRYPTED = 32;
		public const int CBFSSTORAGE_ST_VALID_PASSWORD_SET = 64;
		public const int CBFSSTORAGE_ST_PHYSICAL_VOLUME = 128;
		public const int CBFSSTORAGE_ST_PARTED = 256;
		// Extended tag data type constants. 
		public const int CBFSSTORAGE_TDT_RAWDATA = 0;
		public const int CBFSSTORAGE_TDT_BOOLEAN = 1;
		public const int CBFSSTORAGE_TDT_STRING = 2;
		public const int CBFSSTORAGE_TDT_DATETIME = 3;
		public const int CBFSSTORAGE_TDT_NUMBER = 4;
		public const int CBFSSTORAGE_TDT_ANSISTRING = 5;
		// PathSeparatorChar constants. 
		public const int CBFSSTORAGE_PSC_BACKSLASH = 92;
		/// <summary>
		/// These values are character codes: (char)92 is the backslash and (char)47 is the forward
		/// slash.
		/// </summary>
		public const int CBFSSTORAGE_PSC_SLASH = 47;
		// CompressionMethod enum constants. 
		public const int CBFSSTORAGE_CM_NONE = 0;
		public const int CBFSSTORAGE_CM_DEFAULT = 1;
		public const int CBFSSTORAGE_CM_CUSTOM = 2;
		public const int CBFSSTORAGE_CM_ZLIB = 3;
		public const int CBFSSTORAGE_CM_RLE = 4;
		// EncryptionMethod constants. 
		public const int CBFSSTORAGE_EM_NONE = 0;
		public const int CBFSSTORAGE_EM_DEFAULT = 1;
		public const int CBFSSTORAGE_EM_XTS_AES256_PBKDF2_HMAC_SHA256 = 2;
		public const int CBFSSTORAGE_EM_CUSTOM256_PBKDF2_HMAC_SHA256 = 3;
		public const int CBFSSTORAGE_EM_CUSTOM512_PBKDF2_HMAC_SHA256 = 4;
		public const int CBFSSTORAGE_EM_CUSTOM1024_PBKDF2_HMAC_SHA256 = 5;
		/// <summary>
		/// Each CUSTOM_KEY_DERIVE value is the matching PBKDF2 value plus 32, and each DIRECT_KEY
		/// value below is that value plus 64, so the 256 variant gives 3 + 32 = 35 and 3 + 64 = 67.
		/// </summary>
		public const int CBFSSTORAGE_EM_CUSTOM256_CUSTOM_KEY_DERIVE = 35;
		public const int CBFSSTORAGE_EM_CUSTOM512_CUSTOM_KEY_DERIVE = 36;
		public const int CBFSSTORAGE_EM_CUSTOM1024_CUSTOM_KEY_DERIVE = 37;
		public const int CBFSSTORAGE_EM_CUSTOM256_DIRECT_KEY = 67;
		public const int CBFSSTORAGE_EM_CUSTOM512_DIRECT_KEY = 68;
		public const int CBFSSTORAGE_EM_CUSTOM1024_DIRECT_KEY = 69;
		/// <summary>
		/// 255 is the largest value a byte holds and lies outside every other encryption value
		/// here.
		/// </summary>
		public const int CBFSSTORAGE_EM_UNKNOWN = 255;
		// File open mode. 
		public const int CBFSSTORAGE_FOM_CREATE_NEW = 0;
		public const int CBFSSTORAGE_FOM_CREATE_ALWAYS = 1;
		public const int CBFSSTORAGE_FOM_OPEN_EXISTING = 2;
		public const int CBFSSTORAGE_FOM_OPEN_ALWAYS = 3;
		// State passed to vault processing progress. 
		public const int CBFSSTORAGE_PO_FORMATTING = 0;
		public const int CBFSSTORAGE_PO_CHECKING_1 = 1;
		public const int CBFSSTORAGE_PO_CHECKING_2 = 2;
		public const int CBFSSTORAGE_PO_CHECKING_3 = 3;
		public const int CBFSSTORAGE_PO_CHECKING_4 = 4;
		public const int CBFSSTORAGE_PO_CHECKING_5 = 5;
		/// <summary>
		/// Progress states 6 and 7 are not defined, so the sequence jumps from CHECKING_5 to
		/// PAGE_CORRUPTED.
		/// </summary>
		public const int CBFSSTORAGE_PO_PAGE_CORRUPTED = 8;
		public const int CBFSSTORAGE_PO_PAGE_ORPHANED = 9;
		public const int CBFSSTORAGE_PO_COMPRESSING = 10;
		public const int CBFSSTORAGE_PO_DECOMPRESSING = 11;
		public const int CBFSSTORAGE_PO_ENCRYPTING = 12;
		public const int CBFSSTORAGE_PO_DECRYPTING = 13;
		public const int CBFSSTORAGE_PO_COMPACTING = 14;
		public const int CBFSSTORAGE_PO_RESIZING = 15;
		public const int CBFSSTORAGE_PO_CALCULATING_SIZE = 16;
		public const int CBFSSTORAGE_PO_COPYING_FILES_TO_VAULT = 17;
		public const int CBFSSTORAGE_PO_COPYING_FILES_FROM_VAULT = 18;
		// CopyFilesFromDisk or CopyFilesToDisk OverwriteFlags parameter. 
		public const int CBFSSTORAGE_CFF_OVERWRITE_NONE = 0;
		public const int CBFSSTORAGE_CFF_OVERWRITE_IF_NEWER = 1;
		public const int CBFSSTORAGE_CFF_OVERWRITE_ALL = 2;
		/// <summary>
		/// The subdirectory options are bits 16 and 17, above the overwrite values 0 to 2, so one
		/// of each can share an int: OVERWRITE_ALL | INCLUDE_SUBDIRS_WITH_CONTENTS is 2 + 65536 =
		/// 65538.
		/// </summary>
		public const int CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_WITH_CONTENTS = 65536;
		public const int CBFSSTORAGE_CFF_INCLUDE_SUBDIRS_NO_CONTENTS = 131072;
		// Driver modules. 
		public const int MODULE_DRIVER_PNP_BUS = 0x01; 
		/// <summary>
		/// The module values are separate bits with the helper library at 0x10000, so a mask of all
		/// four modules is 0x10007.
		/// </summary>
		public const int MODULE_DRIVER_BLOCK = 0x02; 
		public const int MODULE_DRIVER_FS = 0x04; 
		public const int MODULE_HELPER_DLL = 0x10000; 
		// StorageGetEncryptionHandlerInformation DesiredAccess flags 
		public const int STG_DACCESS_READ = 1; 
		public const int STG_DACCESS_WRITE = 2; 
		/// <summary>
		/// READWRITE equals READ | WRITE (1 | 2 = 3), so testing either bit against it succeeds.
		/// </summary>
		public const int STG_DACCESS_READWRITE = 3; 
		// ModuleInstall flags. 
		public const int INSTALL_REMOVE_OLD_VERSIONS = 0x0001; 
		public const int INSTALL_KEEP_START_TYPE = 0x0002; 
		public const int INSTALL_OVERWRITE_SAME_VERSION = 0x0004; 
		// ModuleUninstall flags 
		public const int UNINSTALL_VERSION_PREVIOUS = 0x0001; 
		public const int UNINSTALL_VERSION_CURRENT = 0x0002; 
		/// <summary>
		/// VERSION_ALL equals PREVIOUS | CURRENT (1 | 2 = 3).
		/// </summary>
		public const int UNINSTALL_VERSION_ALL = 0x0003; 
		// Module Status constants. 
		public const int MODULE_STATUS_NOT_PRESENT = 0;
		public const int MODULE_STATUS_STOPPED = 1;
		/// <summary>
		/// The status values skip 2 and 3, so RUNNING is 4 rather than the next integer after
		/// STOPPED.
		/// </summary>
		public const int MODULE_STATUS_RUNNING = 4;
		// Addintional STGMP mount constants 
		public const int STGMP_SIMPLE = 0x00010000; 
		public const int STGMP_MOUNT_MANAGER = 0x00020000; 
		public const int STGMP_NETWORK = 0x00040000; 
		/// <summary>
		/// 0x10000000 fits in an int, so the unchecked cast from long keeps 268435456, and the four
		/// mount kinds sit at bits 16, 17, 18 and 28.
		/// </summary>
		public const int STGMP_LOCAL = unchecked((int)0x10000000L); 
		// Network mount options 
		public const int STGMP_NETWORK_ALLOW_MAP_AS_DRIVE = 1; 
		/// <summary>
		/// The network options use bits 0 to 4, below every STGMP_ mount value, so STGMP_NETWORK |
		/// STGMP_NETWORK_READ_ACCESS | STGMP_NETWORK_WRITE_ACCESS is 0x4000C with no overlap.
		/// </summary>
		public const int STGMP_NETWORK_HIDDEN_SHARE = 2; 
		public const int STGMP_NETWORK_READ_ACCESS = 4; 
		public const int STGMP_NETWORK_WRITE_ACCESS = 8; 
		public const int STGMP_NETWORK_CLAIM_SERVER_NAME = 0x10; 
		// Local mount options 
		public const int STGMP_DRIVE_LETTER_NOTIFY_ASYNC = 0x20000000; 
		/// <summary>
		/// These are bits 29 and 30, clear of STGMP_LOCAL at bit 28, so STGMP_LOCAL |
		/// STGMP_AUTOCREATE_DRIVE_LETTER is 0x50000000.
		/// </summary>
		public const int STGMP_AUTOCREATE_DRIVE_LETTER = 0x40000000; 
		// PhysicalType constants. 
		public const int STGT_DISK = 0;
		public const int STGT_CDROM = 1;
		/// <summary>
		/// The physical types are an enumeration that skips 2.
		/// </summary>
		public const int STGT_DISK_PNP = 3;
		// PhysicalCharacteristics constants. 
		public const int STGC_FLOPPY_DISKETTE = 1;
		public const int STGC_READONLY_DEVICE = 2;
		public const int STGC_WRITE_ONCE_MEDIA = 8;
		public const int STGC_REMOVABLE_MEDIA = 16;
		/// <summary>
		/// The characteristics are single bits, with 4 and 32 through 0x1000 unused, so
		/// REMOVABLE_MEDIA | ALLOW_EJECTION is 16 + 32768 = 32784.
		/// </summary>
		public const int STGC_AUTOCREATE_DRIVE_LETTER = 0x2000;
		public const int STGC_SHOW_IN_EJECTION_TRAY = 0x4000;
		public const int STGC_ALLOW_EJECTION = 0x8000;
	}
} //  end of namespace callback.CBFSStorage
