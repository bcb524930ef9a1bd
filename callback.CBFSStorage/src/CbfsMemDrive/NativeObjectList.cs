/*
 * Extends ArrayList with named helpers for inserting, adding, replacing and removing items, and
 * gives it a bracketed text form.
 */
using System.Collections;
using System.Text;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
internal sealed class NativeObjectList : ArrayList {
  public NativeObjectList() : base() {
  }
  public NativeObjectList(ICollection c) : base(c) {
  }
  internal void InsertAt(object str,int i) {
    Insert(i,str);
  }
  internal void AddItem(object str) {
    Add(str);
  }
  internal void AddItems(ICollection c) {
    AddRange(c);
  }
  /// <summary>
  /// Does the same as the other InsertAt with the arguments swapped; both insert at index i.
  /// </summary>
  internal void InsertAt(int i,object str) {
    InsertAt(str,i);
  }
  internal void SetAt(object str,int i) {
    this[i] = str;
  }
  /// <summary>
  /// Removes only the first equal item and reports whether one was found.
  /// </summary>
  internal bool RemoveItem(object str) {
    int i = IndexOf(str);
    if (i != -1) {
      RemoveAt(IndexOf(str));
    }
    return i != -1;
  }
  internal void DeleteAt(int c) {
    RemoveAt(c);
  }
  /// <summary>
  /// Lists the items as "[a, b, c]"; an empty list gives "[]". A null item throws when its ToString
  /// is called.
  /// </summary>
  public override string ToString() {
    StringBuilder buf = new StringBuilder();
    buf.Append('[');
    for (int i = 0; i < Count; i++) {
      if (i > 0) {
        buf.Append(", ");
      }
      buf.Append(this[i].ToString());
    }
    buf.Append(']');
    return buf.ToString();
  }
  /// <summary>
  /// The copy has its own list but refers to the same item objects.
  /// </summary>
  public override object Clone() {
    return new NativeObjectList(this);
  }
}
}
