using System;

namespace CbfsMemDrive
{
	/// <summary>
	/// The CBFSStorage_CBVault methods that the Cbvault component calls. Their native method
	/// ordinals (CBFSStorage_CBVault_Do) appear nowhere in this source: the sibling wrappers of the
	/// same library call no Do, and the 2022 vault numbers its ordinals over another method set. So
	/// no ordinal is guessed: each method fails with the "Not implemented" code 702 that the lists
	/// use, naming itself.
	/// </summary>
	sealed unsafe partial class CbVault
	{
		private static CbfsException Unplaced(string method)
		{
			return new CbfsException(702, "Not implemented: the native method ordinal of " + method + " is not known.");
		}

		internal void OpenVault(int openMode) { throw Unplaced("OpenVault"); }
		internal void CloseVault(bool force) { throw Unplaced("CloseVault"); }
		internal bool FileExists(string fileName) { throw Unplaced("FileExists"); }
		internal void DeleteFile(string fileName) { throw Unplaced("DeleteFile"); }
		internal NativeStreamBase OpenFile(string fileName, string password) { throw Unplaced("OpenFile"); }
		internal NativeStreamBase OpenFileEx(string fileName, string password) { throw Unplaced("OpenFileEx"); }
		internal NativeStreamBase CreateFileEx(string fileName, string password) { throw Unplaced("CreateFileEx"); }
		internal string GetStorageComments(int index) { throw Unplaced("GetStorageComments"); }
		internal void SetStorageComments(int index, string comments) { throw Unplaced("SetStorageComments"); }
		internal string GetFileComments(string fileName) { throw Unplaced("GetFileComments"); }
	}
}
