using System;
using System.Runtime.InteropServices;

namespace CBFS_Storage
{
	/// <summary>
	/// The search record that FindFirst, FindNext, FindByQueryFirst and GetFileInfo fill.
	/// </summary>
	public class StorageSearch
	{
		internal SolFSImport.TStorageSearch m_Search= new SolFSImport.TStorageSearch();

		public string FullName { get { return Marshal.PtrToStringUni(m_Search.FullName); } }
		public string FileName { get { return Marshal.PtrToStringUni(m_Search.FileName); } }
		public string LinkDestination { get { return Marshal.PtrToStringUni(m_Search.LinkDestination); } }
		public uint Attributes { get { return m_Search.Attributes; } }
		public long FileSize { get { return (long)m_Search.FileSize; } }
		public DateTime Creation { get { return DateTime.FromFileTime(m_Search.Creation).ToLocalTime(); } }
		public DateTime Modification { get { return DateTime.FromFileTime(m_Search.Modification).ToLocalTime(); } }
	}
}
