/*
 * Exposes a MemDrive's indexed entries as a non-generic IList whose count is the drive's Capacity
 * value. Reading an element yields an AltRecordItem view for that index. Add, Insert, RemoveAt and
 * Clear adjust only that count through SetCapacity. Enumeration is handled by ListEnumerator over
 * this list.
 */
using System;
using System.Collections;

namespace CbfsMemDrive
{
	internal sealed class StatisticsCollection : IList, ICollection, IEnumerable
	{
		private MemDrive drive = null;
		internal StatisticsCollection(MemDrive owner)
		{
			this.drive = owner;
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
		/// Each access creates a fresh AltRecordItem tied to the drive and index; the item forwards
		/// its reads and writes to the drive.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return new AltRecordItem(drive, index);
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the pre-increment count as the added entry's index. With a Capacity of 0, it
		/// becomes 1 and 0 is returned.
		/// </summary>
		public int Add(object value)
		{
			int count = drive.GetCapacity();
			drive.SetCapacity(count + 1);
			return count;
		}

		public void Clear()
		{
			drive.SetCapacity(0);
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
			// Accepts index 0 through the current count, the latter meaning the end. With 1 entry,
			// Insert(1, x) makes the Capacity 2; any index outside that range returns silently.
			int newCount = drive.GetCapacity() + 1;
			if (index < 0 || index >= newCount) return;
			drive.SetCapacity(newCount);
		}

		public void Remove(object value)
		{
			throw new CbfsException(702, "Not implemented.");
		}

		public void RemoveAt(int index)
		{
			// Only an index of an existing entry lowers the count. With 2 entries, RemoveAt(1)
			// sets the Capacity to 1, and RemoveAt(2) does nothing.
			int count = drive.GetCapacity();
			if (index < 0 || index >= count) return;
			drive.SetCapacity(count - 1);
		}

		public int Count
		{
			get
			{
				return drive.GetCapacity();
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
