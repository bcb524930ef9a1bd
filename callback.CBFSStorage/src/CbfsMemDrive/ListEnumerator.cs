/*
 * Enumerates an IList by index and reads the list live at each step, so the count is checked again
 * on every move.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
	internal sealed class ListEnumerator : IEnumerator
	{
		private int position;

		private IList list; 

		public ListEnumerator(IList list)
		{
			this.list = list;
			position = -1;
		}

		public object Current
		{
			get
			{
				return list[position];
			}
		}

		public bool MoveNext()
		{
			// Advances only while a next index exists. An empty list returns false at once.
			if (position < list.Count - 1)
			{
				position++;
				return true;
			}
			else
				return false;	
		}
  
		public void Reset()
		{
			position = -1;
		}
	}
}
