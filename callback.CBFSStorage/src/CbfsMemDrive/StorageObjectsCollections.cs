/*
 * Exposes per-index records held inside a CbDrive as non-generic IList collections, without
 * storing any records of their own. Each of the three list classes maps its Count onto one integer
 * held by the drive, so Add, Insert, RemoveAt and Clear change only that integer and ignore the
 * object passed in. Reading an element builds a fresh item view that holds the drive and the
 * index. Every property read or write on that view calls the drive's per-index getter or setter,
 * so no values are cached here. Members the drive has no backing for throw CbfsException with code
 * 702.
 */
using System;
using System.Collections;
using CbVaultException = CbfsMemDrive.CbfsException;
using RecordEnumerator = CbfsMemDrive.ListEnumerator;

namespace CbfsMemDrive
{  
  #region "Collections"

  #region Auxilary classes for cbcacheddstr collection class
  
  /// <summary>
  /// List over the records counted by the drive's capacity; its elements are RecordItem views.
  /// </summary>
  internal sealed class ValueRecordList : IList
  {
    /// <summary>
    /// Passed on to every RecordItem this list hands out, so all of them read and write the same
    /// drive state.
    /// </summary>
    private CbDrive drive = null;

    internal ValueRecordList(CbDrive drive) 
    {
      this.drive = drive;
    }

    #region IList Members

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
    /// Each get returns a new RecordItem, so two reads of the same index give distinct objects over
    /// the same drive slot. The index is passed on without a range check here.
    /// </summary>
    public object this[int index]
    {
      get
      {
        return new RecordItem(this.drive, index);
      }
      // Assignments are discarded; values are changed through the returned item's setters instead.
      set
      {
      }
    }

    /// <summary>
    /// Returns the old count as the new element's index. With a capacity of 3, the drive is set to
    /// 4 and 3 is returned. The argument is not stored.
    /// </summary>
    public int Add(object value)
    {
      int count = this.drive.GetCapacity();
      this.drive.SetCapacity(count + 1);
      return count;
    }

    /// <summary>
    /// Setting the capacity to 0 empties the list as seen through Count.
    /// </summary>
    public void Clear()
    {
      this.drive.SetCapacity(0);
    }

    public bool Contains(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    public int IndexOf(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    /// <summary>
    /// Accepts any index from 0 up to the current count, where an index equal to the count means
    /// appending. With a count of 3, indexes 0 to 3 raise the count to 4, while 4 or -1 return
    /// without a change or an error. The value is not used, and no element is shifted here.
    /// </summary>
    public void Insert(int index, object value)
    {
      int newCount = this.drive.GetCapacity() + 1;
      bool inRange = (index >= 0) && (index < newCount);
      if (!inRange)
        return;
      this.drive.SetCapacity(newCount);
    }

    public void Remove(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    /// <summary>
    /// Out-of-range indexes are ignored silently. Otherwise only the count drops by one: a count of
    /// 3 with an index from 0 to 2 leaves 2, so which record goes away is up to the drive.
    /// </summary>
    public void RemoveAt(int index)
    {
      int count = this.drive.GetCapacity();
      bool inRange = (index >= 0) && (index < count);
      if (!inRange)
        return;
      this.drive.SetCapacity(count - 1);
    }

    #endregion

    #region ICollection Members

    /// <summary>
    /// Read from the drive on every call, so it follows any change to the drive's capacity.
    /// </summary>
    public int Count
    {
      get
      {
        return this.drive.GetCapacity();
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
        throw new CbVaultException(702, "Not implemented.");
      }
    }

    public void CopyTo(Array array, int index)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// The enumerator is given this list itself, so it works through the same indexer and Count.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return (IEnumerator)new RecordEnumerator(this);
    }

    #endregion
  }
  #endregion

  #region Auxilary classes for cbcacheddstrs collection class
  
  /// <summary>
  /// Same pattern as ValueRecordList, but the count is the drive's max-entries value and the
  /// elements are RecordEntryItem views.
  /// </summary>
  internal sealed class SettingRecordList : IList
  {
    private CbDrive drive = null;

    internal SettingRecordList(CbDrive drive)
    {
      this.drive = drive;
    }

    #region IList Members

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

    public object this[int index]
    {
      get
      {
        return new RecordEntryItem(this.drive, index);
      }
      set
      {
      }
    }

    /// <summary>
    /// Same arithmetic as ValueRecordList.Add, applied to the max-entries count: 5 becomes 6 and 5
    /// is returned.
    /// </summary>
    public int Add(object value)
    {
      int count = this.drive.GetMaxEntries();
      this.drive.SetMaxEntries(count + 1);
      return count;
    }

    public void Clear()
    {
      this.drive.SetMaxEntries(0);
    }

    public bool Contains(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    public int IndexOf(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    /// <summary>
    /// Same range rule as ValueRecordList.Insert: an index from 0 to the current count raises max
    /// entries by one, and anything else is ignored.
    /// </summary>
    public void Insert(int index, object value)
    {
      int newCount = this.drive.GetMaxEntries() + 1;
      bool inRange = (index >= 0) && (index < newCount);
      if (!inRange)
        return;
      this.drive.SetMaxEntries(newCount);
    }

    public void Remove(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    public void RemoveAt(int index)
    {
      int count = this.drive.GetMaxEntries();
      bool inRange = (index >= 0) && (index < count);
      if (!inRange)
        return;
      this.drive.SetMaxEntries(count - 1);
    }

    #endregion

    #region ICollection Members

    public int Count
    {
      get
      {
        return this.drive.GetMaxEntries();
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
        throw new CbVaultException(702, "Not implemented.");
      }
    }

    public void CopyTo(Array array, int index)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    #endregion

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return (IEnumerator)new RecordEnumerator(this);
    }

    #endregion
  }
  #endregion

  #region Auxilary classes for cbcurrfreecluststrs collection class
  
  /// <summary>
  /// Same pattern again over the drive's flags value, read as an element count; the elements are
  /// LongRecordItem views.
  /// </summary>
  internal sealed class LongRecordList : IList
  {
    private CbDrive drive = null;

    internal LongRecordList(CbDrive drive)
    {
      this.drive = drive;
    }

    #region IList Members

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

    public object this[int index]
    {
      get
      {
        return new LongRecordItem(this.drive, index);
      }
      set
      {
      }
    }

    /// <summary>
    /// Treats the flags value purely as a counter: a value of 0 becomes 1 and index 0 is returned.
    /// </summary>
    public int Add(object value)
    {
      int count = this.drive.GetFlags();
      this.drive.SetFlags(count + 1);
      return count;
    }

    public void Clear()
    {
      this.drive.SetFlags(0);
    }

    public bool Contains(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    public int IndexOf(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    public void Insert(int index, object value)
    {
      int newCount = this.drive.GetFlags() + 1;
      bool inRange = (index >= 0) && (index < newCount);
      if (!inRange)
        return;
      this.drive.SetFlags(newCount);
    }

    public void Remove(object value)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    /// <summary>
    /// A flags value of 0 accepts no index, so this returns without change.
    /// </summary>
    public void RemoveAt(int index)
    {
      int count = this.drive.GetFlags();
      bool inRange = (index >= 0) && (index < count);
      if (!inRange)
        return;
      this.drive.SetFlags(count - 1);
    }

    #endregion

    #region ICollection Members

    public int Count
    {
      get
      {
        return this.drive.GetFlags();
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
        throw new CbVaultException(702, "Not implemented.");
      }
    }

    public void CopyTo(Array array, int index)
    {
      throw new CbVaultException(702, "Not implemented.");
    }

    #endregion

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return (IEnumerator)new RecordEnumerator(this);
    }

    #endregion
  }
  #endregion

  #region Auxilary classes for collection items
  /// <summary>
  /// Live view of one record. Each method calls the drive with the stored index; the parameterless
  /// overload reads and the one-argument overload writes.
  /// </summary>
  internal sealed class RecordItem : RecordFieldBase
  {
    private CbDrive drive = null;
    /// <summary>
    /// -1 is only the field default, because the constructor always assigns the real index.
    /// </summary>
    private int index = -1;
    
    public RecordItem(CbDrive drive, int index)
    {
      this.drive = drive;
      this.index = index;
    }

    public override int Number()
    {
      return this.drive.GetSlotValue(this.index);
    }

    public override void Number(int value)
    {
      this.drive.SetSlotValue(this.index, value);
    }

    public override bool Flag()
    {
      return this.drive.GetIsEnabled(this.index);
    }

    public override void Flag(bool value)
    {
      this.drive.SetIsEnabled(this.index, value);
    }

    public override int Length()
    {
      return this.drive.GetPriority(this.index);
    }

    public override void Length(int value)
    {
      this.drive.SetPriority(this.index, value);
    }

    public override string Label()
    {
      return this.drive.GetLabel(this.index);
    }

    public override void Label(string value)
    {
      this.drive.SetLabel(this.index, value);
    }
  }

  /// <summary>
  /// Same view shape as RecordItem, mapped onto a different set of per-index drive values.
  /// </summary>
  internal sealed class RecordEntryItem : RecordFieldBase
  {
    private CbDrive drive = null;
    private int index = -1;
    
    public RecordEntryItem(CbDrive drive, int index)
    {
      this.drive = drive;
      this.index = index;
    }

    public override int Number()
    {
      return this.drive.GetWeight(this.index);
    }

    public override void Number(int value)
    {
      this.drive.SetWeight(this.index, value);
    }

    public override bool Flag()
    {
      return this.drive.GetIsLocked(this.index);
    }

    public override void Flag(bool value)
    {
      this.drive.SetIsLocked(this.index, value);
    }

    public override int Length()
    {
      return this.drive.GetTimeout(this.index);
    }

    public override void Length(int value)
    {
      this.drive.SetTimeout(this.index, value);
    }

    public override string Label()
    {
      return this.drive.GetAlias(this.index);
    }

    public override void Label(string value)
    {
      this.drive.SetAlias(this.index, value);
    }
  }

  /// <summary>
  /// Wide variant whose Total member is typed long, alongside an int Number and a string Label.
  /// </summary>
  internal sealed class LongRecordItem : WideRecordFieldBase
  {
    private CbDrive drive = null;
    private int index = -1;

    public LongRecordItem(CbDrive drive, int index)
    {
      this.drive = drive;
      this.index = index;
    }

    public override long Total()
    {
      return this.drive.GetSize(this.index);
    }

    public override void Total(long value)
    {
      this.drive.SetSize(this.index, value);
    }

    public override int Number()
    {
      return this.drive.GetOffset(this.index);
    }

    public override void Number(int value)
    {
      this.drive.SetOffset(this.index, value);
    }

    public override string Label()
    {
      return this.drive.GetPath(this.index);
    }

    /// <summary>
    /// Like every setter in these views, this writes straight to the drive, so the change is
    /// visible to any other view over the same index.
    /// </summary>
    public override void Label(string value)
    {
      this.drive.SetPath(this.index, value);
    }
  }

  #endregion
  #endregion
}
