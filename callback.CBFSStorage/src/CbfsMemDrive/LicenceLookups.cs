using System;

namespace CbfsMemDrive
{
	/// <summary>
	/// Stand-in: the machine node id and the installed licence's serial come from the vendor's
	/// licensing code, which is not in this source. Neither is made up here; both say so.
	/// </summary>
	internal static class NodeIdentifier
	{
		internal static string o()
		{
			throw new NotSupportedException("The node id is computed by licensing code that is not in this source.");
		}
	}

	internal static class SerialLookup
	{
		internal static string q(int productIndex, string key, ref int codeIndex, ref string serial, bool design)
		{
			throw new NotSupportedException("The installed licence is read by licensing code that is not in this source.");
		}
	}
}
