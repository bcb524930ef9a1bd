/*
 * ProcessAccessRuleList exposes an untyped IList of NativeProcessAccessRule objects as a list of
 * ProcessAccessRule wrappers. Inputs are unwrapped to the native rule before they reach the list,
 * and outputs are wrapped on the way out. Each mutating member first checks readOnly and throws
 * NotSupportedException if it is set. Membership tests compare native rules, so IndexOf finds an
 * item through any wrapper of the same native object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace callback.CBFSStorage {
  public sealed class ProcessAccessRuleList
    : ICloneable, IList<ProcessAccessRule>, IList {
    /// <summary>
    /// The list is stored by reference and not copied; it is shared with whoever created this
    /// wrapper.
    /// </summary>
    internal ProcessAccessRuleList(IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }
    public void Add(ProcessAccessRule value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Add(UnwrapHelper(value));
    }
    public bool Contains(ProcessAccessRule value) {
      return m_List.Contains(UnwrapHelper(value));
    }
    public int IndexOf(ProcessAccessRule value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }
    public void Insert(int index, ProcessAccessRule value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }
    public bool Remove(ProcessAccessRule value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // The non-generic Remove returns void, so a prior Contains supplies the bool result; an
      // absent rule yields false.
      bool found = (m_List.Contains(UnwrapHelper(value)));
      m_List.Remove(UnwrapHelper(value));
      return found;
    }
    /// <summary>
    /// The loop ends at the array's last slot without an exception. Copying four items into a
    /// two-slot array from index 0 fills slots 0 and 1 and drops the other two.
    /// </summary>
    public void CopyTo(ProcessAccessRule[] array, int index) {
      IEnumerator e = GetEnumerator();
      while (e.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(e.Current), index++);
    }
    public IEnumerator<ProcessAccessRule> GetEnumerator() {
      return new ProcessAccessRuleEnumerator(m_List.GetEnumerator(), Wrap);
    }
    public int Add(object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      return m_List.Add(UnwrapHelper(value));
    }
    public bool Contains(object value) {
      return m_List.Contains(UnwrapHelper(value));
    }
    public int IndexOf(object value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }
    public void Insert(int index, object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }
    object IList.this[int index] {
      get {
        return WrapHelper(m_List[index]);
      }
      set {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }
    public void Remove(object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Remove(UnwrapHelper(value));
    }
    /// <summary>
    /// Walks the raw list, so each native item is wrapped here, with the same cut-off at the end of
    /// the array.
    /// </summary>
    public void CopyTo(Array array, int index) {
      IEnumerator e = m_List.GetEnumerator();
      while (e.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(e.Current), index++);
    }
    /// <summary>
    /// Anything that is neither a ProcessAccessRule nor a NativeProcessAccessRule throws
    /// InvalidCastException on the cast.
    /// </summary>
    private static object Wrap(object o) {
      if (o is ProcessAccessRule) return o;
      return new ProcessAccessRule((CbfsMemDrive.NativeProcessAccessRule)o);
    }
    /// <summary>
    /// Native rules pass through unchanged; any other non-null value is cast to ProcessAccessRule,
    /// and that cast throws for other types.
    /// </summary>
    private static object Unwrap(object o) {
      if (o is CbfsMemDrive.NativeProcessAccessRule) return o;
      return ((ProcessAccessRule)o).Unwrap();
    }
    private object WrapHelper(object o) {
      return o == null ? null : Wrap(o);
    }
    private object UnwrapHelper(object o) {
      return o == null ? null : Unwrap(o);
    }
    public int Count {
      get { return m_List.Count; }
    }
    public bool IsSynchronized {
      get { return m_List.IsSynchronized; }
    }
    public object SyncRoot {
      get { return m_List.SyncRoot; }
    }
    /// <summary>
    /// Adds a clone of each item from coll, not the item itself. If this list is read-only, the
    /// first Add throws NotSupportedException.
    /// </summary>
    public void AddRange(ProcessAccessRuleList coll) {
      foreach (ProcessAccessRule item in coll) {
        Add((ProcessAccessRule)item.Clone());
      }
    }
    public void Clear() {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Clear();
    }
    public bool IsFixedSize {
      get { return m_List.IsFixedSize; }
    }
    /// <summary>
    /// Reflects only the flag given to the constructor, not the underlying list's IsReadOnly.
    /// </summary>
    public bool IsReadOnly {
      get { return readOnly; }
    }
    public void RemoveAt(int index) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.RemoveAt(index);
    }
    public ProcessAccessRule this[int index] {
      get {
        return (ProcessAccessRule)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }
    /// <summary>
    /// The non-generic path uses NativeEnumerator with the same Wrap delegate.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() {
      return new CbfsMemDrive.NativeEnumerator(m_List.GetEnumerator(), Wrap);
    }
    /// <summary>
    /// Fills a new NativeObjectList with an unwrapped clone of each item, taken by index, and
    /// carries the readOnly flag over to the copy.
    /// </summary>
    public object Clone() {
      CbfsMemDrive.NativeObjectList res = new CbfsMemDrive.NativeObjectList();
      for (int i = 0; i < (int)this.Count; i++) {
        res.Add(UnwrapHelper((ProcessAccessRule)this[i].Clone()));
      }
      return new ProcessAccessRuleList(res, readOnly);
    }
    private IList m_List = null;
    private bool readOnly = false;
  }
}
