/*
 * Removes a run of items from any IList, calling List<T>.RemoveRange directly when the list is a
 * List<T> and otherwise deleting one item at a time.
 */
using System.Collections;
using System.Collections.Generic;
namespace CbVaultBinding
{
	internal static class ListExtensions
	{
		#region Methods

        public static void RemoveRange2<T>(this IList<T> listObj, int index, int rangeCount) {
            if (listObj is List<T>) {
                (listObj as List<T>).RemoveRange(index, rangeCount);
            } else {
                // Walks from the last index down, so each removal leaves the indices still to be
                // visited unchanged.
                for (int i = index + rangeCount - 1; i >= index && i >= 0 && i < listObj.Count; i--) {
                    listObj.RemoveAt(i);
                }
            }
        }
		#endregion
	}
}
