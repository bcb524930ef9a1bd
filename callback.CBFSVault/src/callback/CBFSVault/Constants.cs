/*
 * Public integer constants for the vault API: negative error codes, attribute bits, option flags
 * for checking, formatting, finding and copying, and value sets for journaling, open modes,
 * status, tag data types, compression, encryption and progress operations. Flag groups use
 * distinct bits and combine with bitwise OR. The mode groups are plain sequential values.
 */
using CbVaultBinding;

namespace callback.CBFSVault {
  public class Constants {
    /// <summary>
    /// Error codes run from -1 to -43 but skip -34 and -36.
    /// </summary>
    public const int VAULT_ERR_INVALID_VAULT_FILE = -1;
    public const int VAULT_ERR_INVALID_PAGE_SIZE = -2;
    public const int VAULT_ERR_VAULT_CORRUPTED = -3;
    public const int VAULT_ERR_TOO_MANY_TRANSACTIONS = -4;
    public const int VAULT_ERR_FILE_ALREADY_EXISTS = -5;
    public const int VAULT_ERR_TRANSACTIONS_STILL_ACTIVE = -6;
    public const int VAULT_ERR_TAG_ALREADY_EXISTS = -7;
    public const int VAULT_ERR_FILE_NOT_FOUND = -8;
    public const int VAULT_ERR_PATH_NOT_FOUND = -9;
    public const int VAULT_ERR_SHARING_VIOLATION = -10;
    public const int VAULT_ERR_SEEK_BEYOND_EOF = -11;
    public const int VAULT_ERR_NO_MORE_FILES = -12;
    public const int VAULT_ERR_INVALID_FILE_NAME = -13;
    public const int VAULT_ERR_VAULT_ACTIVE = -14;
    public const int VAULT_ERR_VAULT_NOT_ACTIVE = -15;
    public const int VAULT_ERR_INVALID_PASSWORD = -16;
    public const int VAULT_ERR_VAULT_READ_ONLY = -17;
    public const int VAULT_ERR_NO_ENCRYPTION_HANDLERS = -18;
    public const int VAULT_ERR_OUT_OF_MEMORY = -19;
    public const int VAULT_ERR_SYMLINK_DESTINATION_NOT_FOUND = -20;
    public const int VAULT_ERR_FILE_IS_NOT_SYMLINK = -21;
    public const int VAULT_ERR_BUFFER_TOO_SMALL = -22;
    public const int VAULT_ERR_BAD_COMPRESSED_DATA = -23;
    public const int VAULT_ERR_INVALID_PARAMETER = -24;
    public const int VAULT_ERR_VAULT_FULL = -25;
    public const int VAULT_ERR_INTERRUPTED_BY_USER = -26;
    public const int VAULT_ERR_TAG_NOT_FOUND = -27;
    public const int VAULT_ERR_DIRECTORY_NOT_EMPTY = -28;
    public const int VAULT_ERR_HANDLE_CLOSED = -29;
    public const int VAULT_ERR_INVALID_STREAM_HANDLE = -30;
    public const int VAULT_ERR_FILE_ACCESS_DENIED = -31;
    public const int VAULT_ERR_NO_COMPRESSION_HANDLERS = -32;
    public const int VAULT_ERR_NOT_IMPLEMENTED = -33;
    public const int VAULT_ERR_DRIVER_NOT_INSTALLED = -35;
    public const int VAULT_ERR_NEW_VAULT_VERSION = -37;
    public const int VAULT_ERR_FILE_IS_NOT_DIRECTORY = -38;
    public const int VAULT_ERR_INVALID_TAG_DATA_TYPE = -39;
    public const int VAULT_ERR_VAULT_FILE_DOES_NOT_EXIST = -40;
    public const int VAULT_ERR_VAULT_FILE_ALREADY_EXISTS = -41;
    public const int VAULT_ERR_CALLBACK_MODE_FAILURE = -42;
    public const int VAULT_ERR_EXTERNAL_ERROR = -43;

    /// <summary>
    /// Each attribute is a single bit, so several can be set in one value.
    /// </summary>
    public const int VAULT_FATTR_FILE = 0x00000001;
    public const int VAULT_FATTR_DIRECTORY = 0x00000002;
    public const int VAULT_FATTR_DATA_STREAM = 0x00000004;
    public const int VAULT_FATTR_COMPRESSED = 0x00000008;
    public const int VAULT_FATTR_ENCRYPTED = 0x00000010;
    public const int VAULT_FATTR_SYMLINK = 0x00000020;
    public const int VAULT_FATTR_READONLY = 0x00000040;
    public const int VAULT_FATTR_ARCHIVE = 0x00000080;
    public const int VAULT_FATTR_HIDDEN = 0x00000100;
    public const int VAULT_FATTR_SYSTEM = 0x00000200;
    public const int VAULT_FATTR_TEMPORARY = 0x00000400;
    public const int VAULT_FATTR_DELETE_ON_CLOSE = 0x00000800;
    /// <summary>
    /// The four reserved bits cover 0x1000 to 0x8000.
    /// </summary>
    public const int VAULT_FATTR_RESERVED_0 = 0x00001000;
    public const int VAULT_FATTR_RESERVED_1 = 0x00002000;
    public const int VAULT_FATTR_RESERVED_2 = 0x00004000;
    public const int VAULT_FATTR_RESERVED_3 = 0x00008000;
    /// <summary>
    /// 0xF03F is 0x3F plus 0xF000: FILE, DIRECTORY, DATA_STREAM, COMPRESSED, ENCRYPTED and SYMLINK
    /// together with the four reserved bits.
    /// </summary>
    public const int VAULT_FATTR_NO_USER_CHANGE = 0x0000F03F;
    /// <summary>
    /// 0x7FF00000 spans the eleven bits 20 through 30; bits 16 to 19 belong to no named group.
    /// </summary>
    public const int VAULT_FATTR_USER_DEFINED = 0x7FF00000;
    /// <summary>
    /// Every bit except the sign bit, so it includes all attributes above.
    /// </summary>
    public const int VAULT_FATTR_ANY_FILE = 0x7FFFFFFF;

    public const int VAULT_CR_CHECK_ONLY = 0x00000001;
    public const int VAULT_CR_CHECK_ALL_PAGES = 0x00000002;

    public const int VAULT_FMF_FAST_FORMAT = 0x00000001;

    /// <summary>
    /// Journaling modes are exclusive values, not bits.
    /// </summary>
    public const int VAULT_JM_NONE = 0;
    public const int VAULT_JM_METADATA = 1;
    public const int VAULT_JM_FULL = 2;

    /// <summary>
    /// Low bits request data to return and bits from 0x1000 up change the search; e.g. NEED_NAME |
    /// NEED_SIZE is 0x9.
    /// </summary>
    public const int VAULT_FF_NEED_NAME = 0x00000001;
    public const int VAULT_FF_NEED_FULL_NAME = 0x00000002;
    public const int VAULT_FF_NEED_ATTRIBUTES = 0x00000004;
    public const int VAULT_FF_NEED_SIZE = 0x00000008;
    public const int VAULT_FF_NEED_METADATA_SIZE = 0x00000010;
    public const int VAULT_FF_NEED_TIMES = 0x00000020;
    public const int VAULT_FF_NEED_LINK_DEST = 0x00000040;
    public const int VAULT_FF_EMULATE_FAT = 0x00001000;
    public const int VAULT_FF_RECURSIVE = 0x00002000;
    public const int VAULT_FF_CASE_INSENSITIVE = 0x00004000;

    /// <summary>
    /// Same values as the VAULT_FOM_ open modes below.
    /// </summary>
    public const int VAULT_OM_CREATE_NEW = 0;
    public const int VAULT_OM_CREATE_ALWAYS = 1;
    public const int VAULT_OM_OPEN_EXISTING = 2;
    public const int VAULT_OM_OPEN_ALWAYS = 3;

    /// <summary>
    /// Status bits; 0x80 is not assigned.
    /// </summary>
    public const int VAULT_ST_FIXED_SIZE = 0x00000001;
    public const int VAULT_ST_READ_ONLY = 0x00000002;
    public const int VAULT_ST_CORRUPTED = 0x00000004;
    public const int VAULT_ST_TRANSACTIONS_USED = 0x00000008;
    public const int VAULT_ST_ACCESS_TIME_USED = 0x00000010;
    public const int VAULT_ST_ENCRYPTED = 0x00000020;
    public const int VAULT_ST_VALID_PASSWORD_SET = 0x00000040;
    public const int VAULT_ST_PARTED = 0x00000100;

    public const int VAULT_TDT_RAWDATA = 0;
    public const int VAULT_TDT_BOOLEAN = 1;
    public const int VAULT_TDT_STRING = 2;
    public const int VAULT_TDT_DATETIME = 3;
    public const int VAULT_TDT_NUMBER = 4;
    public const int VAULT_TDT_ANSISTRING = 5;

    /// <summary>
    /// These are character codes: 0x5C is the backslash and 0x2F the forward slash.
    /// </summary>
    public const int VAULT_PSC_BACKSLASH = 0x005C;
    public const int VAULT_PSC_SLASH = 0x002F;

    public const int VAULT_CM_NONE = 0;
    public const int VAULT_CM_DEFAULT = 1;
    public const int VAULT_CM_CUSTOM = 2;
    public const int VAULT_CM_ZLIB = 3;
    public const int VAULT_CM_RLE = 4;

    /// <summary>
    /// The custom modes come in three runs: 3 to 5, then those plus 32 (35 to 37), then plus 64 (67
    /// to 69); e.g. CUSTOM512 with custom key derivation is 4 + 32 = 36.
    /// </summary>
    public const int VAULT_EM_NONE = 0;
    public const int VAULT_EM_DEFAULT = 1;
    public const int VAULT_EM_XTS_AES256_PBKDF2_HMAC_SHA256 = 2;
    public const int VAULT_EM_CUSTOM256_PBKDF2_HMAC_SHA256 = 3;
    public const int VAULT_EM_CUSTOM512_PBKDF2_HMAC_SHA256 = 4;
    public const int VAULT_EM_CUSTOM1024_PBKDF2_HMAC_SHA256 = 5;
    public const int VAULT_EM_CUSTOM256_CUSTOM_KEY_DERIVE = 35;
    public const int VAULT_EM_CUSTOM512_CUSTOM_KEY_DERIVE = 36;
    public const int VAULT_EM_CUSTOM1024_CUSTOM_KEY_DERIVE = 37;
    public const int VAULT_EM_CUSTOM256_DIRECT_KEY = 67;
    public const int VAULT_EM_CUSTOM512_DIRECT_KEY = 68;
    public const int VAULT_EM_CUSTOM1024_DIRECT_KEY = 69;
    public const int VAULT_EM_UNKNOWN = 255;

    public const int VAULT_FOM_CREATE_NEW = 0;
    public const int VAULT_FOM_CREATE_ALWAYS = 1;
    public const int VAULT_FOM_OPEN_EXISTING = 2;
    public const int VAULT_FOM_OPEN_ALWAYS = 3;

    /// <summary>
    /// Values 6 and 7 are not defined.
    /// </summary>
    public const int VAULT_PO_FORMATTING = 0;
    public const int VAULT_PO_CHECKING_1 = 1;
    public const int VAULT_PO_CHECKING_2 = 2;
    public const int VAULT_PO_CHECKING_3 = 3;
    public const int VAULT_PO_CHECKING_4 = 4;
    public const int VAULT_PO_CHECKING_5 = 5;
    public const int VAULT_PO_PAGE_CORRUPTED = 8;
    public const int VAULT_PO_PAGE_ORPHANED = 9;
    public const int VAULT_PO_COMPRESSING = 10;
    public const int VAULT_PO_DECOMPRESSING = 11;
    public const int VAULT_PO_ENCRYPTING = 12;
    public const int VAULT_PO_DECRYPTING = 13;
    public const int VAULT_PO_COMPACTING = 14;
    public const int VAULT_PO_RESIZING = 15;
    public const int VAULT_PO_CALCULATING_SIZE = 16;
    public const int VAULT_PO_COPYING_FILES_TO_VAULT = 17;
    public const int VAULT_PO_COPYING_FILES_FROM_VAULT = 18;

    /// <summary>
    /// The low values 0, 1 and 2 choose an overwrite policy, and the higher bits add options; e.g.
    /// OVERWRITE_IF_NEWER | INCLUDE_SUBDIRS_WITH_CONTENTS is 0x00010001.
    /// </summary>
    public const int VAULT_CFF_OVERWRITE_NONE = 0x00000000;
    public const int VAULT_CFF_OVERWRITE_IF_NEWER = 0x00000001;
    public const int VAULT_CFF_OVERWRITE_ALL = 0x00000002;
    public const int VAULT_CFF_INCLUDE_SUBDIRS_WITH_CONTENTS = 0x00010000;
    public const int VAULT_CFF_INCLUDE_SUBDIRS_NO_CONTENTS = 0x00020000;
    public const int VAULT_CFF_FIRE_COPY_EVENTS = 0x40000000;
  }
}
