/*
 * Exposes a MemDrive's indexed entries as a non-generic IList whose count is the drive's Mode
 * value. Reading an element builds a RecordItem2 view for that index. Add, Insert, RemoveAt and
 * Clear change only that count on the drive. Enumeration goes through ListEnumerator over this
 * list.
 */
using System;
using System.Collections;

namespace CbfsMemDrive
{
	internal sealed class FileCollection : IList, ICollection, IEnumerable
	{
		private MemDrive drive = null;
		internal FileCollection(MemDrive owner)
		{
			drive = owner;
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Each read builds a new RecordItem2 that holds just the drive and the index, so two reads
		/// of the same index give distinct objects over the same drive data.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return new RecordItem2(drive, index);
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the old count as the new entry's index. With 4 entries, the drive's Mode becomes
		/// 5 and 4 is returned.
		/// </summary>
		public int Add(object value)
		{
			int count = drive.GetMode();
			drive.SetMode(count + 1);
			return count;
		}

		public void Clear()
		{
			drive.SetMode(0);
		}

		public bool Contains(object value)
		{
			throw new CbfsException(702, "Not implemented.");
		}

		public int IndexOf(object value)
		{
			throw new CbfsException(702, "Not implemented.");
		}

		public void Insert(int index, object value)
		{
			// Valid positions run from 0 to the current count inclusive. With 3 entries, index 3
			// is accepted and the count becomes 4; a negative index or 4 returns without change.
			int newCount = drive.GetMode() + 1;
			if (index < 0 || index >= newCount) return;
			drive.SetMode(newCount);
		}

		public void Remove(object value)
		{
			throw new CbfsException(702, "Not implemented.");
		}

		public void RemoveAt(int index)
		{
			// The index must name an existing entry. With 3 entries, RemoveAt(2) sets the count to
			// 2, and RemoveAt(3) leaves it at 3.
			int count = drive.GetMode();
			if (index < 0 || index >= count) return;
			drive.SetMode(count - 1);
		}

		public int Count
		{
			get
			{
				return drive.GetMode();
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				throw new CbfsException(702, "Not implemented.");
			}
		}

		public void CopyTo(Array array, int index)
		{
			throw new CbfsException(702, "Not implemented.");
		}

		public IEnumerator GetEnumerator()
		{
			return new ListEnumerator(this);
		}
	}
}
