using System;

namespace CbfsMemDrive
{
	/// <summary>
	/// The CBFSStorage_CBDrive methods that the public component calls. Their native method ordinals
	/// (CBFSStorage_CBDrive_Do) appear nowhere in this source: the sibling wrappers of the same library call no
	/// Do, and the 2022 vault numbers its ordinals over another method set. So no ordinal is guessed:
	/// each method fails with the "Not implemented" code 702 that the lists use, naming itself.
	/// </summary>
	internal sealed partial class CbDrive
	{
		private static CbfsException Unplaced(string method)
		{
			return new CbfsException(702, "Not implemented: the native method ordinal of " + method + " is not known.");
		}

		internal void x(string processFileName, int processId, bool childProcesses, int desiredAccess) { throw Unplaced("AddDeniedProcess"); }
		internal void d(string processFileName, int processId, bool childProcesses, int desiredAccess) { throw Unplaced("AddGrantedProcess"); }
		internal void v(string mountingPoint, int flags, long authenticationId) { throw Unplaced("AddMountingPoint"); }
		internal void u(string fileName, string password) { throw Unplaced("CacheFilePassword"); }
		internal void cK(int flags) { throw Unplaced("CheckAndRepair"); }
		internal Boolean J(string fileName, string password) { throw Unplaced("CheckFilePassword"); }
		internal Boolean cN(string password) { throw Unplaced("CheckVaultPassword"); }
		internal void cu(Boolean force) { throw Unplaced("CloseVault"); }
		internal Boolean jh() { throw Unplaced("CompactVault"); }
		internal string ci(string configurationString) { throw Unplaced("Config"); }
		internal string cV(string vaultFilePath) { throw Unplaced("ConvertToDrivePath"); }
		internal string cB(string virtualFilePath) { throw Unplaced("ConvertToVaultPath"); }
		internal void I(string directory, Boolean createParents) { throw Unplaced("CreateDirectory"); }
		internal void e(string linkName, string destinationName) { throw Unplaced("CreateLink"); }
		internal void cM(string fileName) { throw Unplaced("DeleteFile"); }
		internal void K(string fileName, int tagId, string tagName) { throw Unplaced("DeleteFileTag"); }
		internal void cX(Boolean force) { throw Unplaced("EjectVolume"); }
		internal Boolean cd(string fileName) { throw Unplaced("FileExists"); }
		internal Boolean E(string mask, string fileName, Boolean caseSensitive) { throw Unplaced("FileMatchesMask"); }
		internal Boolean U(string fileName, int tagId, string tagName) { throw Unplaced("FileTagExists"); }
		internal void cF(long searchHandle) { throw Unplaced("FindClose"); }
		internal long x(string fileMask, int attributes, int flags) { throw Unplaced("FindFirst"); }
		internal long P(string directory, string query, int flags) { throw Unplaced("FindFirstByQuery"); }
		internal Boolean cl(long searchHandle) { throw Unplaced("FindNext"); }
		internal void cJ(string vaultFile) { throw Unplaced("ForceUnmount"); }
		internal void c(string volumeName, int flags) { throw Unplaced("FormatVolume"); }
		internal int w(string productGUID, int module) { throw Unplaced("GetDriverStatus"); }
		internal int cZ(string fileName) { throw Unplaced("GetFileAttributes"); }
		internal int wA(string fileName) { throw Unplaced("GetFileCompression"); }
		internal DateTime wR(string fileName) { throw Unplaced("GetFileCreationTime"); }
		internal int wc(string fileName) { throw Unplaced("GetFileEncryption"); }
		internal DateTime ww(string fileName) { throw Unplaced("GetFileLastAccessTime"); }
		internal DateTime wH(string fileName) { throw Unplaced("GetFileModificationTime"); }
		internal long wt(string fileName) { throw Unplaced("GetFileSize"); }
		internal byte[] D(string fileName, int tagId) { throw Unplaced("GetFileTag"); }
		internal string r(string fileName, string tagName) { throw Unplaced("GetFileTagAsAnsiString"); }
		internal bool P(string fileName, string tagName) { throw Unplaced("GetFileTagAsBoolean"); }
		internal DateTime y(string fileName, string tagName) { throw Unplaced("GetFileTagAsDateTime"); }
		internal long L(string fileName, string tagName) { throw Unplaced("GetFileTagAsNumber"); }
		internal string Z(string fileName, string tagName) { throw Unplaced("GetFileTagAsString"); }
		internal int OB(string fileName, string tagName) { throw Unplaced("GetFileTagDataType"); }
		internal int OO(string fileName, int tagId) { throw Unplaced("GetFileTagSize"); }
		internal long OV(string productGUID, int module) { throw Unplaced("GetModuleVersion"); }
		internal int jj() { throw Unplaced("GetOriginatorProcessId"); }
		internal string jk() { throw Unplaced("GetOriginatorProcessName"); }
		internal int js() { throw Unplaced("GetOriginatorThreadId"); }
		internal long ju() { throw Unplaced("GetOriginatorToken"); }
		internal int wo(long searchHandle) { throw Unplaced("GetSearchResultAttributes"); }
		internal DateTime we(long searchHandle) { throw Unplaced("GetSearchResultCreationTime"); }
		internal string wq(long searchHandle) { throw Unplaced("GetSearchResultFullName"); }
		internal DateTime wp(long searchHandle) { throw Unplaced("GetSearchResultLastAccessTime"); }
		internal string wy(long searchHandle) { throw Unplaced("GetSearchResultLinkDestination"); }
		internal long wS(long searchHandle) { throw Unplaced("GetSearchResultMetadataSize"); }
		internal DateTime wG(long searchHandle) { throw Unplaced("GetSearchResultModificationTime"); }
		internal string wK(long searchHandle) { throw Unplaced("GetSearchResultName"); }
		internal long wN(long searchHandle) { throw Unplaced("GetSearchResultSize"); }
		internal void wu(string productGUID) { throw Unplaced("Initialize"); }
		internal int I(string cabFileName, string productGUID, string pathToInstall, int modulesToInstall, int flags) { throw Unplaced("Install"); }
		internal Boolean jA() { throw Unplaced("IsCBFSStorageVault"); }
		internal Boolean wi(string volumeName) { throw Unplaced("IsCBFSStorageVolume"); }
		internal Boolean wV(string directory) { throw Unplaced("IsDirectoryEmpty"); }
		internal Boolean wB(string iconId) { throw Unplaced("IsIconRegistered"); }
		internal void n(string oldFileName, string newFileName, Boolean overwrite) { throw Unplaced("MoveFile"); }
		internal NativeStreamBase l(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, string password) { throw Unplaced("OpenFile"); }
		internal NativeStreamBase R(string fileName, int openMode, Boolean readEnabled, Boolean writeEnabled, Boolean shareDenyRead, Boolean shareDenyWrite, int encryption, string password, int compression, int compressionLevel, int pagesPerBlock) { throw Unplaced("OpenFileEx"); }
		internal NativeStreamBase jn() { throw Unplaced("OpenRootData"); }
		internal void wM(int openMode) { throw Unplaced("OpenVault"); }
		internal void wX(string volumeName) { throw Unplaced("OpenVolume"); }
		internal Boolean h(string iconPath, string productGUID, string iconId) { throw Unplaced("RegisterIcon"); }
		internal void OS(string processFileName, int processId) { throw Unplaced("RemoveDeniedProcess"); }
		internal void Om(string processFileName, int processId) { throw Unplaced("RemoveGrantedProcess"); }
		internal void K(int index, string mountingPoint, int flags, long authenticationId) { throw Unplaced("RemoveMountingPoint"); }
		internal void jd() { throw Unplaced("ResetIcon"); }
		internal string Ok(string linkName, Boolean normalize) { throw Unplaced("ResolveLink"); }
		internal void Oq(string fileName, int attributes) { throw Unplaced("SetFileAttributes"); }
		internal void K(string fileName, int compression, int compressionLevel, int pagesPerBlock, string password) { throw Unplaced("SetFileCompression"); }
		internal void OH(string fileName, DateTime creationTime) { throw Unplaced("SetFileCreationTime"); }
		internal void l(string fileName, int encryption, string oldPassword, string newPassword) { throw Unplaced("SetFileEncryption"); }
		internal void OA(string fileName, DateTime lastAccessTime) { throw Unplaced("SetFileLastAccessTime"); }
		internal void ON(string fileName, DateTime modificationTime) { throw Unplaced("SetFileModificationTime"); }
		internal void q(string fileName, long size, string password) { throw Unplaced("SetFileSize"); }
		internal void d(string fileName, int tagId, byte[] data) { throw Unplaced("SetFileTag"); }
		internal void O(string fileName, string tagName, string value) { throw Unplaced("SetFileTagAsAnsiString"); }
		internal void w(string fileName, string tagName, bool value) { throw Unplaced("SetFileTagAsBoolean"); }
		internal void g(string fileName, string tagName, DateTime value) { throw Unplaced("SetFileTagAsDateTime"); }
		internal void j(string fileName, string tagName, long value) { throw Unplaced("SetFileTagAsNumber"); }
		internal void L(string fileName, string tagName, string value) { throw Unplaced("SetFileTagAsString"); }
		internal void wd(string iconId) { throw Unplaced("SetIcon"); }
		internal Boolean y(string shutdownPrompt, int timeout, Boolean forceCloseApps, Boolean reboot) { throw Unplaced("ShutdownSystem"); }
		internal int N(string cabFileName, string productGUID, string installedPath, int flags) { throw Unplaced("Uninstall"); }
		internal Boolean Ox(string productGUID, string iconId) { throw Unplaced("UnregisterIcon"); }
		internal void T(int encryption, string oldPassword, string newPassword) { throw Unplaced("UpdateVaultEncryption"); }
	}
}
