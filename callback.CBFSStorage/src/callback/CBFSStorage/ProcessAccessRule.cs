/*
 * ProcessAccessRule is a public read-only view over one NativeProcessAccessRule. Its four getters
 * read from the held native object and turn any CbfsException into CBFSStorageException. Clone
 * wraps whatever the native object returns from l() in a new ProcessAccessRule. Once Dispose has
 * cleared obj, the getters and Clone throw NullReferenceException, while the IDescriptiveProps
 * members return an empty array and false.
 */
using System;
using System.ComponentModel;
namespace callback.CBFSStorage {
  /// <summary>
  /// ExpandableObjectConverter lets a property grid show this object's properties as an expandable
  /// node.
  /// </summary>
  [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
  public class ProcessAccessRule : ICloneable, IDisposable, CbfsMemDrive.IDescriptiveProps {
    /// <summary>
    /// The constructor is internal, so instances are created inside this assembly, for example by
    /// ProcessAccessRuleList when it wraps a native rule.
    /// </summary>
    internal ProcessAccessRule(CbfsMemDrive.NativeProcessAccessRule obj) {
      this.obj = obj;
    }
    internal CbfsMemDrive.NativeProcessAccessRule Unwrap() {
      return obj;
    }
    /// <summary>
    /// DefaultValue gives designers and serializers the value they treat as unchanged for this
    /// property.
    /// </summary>
    [DefaultValue(0)]
    public int DesiredAccess {
      get {
        try {
          return obj.Y();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    [DefaultValue(false)]
    public bool IncludeChildren {
      get {
        try {
          return obj.G();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    [DefaultValue(0)]
    public int ProcessId {
      get {
        try {
          return obj.S();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    [DefaultValue("")]
    public string ProcessName {
      get {
        try {
          return obj.j();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    /// <summary>
    /// Cleans up the resources used by the ProcessAccessRule.
    /// </summary>
    public void Dispose() {
      if (obj != null && obj is IDisposable) {
        ((IDisposable)(obj)).Dispose();
      }
      // With obj cleared, a second Dispose call skips the native dispose.
      obj = null;
    }
    /// <summary>
    /// Creates a copy of the ProcessAccessRule.
    /// </summary>
    public object Clone() {
      // The result of l() must be a NativeProcessAccessRule, or the cast throws
      // InvalidCastException.
      return new ProcessAccessRule((CbfsMemDrive.NativeProcessAccessRule)obj.l());
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      if (obj is CbfsMemDrive.IDescriptiveProps) {
        return ((CbfsMemDrive.IDescriptiveProps)obj).GetDescriptiveProps();
      }
      return new string[0];
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is CbfsMemDrive.IDescriptiveProps) {
        return ((CbfsMemDrive.IDescriptiveProps)obj).GetShouldSerialize();
      }
      return false;
    }
    private CbfsMemDrive.NativeProcessAccessRule obj = null;
  }
}
