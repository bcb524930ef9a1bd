/*
 * Declares the managed view of a native storage library's flat C interface: one static class holds
 * the library name, the record layouts the library reads or fills, the delegate types it can call
 * back into, and one extern method per export. Managed code obtains an opaque storage handle from
 * a Create or Open style import and passes that IntPtr as the Storage argument of most others.
 * File-level calls take instead the IntPtr returned by CreateFile, OpenFile or OpenRootData, and
 * searches share one TStorageSearch object across FindFirst or FindByQueryFirst, FindNext and
 * FindClose. Every import and delegate uses StdCall, and most strings travel as UTF-16.
 */
namespace CBFS_Storage
{
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;


// The import class definition.

public class SolFSImport
{
    #region Import class members

/// <summary>
/// The runtime resolves this name through its normal native library search the first time any
/// import below runs. A missing file makes that call throw DllNotFoundException, and an absent
/// export throws EntryPointNotFoundException; neither fails earlier, when the class is loaded.
/// </summary>
private const string SolFS_DLL = "CBFSStorage.dll";

/// <summary>
/// Sequential with default packing, so each field sits on its natural alignment. On 64-bit the
/// three pointers take bytes 0 to 23 and DataSize 24 to 27; four padding bytes put Data at 32,
/// Value at 40 and DataType at 48, for 56 bytes in all. On 32-bit the same fields total 28 bytes.
/// The pointers are raw addresses: the marshaler neither copies nor frees what they point to.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal class TStorageSearchTag
{
public IntPtr		SearchHandle = System.IntPtr.Zero;
public IntPtr		Name = System.IntPtr.Zero;
public IntPtr		NameAnsi = System.IntPtr.Zero;
public UInt32		DataSize;
public IntPtr		Data;
public IntPtr		Value;
public byte		DataType;
}


/// <summary>
/// Passed as a class, so an import receives a pointer to a marshaled copy, and the [In] or [Out]
/// attributes on each parameter decide which way the fields are copied. The string-like fields are
/// IntPtr, so their text stays in native memory and has to be converted with a Marshal.PtrToString
/// method; the marshaler does not free it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal class TStorageSearch
{
/// <summary>
/// Keeps the enumeration state between FindFirst or FindByQueryFirst, FindNext and FindClose. The
/// same instance, with this value left as returned, is what each later call receives, which is why
/// FindNext copies the object both in and out.
/// </summary>
public IntPtr		SearchHandle = System.IntPtr.Zero;
public IntPtr		FullName = System.IntPtr.Zero;
public IntPtr		FullNameAnsi = System.IntPtr.Zero;
public IntPtr		FileName = System.IntPtr.Zero;
public IntPtr		FileNameAnsi = System.IntPtr.Zero;
/// <summary>
/// Default packing aligns the Int64 fields to 8 bytes. On 64-bit the five pointers end at 40 and
/// these five UInt32 fields end at 60, so four padding bytes put Creation at 64 and the record
/// totals 160 bytes. On 32-bit the UInt32 fields end at 40, no padding is needed, and the total is
/// 128 bytes.
/// </summary>
public UInt32		FileID;
public UInt32		Attributes;
public UInt32		FileMode;
public UInt32		OwnerID;
public UInt32		GroupID;
/// <summary>
/// Five timestamps passed through as raw 64-bit integers; nothing here converts them to DateTime.
/// </summary>
public Int64		Creation;
public Int64		Modification;
public Int64		LastAccess;
public Int64		LastChange;
public Int64		LastArchiving;
public IntPtr		LinkDestination = System.IntPtr.Zero;
public IntPtr		LinkDestinationAnsi = System.IntPtr.Zero;
/// <summary>
/// Unsigned 64-bit, so sizes above 4 GiB fit. They start at offset 120 on 64-bit and 88 on 32-bit,
/// both already 8-aligned, so no padding precedes them.
/// </summary>
public UInt64		FileSize;
public UInt64		AllocationSize;
public UInt64		CompressedSize;
public UInt64		MetadataSize;
/// <summary>
/// The four UInt16 fields fill bytes 152 to 159 on 64-bit and 120 to 127 on 32-bit; both totals are
/// multiples of 8, so no tail padding is added.
/// </summary>
public UInt16		Encryption;
public UInt16		Compression;
public UInt16		CompressLevel;
public UInt16		PagesPerCluster;
}


/// <summary>
/// Explicit layout puts both fields at offset 0, so they overlap like a C union: the record is 4
/// bytes on 32-bit and 8 on 64-bit. On little-endian hardware writing ProcessID replaces the low
/// four bytes of ProcessFileName and the reverse, so only the field written last holds a meaningful
/// value. Example: on a fresh instance, setting ProcessID to 1234 makes ProcessFileName read as
/// 1234.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal class TStorageProcess
{
[FieldOffset(0)]
public UInt32		ProcessID;
/// <summary>
/// Starts at IntPtr.Zero; because ProcessID covers only the low bytes, the upper four bytes on
/// 64-bit keep whatever this field last held.
/// </summary>
[FieldOffset(0)]
public IntPtr		ProcessFileName = System.IntPtr.Zero;
}


/// <summary>
/// Pack=4 caps alignment at 4 bytes. RestrictionType and DesiredAccess fill bytes 0 to 7, the
/// one-byte ChildProcesses sits at 8, three padding bytes put ProcessType at 12, and the union
/// starts at 16. That gives 24 bytes on 64-bit and 20 on 32-bit, with the union's pointer at 16
/// rather than pushed to an 8-byte boundary.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4)]
internal class TStorageProcessRestriction
{
public UInt32		RestrictionType;
public UInt32		DesiredAccess;
/// <summary>
/// I1 makes the flag a single byte; without it Boolean would marshal as a 4-byte Win32 BOOL.
/// </summary>
[MarshalAs(UnmanagedType.I1)]
public Boolean	 ChildProcesses;
public UInt32		ProcessType;
/// <summary>
/// A formatted class used as a field is marshaled inline as an embedded struct, not as a pointer.
/// Creating the instance up front means there is always an object to copy.
/// </summary>
public TStorageProcess		Process = new TStorageProcess();
}


/// <summary>
/// Progress callback shape taken by the check-and-repair, compaction, formatting, encryption-change
/// and size-setting imports. Stop is a one-byte in/out flag, and whatever the handler assigns to it
/// is copied back to the native caller after the handler returns. A delegate passed as an argument
/// is kept alive by the marshaler only until that import returns.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate void SolFSProgressFunc([In] IntPtr UserData, UInt32 Operation, UInt32 Progress, UInt32 Total, [MarshalAs(UnmanagedType.I1)] Boolean CanStop, [MarshalAs(UnmanagedType.I1)] [In, Out] ref Boolean Stop);

/// <summary>
/// Returns an int to the native caller and gives its answer through a one-byte in/out flag.
/// Storage6SetAutoCompact registers it together with a percent value and UserData.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSCompactAllowedFunc([In] IntPtr UserData, [MarshalAs(UnmanagedType.I1)] [In, Out] ref Boolean IsCompactAllowed);

/// <summary>
/// First of the nine file-operation delegates that every CB import takes, each with UserData first
/// to match the import's UserData argument. FileName arrives as UTF-16 and is copied into a new
/// managed string. The handler returns its own pointer-sized token through File; UIntPtr lets any
/// 64-bit value fit on a 64-bit process.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
internal delegate int SolFSFileCreateFunc([In] IntPtr UserData, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [Out] out UIntPtr File, [MarshalAs(UnmanagedType.I1)] Boolean Overwrite);

[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
internal delegate int SolFSFileDeleteFunc([In] IntPtr UserData, [MarshalAs(UnmanagedType.LPWStr)] String FileName);

/// <summary>
/// Receives the file token as a plain input; as in every file callback, the int return value goes
/// straight back to the native caller.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileFlushFunc([In] IntPtr UserData, [In] UIntPtr File);

/// <summary>
/// Size is an out parameter, so the C# compiler makes the handler assign it on every path, failure
/// paths included.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileGetSizeFunc([In] IntPtr UserData, [In] UIntPtr File, [Out] out UInt64 Size);

/// <summary>
/// ReadOnly is copied in and back out as one byte, so the handler can see the requested mode and
/// change it. File is the same token type the read, write, flush, size and close callbacks take.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
internal delegate int SolFSFileOpenFunc([In] IntPtr UserData, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [Out] out UIntPtr File, [MarshalAs(UnmanagedType.I1)] [In, Out] ref Boolean ReadOnly);

/// <summary>
/// SizeParamIndex counts from zero over all parameters, so 4 names Count, not Buffer. For Count =
/// 4096 the marshaler creates a 4096-byte managed array, and because Buffer is [Out] its contents
/// are copied back into the native buffer after the handler returns; nothing is copied in. Offset
/// is signed Int64.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileReadFunc([In] IntPtr UserData, [In] UIntPtr File, Int64 Offset, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] Buffer, UInt32 Count);

/// <summary>
/// NewSize is unsigned while the read and write offsets are signed Int64, so sizes above
/// Int64.MaxValue cannot be reached by an offset.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileSetSizeFunc([In] IntPtr UserData, [In] UIntPtr File, UInt64 NewSize);

/// <summary>
/// Same indexing as the read callback, but [In]: Count bytes are copied from native memory into a
/// fresh array before the handler runs and nothing is copied back, so changes to Buffer are not
/// seen by the caller.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileWriteFunc([In] IntPtr UserData, [In] UIntPtr File, Int64 Offset, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] Buffer, UInt32 Count);

/// <summary>
/// File is passed by reference, so a value the handler stores there is written back to the native
/// caller.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSFileCloseFunc([In] IntPtr UserData, [In, Out] ref UIntPtr File);

/// <summary>
/// InData is sized from InDataSize (index 2) and OutData from the incoming OutDataSize (index 4).
/// OutDataSize is in/out, so the value the handler assigns is copied back, while CompressionLevel
/// is a plain input.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSDataCompressFunc([In] IntPtr UserData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] InData, UInt32 InDataSize, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] OutData, [In, Out] ref UInt32 OutDataSize, UInt32 CompressionLevel);

/// <summary>
/// Same shape as the compress callback without the level argument.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSDataDecompressFunc([In] IntPtr UserData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] InData, UInt32 InDataSize, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] OutData, [In, Out] ref UInt32 OutDataSize);

/// <summary>
/// Serves both encryption and decryption. Each array pairs with the UInt32 after it: Key with index
/// 2, Salt1 with 4, Salt2 with 6 and Data with 8. Data is [In, Out], so the handler transforms the
/// managed copy and it is copied back in place; the array length is fixed at DataSize, leaving no
/// room for longer output.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSDataCryptFunc([In] IntPtr UserData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] Key, UInt32 KeySize, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] Salt1, UInt32 Salt1Size, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] Salt2, UInt32 Salt2Size, [In, Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 8)] byte[] Data, UInt32 DataSize);

/// <summary>
/// Password pairs with index 2, Salt with 4 and Hash with 6. Hash is [Out] only, so the handler
/// gets an array of HashSize bytes whose starting contents are not copied from native memory and
/// must fill it itself.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSHashCalculateFunc([In] IntPtr UserData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] Password, UInt32 PasswordSize, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] Salt, UInt32 SaltSize, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] Hash, UInt32 HashSize);

/// <summary>
/// Same shape as the hash callback, with Key receiving the derived bytes; the two are always passed
/// side by side, hash first.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal delegate int SolFSKeyDeriveFunc([In] IntPtr UserData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] Password, UInt32 PasswordSize, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] Salt, UInt32 SaltSize, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] byte[] Key, UInt32 KeySize);

/// <summary>
/// Gets both a path and a file token; FreeSpace is out, so the handler must assign it.
/// Storage6SetUseParentSize registers it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
internal delegate int SolFSParentGetSizeFunc([In] IntPtr UserData, [MarshalAs(UnmanagedType.LPWStr)] String FilePath, [In] UIntPtr File, [Out] out UInt64 FreeSpace);

/// <summary>
/// Works on a storage by file name, so it takes no storage handle. Its three UserData values
/// precede the progress, encryption and compression delegate groups in turn. Key travels as a
/// UTF-16 string with its size passed separately, as in every import with a KeySize parameter.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CheckAndRepair", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CheckAndRepair([MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt32 PageSize, UInt32 Flags, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc, IntPtr CryptUserData, SolFSHashCalculateFunc HashCalculate, SolFSKeyDeriveFunc DeriveKeyFunc, SolFSDataCryptFunc EncryptDataFunc, SolFSDataCryptFunc DecryptDataFunc, IntPtr CompressUserData, SolFSDataCompressFunc CompressDataFunc, SolFSDataDecompressFunc DecompressDataFunc);

/// <summary>
/// Same arguments as Storage6CheckAndRepair, then a fourth UserData and the nine file delegates in
/// create, open, close, flush, get size, set size, read, write, delete order, the order every CB
/// import uses.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CheckAndRepairCB", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CheckAndRepairCB([MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt32 PageSize, UInt32 Flags, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc, IntPtr CryptUserData, SolFSHashCalculateFunc HashCalculate, SolFSKeyDeriveFunc DeriveKeyFunc, SolFSDataCryptFunc EncryptDataFunc, SolFSDataCryptFunc DecryptDataFunc, IntPtr CompressUserData, SolFSDataCompressFunc CompressDataFunc, SolFSDataDecompressFunc DecompressDataFunc, IntPtr UserData, SolFSFileCreateFunc CreateFileFunc, SolFSFileOpenFunc OpenFileFunc, SolFSFileCloseFunc CloseFileFunc, SolFSFileFlushFunc FlushFileFunc, SolFSFileGetSizeFunc GetFileSizeFunc, SolFSFileSetSizeFunc SetFileSizeFunc, SolFSFileReadFunc ReadFileFunc, SolFSFileWriteFunc WriteFileFunc, SolFSFileDeleteFunc DeleteFileFunc);

/// <summary>
/// Valid is a one-byte out flag, and the check targets one named file inside the storage given by
/// the handle.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CheckFileKey", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CheckFileKey(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, [MarshalAs(UnmanagedType.I1)] out Boolean Valid);

/// <summary>
/// ActualEncryption is UInt32 here, while Storage6GetInfo and Storage6IsValidStorage return
/// Encryption as a byte.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CheckKey", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CheckKey(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, [MarshalAs(UnmanagedType.I1)] out Boolean Valid, out UInt32 ActualEncryption);

[DllImport(SolFS_DLL, EntryPoint = "Storage6Close", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Close(IntPtr Storage);

/// <summary>
/// Takes a file handle, not the storage handle. Handles from CreateFile, OpenFile and OpenRootData
/// are the ones that go to CloseFile, FlushFile, ReadFile, WriteFile, SeekFile, TellFile,
/// GetFileSize and SetFileSize.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CloseFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CloseFile(IntPtr File);

/// <summary>
/// Compacted is a one-byte out flag, and the progress delegate is kept alive only for the length of
/// this call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6Compact", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Compact(IntPtr Storage, [MarshalAs(UnmanagedType.I1)] out Boolean Compacted, UInt32 Flags, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc);

/// <summary>
/// Returns the storage handle through the out IntPtr. PathSeparator is a C# char, which under
/// CharSet.Unicode travels as one 2-byte UTF-16 unit, and every flag is a one-byte I1 value rather
/// than a 4-byte BOOL.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6Create", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Create(out IntPtr StorageHandle, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean Overwrite, UInt32 PageSize, UInt32 PartSize, UInt32 ObjectTreeNameLen, [MarshalAs(UnmanagedType.LPWStr)] String Logo, char PathSeparator, [MarshalAs(UnmanagedType.I1)] Boolean CaseSensitive, [MarshalAs(UnmanagedType.I1)] Boolean UseTransactions, [MarshalAs(UnmanagedType.I1)] Boolean UseAccessTime, [MarshalAs(UnmanagedType.I1)] Boolean UseSystemCache);

/// <summary>
/// Differs from Storage6Create by dropping UseSystemCache and adding UserData plus the nine file
/// delegates. If native code keeps calling those delegates after this returns, managed code has to
/// hold each instance until the storage is closed; otherwise the garbage collector can reclaim it
/// and a later callback fails.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CreateCB", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CreateCB(out IntPtr StorageHandle, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean Overwrite, UInt32 PageSize, UInt32 PartSize, UInt32 ObjectTreeNameLen, [MarshalAs(UnmanagedType.LPWStr)] String Logo, char PathSeparator, [MarshalAs(UnmanagedType.I1)] Boolean CaseSensitive, [MarshalAs(UnmanagedType.I1)] Boolean UseTransactions, [MarshalAs(UnmanagedType.I1)] Boolean UseAccessTime, IntPtr UserData, SolFSFileCreateFunc CreateFileFunc, SolFSFileOpenFunc OpenFileFunc, SolFSFileCloseFunc CloseFileFunc, SolFSFileFlushFunc FlushFileFunc, SolFSFileGetSizeFunc GetFileSizeFunc, SolFSFileSetSizeFunc SetFileSizeFunc, SolFSFileReadFunc ReadFileFunc, SolFSFileWriteFunc WriteFileFunc, SolFSFileDeleteFunc DeleteFileFunc);

/// <summary>
/// Takes the same parameter list as Storage6ForceCreateDirectories: mode, owner and group as UInt32
/// after the path.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CreateDirectory", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CreateDirectory(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Directory, UInt32 Mode, UInt32 OwnerID, UInt32 GroupID);

/// <summary>
/// Two access flags, two share flags and two open flags come first, then attributes, mode, owner
/// and group. Per-file encryption, key and size, compression, level and ChunkSize follow, the
/// byte-sized ones as single bytes. The new file handle is returned last.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6CreateFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6CreateFile(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean ReadEnabled, [MarshalAs(UnmanagedType.I1)] Boolean WriteEnabled, [MarshalAs(UnmanagedType.I1)] Boolean ShareDenyRead, [MarshalAs(UnmanagedType.I1)] Boolean ShareDenyWrite, [MarshalAs(UnmanagedType.I1)] Boolean OpenExisting, [MarshalAs(UnmanagedType.I1)] Boolean TruncateExisting, UInt32 Attributes, UInt32 Mode, UInt32 OwnerID, UInt32 GroupID, byte Encryption, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, byte Compression, byte CompressionLevel, byte ChunkSize, out IntPtr FileHandle);

[DllImport(SolFS_DLL, EntryPoint = "Storage6DeleteDirectory", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6DeleteDirectory(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Directory);

[DllImport(SolFS_DLL, EntryPoint = "Storage6DeleteFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6DeleteFile(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName);

/// <summary>
/// Selects the tag by numeric UInt16 ID; Storage6DeleteFileTagByName does the same by name.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6DeleteFileTag", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6DeleteFileTag(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt16 TagID);

[DllImport(SolFS_DLL, EntryPoint = "Storage6DeleteFileTagByName", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6DeleteFileTagByName(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName);

/// <summary>
/// Takes nothing and, unlike most imports, no handle.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6Done", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Done();

/// <summary>
/// FollowLastLink and Exists are both one-byte flags; the same FollowLastLink flag appears on
/// Storage6GetFileInfo and Storage6SetFileProperties.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FileExists", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FileExists(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean FollowLastLink, [MarshalAs(UnmanagedType.I1)] out Boolean Exists);

/// <summary>
/// [Out] on a class means the caller passes an allocated instance. The marshaler sends a pointer to
/// a native copy and, after the call, copies every field back into the managed object, SearchHandle
/// included.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FindByQueryFirst", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FindByQueryFirst(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Directory, [MarshalAs(UnmanagedType.LPWStr)] String Query, UInt32 Flags, [Out] TStorageSearch Search);

/// <summary>
/// [In] copies the fields to native memory but nothing back, so the managed object keeps the values
/// from the last FindNext.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FindClose", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FindClose(IntPtr Storage, [In] TStorageSearch Search);

/// <summary>
/// Same result object as Storage6FindByQueryFirst, but the selection is a Mask plus an Attributes
/// filter instead of a directory and a query.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FindFirst", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FindFirst(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Mask, UInt32 Attributes, UInt32 Flags, [Out] TStorageSearch Search);

/// <summary>
/// [In, Out] sends the current SearchHandle to native code and copies the refreshed fields back
/// into the same instance.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FindNext", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FindNext(IntPtr Storage, [In, Out] TStorageSearch Search);

[DllImport(SolFS_DLL, EntryPoint = "Storage6FlushBuffers", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FlushBuffers(IntPtr Storage);

[DllImport(SolFS_DLL, EntryPoint = "Storage6FlushFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FlushFile(IntPtr File);

[DllImport(SolFS_DLL, EntryPoint = "Storage6ForceCreateDirectories", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6ForceCreateDirectories(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Path, UInt32 Mode, UInt32 OwnerID, UInt32 GroupID);

/// <summary>
/// Works by file name with a UInt64 FileSize and reports through the progress delegate, which is
/// kept alive only for this call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6FormatFixedSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6FormatFixedSize([MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt32 Flags, UInt64 FileSize, UInt32 PageSize, UInt32 PartSize, UInt32 ObjectTreeNameLen, [MarshalAs(UnmanagedType.LPWStr)] String Logo, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetAutoCompact", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetAutoCompact(IntPtr Storage, out UInt32 Percent);

/// <summary>
/// Same signature as Storage6GetSizes: a one-byte FixedSize flag and three UInt64 sizes.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetCurrentSizes", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetCurrentSizes(IntPtr Storage, [MarshalAs(UnmanagedType.I1)] out Boolean FixedSize, out UInt64 TotalSize, out UInt64 FreeSpace, out UInt64 MaxSize);

/// <summary>
/// Reuses the search record, filled as with FindFirst, for a single named file; Flags is passed
/// through unchanged.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileInfo(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean FollowLastLink, UInt32 Flags, [Out] TStorageSearch Info);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileSize(IntPtr File, out UInt64 FileSize);

/// <summary>
/// TagData is a blittable byte array, so the marshaler pins it and passes its address rather than
/// copying. TagDataSize travels by reference, so native code can both read the caller's value and
/// write a new one. Storage6GetFileTagSize reports a tag's size and existence for a given ID.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTag", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTag(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt16 TagID, [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] TagData, [In, Out] ref UInt32 TagDataSize);

/// <summary>
/// The value buffer is LPStr: the marshaler allocates a native ANSI buffer from the StringBuilder's
/// capacity and converts the result back to UTF-16 with the system ANSI code page after the call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagAsAnsiString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagAsAnsiString(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder ValueBuffer, [In, Out] ref UInt32 ValueBufferSize);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagAsBool", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagAsBool(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.I1)] out Boolean Value);

/// <summary>
/// The date-time value crosses as a plain Int64, exactly as the number variant does; only the
/// export differs.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagAsDateTime", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagAsDateTime(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, out Int64 Value);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagAsNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagAsNumber(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, out Int64 Value);

/// <summary>
/// Wide counterpart of the ANSI getter: the StringBuilder is marshaled as a UTF-16 buffer, and
/// ValueBufferSize is in/out.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagAsString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagAsString(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder ValueBuffer, [In, Out] ref UInt32 ValueBufferSize);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagDataType", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagDataType(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.I1)] out Boolean TagExists, out byte TagDataType);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetFileTagSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetFileTagSize(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt16 TagID, [MarshalAs(UnmanagedType.I1)] out Boolean TagExists, out UInt32 TagDataSize);

/// <summary>
/// LogoBufferSize is passed by value, apart from the StringBuilder, so the builder's capacity has
/// to be at least that large for the native side to write into. PathSeparator comes back as one
/// 2-byte char, and LastWrite is a raw Int64.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetInfo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetInfo(IntPtr Storage, out UInt32 PageSize, out UInt32 PartSize, out UInt32 StorageID, out UInt32 Flags, out UInt32 ObjectTreeNameLen, out byte Encryption, out char PathSeparator, out Int64 LastWrite, [Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder LogoBuffer, UInt32 LogoBufferSize);

/// <summary>
/// BufferSize is by reference, so native code can report a new size through it after filling
/// Buffer.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetLinkDestination", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetLinkDestination(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String LinkName, [Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder Buffer, [In, Out] ref UInt32 BufferSize);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetMaxTransactionSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetMaxTransactionSize(IntPtr Storage, out UInt32 Pages);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetPageCacheSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetPageCacheSize(IntPtr Storage, out UInt32 PageCount);

[DllImport(SolFS_DLL, EntryPoint = "Storage6GetSizes", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetSizes(IntPtr Storage, [MarshalAs(UnmanagedType.I1)] out Boolean FixedSize, out UInt64 TotalSize, out UInt64 FreeSpace, out UInt64 MaxSize);

/// <summary>
/// Without ExactSpelling or CharSet the defaults, false and Ansi, apply, so the runtime may also
/// look for an A-suffixed export name. Neither this nor Storage6Init passes strings, so only that
/// name lookup is affected.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6GetVersion", CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6GetVersion(out UInt32 Version);

[DllImport(SolFS_DLL, EntryPoint = "Storage6Init", CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Init();

/// <summary>
/// ProgramName is converted to the system ANSI code page; characters it cannot represent are
/// replaced, so non-ASCII names may arrive changed.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6Initialize", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Initialize([MarshalAs(UnmanagedType.LPStr)] String ProgramName);

[DllImport(SolFS_DLL, EntryPoint = "Storage6IsDirectoryEmpty", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6IsDirectoryEmpty(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Directory, [MarshalAs(UnmanagedType.I1)] out Boolean Empty);

/// <summary>
/// Reads header values from a storage by file name, with no handle needed; LogoBuffer follows the
/// same capacity rule as in Storage6GetInfo.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6IsValidStorage", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6IsValidStorage([MarshalAs(UnmanagedType.LPWStr)] String FileName, out UInt32 PageSize, out UInt32 PartSize, out UInt32 StorageID, out UInt32 Flags, out UInt32 ObjectTreeNameLen, out byte Encryption, [Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder LogoBuffer, UInt32 LogoBufferSize);

/// <summary>
/// Same outputs as Storage6IsValidStorage, then UserData and the nine file delegates in the shared
/// CB order.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6IsValidStorageCB", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6IsValidStorageCB([MarshalAs(UnmanagedType.LPWStr)] String FileName, out UInt32 PageSize, out UInt32 PartSize, out UInt32 StorageID, out UInt32 Flags, out UInt32 ObjectTreeNameLen, out byte Encryption, [Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder LogoBuffer, UInt32 LogoBufferSize, IntPtr UserData, SolFSFileCreateFunc CreateFileFunc, SolFSFileOpenFunc OpenFileFunc, SolFSFileCloseFunc CloseFileFunc, SolFSFileFlushFunc FlushFileFunc, SolFSFileGetSizeFunc GetFileSizeFunc, SolFSFileSetSizeFunc SetFileSizeFunc, SolFSFileReadFunc ReadFileFunc, SolFSFileWriteFunc WriteFileFunc, SolFSFileDeleteFunc DeleteFileFunc);

[DllImport(SolFS_DLL, EntryPoint = "Storage6Link", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Link(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String LinkName, [MarshalAs(UnmanagedType.LPWStr)] String DestinationName, UInt32 Mode, UInt32 OwnerID, UInt32 GroupID);

/// <summary>
/// DeleteOld is a one-byte flag passed straight through.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6MoveFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6MoveFile(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String OldFileName, [MarshalAs(UnmanagedType.LPWStr)] String NewFileName, [MarshalAs(UnmanagedType.I1)] Boolean DeleteOld);

/// <summary>
/// Same flags as Storage6Create after the file name, with ReadOnly in place of the create-only
/// sizes and logo; the handle comes back through the first out parameter.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6Open", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Open(out IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean ReadOnly, char PathSeparator, [MarshalAs(UnmanagedType.I1)] Boolean CaseSensitive, [MarshalAs(UnmanagedType.I1)] Boolean UseTransactions, [MarshalAs(UnmanagedType.I1)] Boolean UseAccessTime, [MarshalAs(UnmanagedType.I1)] Boolean UseSystemCache);

/// <summary>
/// Drops UseSystemCache and adds UserData plus the nine file delegates; the rule on keeping those
/// delegates referenced is the same as for Storage6CreateCB.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6OpenCB", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6OpenCB(out IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean ReadOnly, char PathSeparator, [MarshalAs(UnmanagedType.I1)] Boolean CaseSensitive, [MarshalAs(UnmanagedType.I1)] Boolean UseTransactions, [MarshalAs(UnmanagedType.I1)] Boolean UseAccessTime, IntPtr UserData, SolFSFileCreateFunc CreateFileFunc, SolFSFileOpenFunc OpenFileFunc, SolFSFileCloseFunc CloseFileFunc, SolFSFileFlushFunc FlushFileFunc, SolFSFileGetSizeFunc GetFileSizeFunc, SolFSFileSetSizeFunc SetFileSizeFunc, SolFSFileReadFunc ReadFileFunc, SolFSFileWriteFunc WriteFileFunc, SolFSFileDeleteFunc DeleteFileFunc);

/// <summary>
/// Returns a file handle like Storage6CreateFile but takes only the access, share and truncate
/// flags plus a key, without creation attributes.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6OpenFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6OpenFile(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean ReadEnabled, [MarshalAs(UnmanagedType.I1)] Boolean WriteEnabled, [MarshalAs(UnmanagedType.I1)] Boolean ShareDenyRead, [MarshalAs(UnmanagedType.I1)] Boolean ShareDenyWrite, [MarshalAs(UnmanagedType.I1)] Boolean TruncateExisting, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize, out IntPtr File);

[DllImport(SolFS_DLL, EntryPoint = "Storage6OpenRootData", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6OpenRootData(IntPtr Storage, out IntPtr File);

/// <summary>
/// Buffer is a raw IntPtr, so the caller supplies memory that cannot move during the call, such as
/// Marshal.AllocHGlobal memory, a pinned array or a fixed block, of at least BufferSize bytes.
/// BufferSize is a signed Int32, which caps one call at Int32.MaxValue bytes; the count is reported
/// through Read.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6ReadFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6ReadFile(IntPtr File, [Out] IntPtr Buffer, Int32 BufferSize, out UInt32 Read);

[DllImport(SolFS_DLL, EntryPoint = "Storage6Reopen", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6Reopen(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean UseSystemCache);

/// <summary>
/// Takes an existing storage handle, then UserData and the nine file delegates in the shared CB
/// order, with no UseSystemCache flag.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6ReopenCB", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6ReopenCB(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, IntPtr UserData, SolFSFileCreateFunc CreateFileFunc, SolFSFileOpenFunc OpenFileFunc, SolFSFileCloseFunc CloseFileFunc, SolFSFileFlushFunc FlushFileFunc, SolFSFileGetSizeFunc GetFileSizeFunc, SolFSFileSetSizeFunc SetFileSizeFunc, SolFSFileReadFunc ReadFileFunc, SolFSFileWriteFunc WriteFileFunc, SolFSFileDeleteFunc DeleteFileFunc);

/// <summary>
/// Offset is signed so it can move backward, and the resulting position comes back as an unsigned
/// UInt64; Origin is passed through as a UInt16.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SeekFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SeekFile(IntPtr File, Int64 Offset, UInt16 Origin, out UInt64 Position);

/// <summary>
/// The compact-allowed delegate may be called after this returns; if so, the caller must keep the
/// instance referenced for as long as it stays registered.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetAutoCompact", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetAutoCompact(IntPtr Storage, UInt32 Percent, IntPtr UserData, SolFSCompactAllowedFunc IsCompactAllowedFunc);

/// <summary>
/// Both delegates are stored for later calls, so they need the same lasting managed reference;
/// UserData comes before them.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetCustomCompressionHandlers", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetCustomCompressionHandlers(IntPtr Storage, IntPtr UserData, SolFSDataCompressFunc CompressDataFunc, SolFSDataDecompressFunc DecompressDataFunc);

/// <summary>
/// Hash, key-derive, encrypt and decrypt delegates in that order, sharing one UserData, with the
/// same need for lasting references.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetCustomEncryptionHandlers", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetCustomEncryptionHandlers(IntPtr Storage, IntPtr UserData, SolFSHashCalculateFunc HashCalculate, SolFSKeyDeriveFunc DeriveKeyFunc, SolFSDataCryptFunc EncryptDataFunc, SolFSDataCryptFunc DecryptDataFunc);

/// <summary>
/// Takes the old key and the new key, each followed by its size, with the new encryption given as
/// one byte between them; progress is reported through the delegate during the call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetEncryption", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetEncryption(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String OldKey, UInt32 OldKeySize, byte NewEncryption, [MarshalAs(UnmanagedType.LPWStr)] String NewKey, UInt32 NewKeySize, IntPtr UserData, SolFSProgressFunc ProgressFunc);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileCompression", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileCompression(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt32 Compression, UInt32 CompressionLevel, UInt32 PagesPerCluster, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileEncryption", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileEncryption(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String OldKey, UInt32 OldKeySize, byte NewEncryption, [MarshalAs(UnmanagedType.LPWStr)] String NewKey, UInt32 NewKeySize);

/// <summary>
/// Every attribute, ownership and timestamp value is passed at once, with Flags alongside; the five
/// timestamps are raw Int64 values in the same order as the search record's fields.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileProperties", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileProperties(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.I1)] Boolean FollowLastLink, UInt32 Flags, UInt32 Attributes, UInt32 Mode, UInt32 OwnerID, UInt32 GroupID, Int64 Creation, Int64 Modification, Int64 LastAccess, Int64 LastChange, Int64 LastArchiving);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileSize(IntPtr File, UInt64 FileSize);

/// <summary>
/// TagData is pinned and passed by address; SizeParamIndex 4 ties it to TagDataSize.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTag", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTag(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt16 TagID, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] TagData, UInt32 TagDataSize);

/// <summary>
/// Value is converted to the system ANSI code page before the call, so characters it cannot
/// represent are replaced.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTagAsAnsiString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTagAsAnsiString(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.LPStr)] String Value);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTagAsBool", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTagAsBool(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.I1)] Boolean Value);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTagAsDateTime", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTagAsDateTime(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, Int64 Value);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTagAsNumber", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTagAsNumber(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, Int64 Value);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTagAsString", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTagAsString(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, [MarshalAs(UnmanagedType.LPWStr)] String TagName, [MarshalAs(UnmanagedType.LPWStr)] String Value);

/// <summary>
/// TagCount at index 2 sizes all three arrays, so TagsID[i], TagData[i] and TagDataSize[i] describe
/// tag i and each array needs at least TagCount entries. Example: TagCount 2 with IDs {5, 9} needs
/// two data pointers and two sizes. Each TagData element is a raw address, so that memory must stay
/// valid and unmoved for the whole call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetFileTags", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetFileTags(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String FileName, UInt32 TagCount, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ushort[] TagsID, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] IntPtr[] TagData, [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] UInt32[] TagDataSize);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetLogo", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetLogo(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Logo);

/// <summary>
/// Value is an unsigned 64-bit size; progress is reported through the delegate, which is kept alive
/// only for this call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetMaxSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetMaxSize(IntPtr Storage, UInt64 Value, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetMaxTransactionSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetMaxTransactionSize(IntPtr Storage, UInt32 Pages);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetKey", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetKey(IntPtr Storage, [MarshalAs(UnmanagedType.LPWStr)] String Key, UInt32 KeySize);

/// <summary>
/// Ansi like Storage6Initialize, so the key string is converted to the system ANSI code page.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetLicenseKey", CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetLicenseKey(IntPtr StorageHandle, [MarshalAs(UnmanagedType.LPStr)] String Key);

[DllImport(SolFS_DLL, EntryPoint = "Storage6SetPageCacheSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetPageCacheSize(IntPtr StorageHandle, UInt32 PageCount);

/// <summary>
/// The size delegate is registered for later calls and needs a lasting managed reference while
/// UseParentSize is in effect.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetUseParentSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetUseParentSize(IntPtr StorageHandle, [MarshalAs(UnmanagedType.I1)] Boolean UseParentSize, IntPtr UserData, SolFSParentGetSizeFunc GetParentSizeFunc);

/// <summary>
/// Same shape as Storage6SetMaxSize: an unsigned 64-bit size plus a progress delegate kept alive
/// only for this call.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6SetCurrentSize", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6SetCurrentSize(IntPtr StorageHandle, UInt64 NewSize, IntPtr ProgressUserData, SolFSProgressFunc ProgressFunc);

[DllImport(SolFS_DLL, EntryPoint = "Storage6TellFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6TellFile(IntPtr File, out UInt64 Position);

/// <summary>
/// Same buffer rules as Storage6ReadFile: memory that cannot move, at least BufferSize bytes, an
/// Int32 size, and the count reported through Written.
/// </summary>
[DllImport(SolFS_DLL, EntryPoint = "Storage6WriteFile", CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
internal static extern int Storage6WriteFile(IntPtr File, [In] IntPtr Buffer, Int32 BufferSize, out UInt32 Written);

    #endregion

}

} // namespace CBFS_Storage
