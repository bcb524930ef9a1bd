using System;

namespace CbfsMemDrive
{
	/// <summary>
	/// The CBFSStorage_CBDisk methods that the public component calls. Their native method ordinals
	/// (CBFSStorage_CBDisk_Do) appear nowhere in this source: the sibling wrappers of the same library call no
	/// Do, and the 2022 vault numbers its ordinals over another method set. So no ordinal is guessed:
	/// each method fails with the "Not implemented" code 702 that the lists use, naming itself.
	/// </summary>
	internal sealed partial class DiskCore
	{
		private static CbfsException Unplaced(string method)
		{
			return new CbfsException(702, "Not implemented: the native method ordinal of " + method + " is not known.");
		}

		internal void w(string mountingPoint, int flags, long authenticationId) { throw Unplaced("AddMountingPoint"); }
		internal string y(string configurationString) { throw Unplaced("Config"); }
		internal void y() { throw Unplaced("CreateStorage"); }
		internal void Z(bool forceUnmount) { throw Unplaced("DeleteStorage"); }
		internal int U(string productGUID, int module) { throw Unplaced("GetDriverStatus"); }
		internal long b(string productGUID, int module) { throw Unplaced("GetModuleVersion"); }
		internal void nE(string productGUID) { throw Unplaced("Initialize"); }
		internal int Y(string cabFileName, string productGUID, string pathToInstall, int modulesToInstall, int flags) { throw Unplaced("Install"); }
		internal bool nn(string iconId) { throw Unplaced("IsIconRegistered"); }
		internal void nD(int timeout) { throw Unplaced("MountMedia"); }
		internal bool D(string iconPath, string productGUID, string iconId) { throw Unplaced("RegisterIcon"); }
		internal void g(int index, string mountingPoint, int flags, long authenticationId) { throw Unplaced("RemoveMountingPoint"); }
		internal void n() { throw Unplaced("ResetIcon"); }
		internal void nf(string iconId) { throw Unplaced("SetIcon"); }
		internal bool X(string shutdownPrompt, int timeout, bool forceCloseApps, bool reboot) { throw Unplaced("ShutdownSystem"); }
		internal int I(string cabFileName, string productGUID, string installedPath, int flags) { throw Unplaced("Uninstall"); }
		internal void nu(bool forceUnmount) { throw Unplaced("UnmountMedia"); }
		internal bool a(string productGUID, string iconId) { throw Unplaced("UnregisterIcon"); }
	}
}
