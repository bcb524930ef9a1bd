/*
 * Extends ArrayList with internal add, insert, set and remove helpers, a bracketed text form and a
 * Clone that yields an ObjectList rather than a plain ArrayList.
 */
using System;
using System.Collections;
using System.Text;
namespace CbVaultBinding
{
	internal sealed class ObjectList: ArrayList
	{
		public ObjectList() : base() {}
		public ObjectList(ICollection items) : base(items) {}

        /// <summary>
        /// Takes the item before the index, the reverse of ArrayList.Insert; InsertItemAt takes the
        /// index first and forwards here.
        /// </summary>
        internal void InsertItem(object item, int index) {
            this.Insert(index, item);
        }

        internal void AddItem(Object item) {
            this.Add(item);
        }

        internal void AddItems(ICollection items) {
            this.AddRange(items);
        }

        internal void InsertItemAt(int index, Object item) {
            this.InsertItem(item, index);
        }

        internal void SetItem(Object item, int index) {
            this[index] = item;
        }

        /// <summary>
        /// Removes only the first element that IndexOf finds equal; returns false and leaves the
        /// list unchanged when there is none.
        /// </summary>
        internal bool RemoveItem(Object item) {
            int index = this.IndexOf(item);
            bool found = index != -1;
            if (found) {
                this.RemoveAt(this.IndexOf(item));
            }
            return found;
        }

        internal void RemoveByIndex(int index) {
            this.RemoveAt(index);
        }

		/// <summary>
		/// Example: items 1 and "a" give "[1, a]"; an empty list gives "[]".
		/// </summary>
		public override String ToString() {
			StringBuilder text = new StringBuilder();
            text.Append('[');
            for(int i = 0; i < this.Count; ++i) {
                if (i  > 0)
                    text.Append(", ");
                text.Append(this[i].ToString());
            }
            text.Append(']');
			return text.ToString();
		}

        /// <summary>
        /// Shallow copy: the new list holds the same element references as this one.
        /// </summary>
        public override Object Clone() {
            return new ObjectList((ICollection) this);
        }
    }
}
