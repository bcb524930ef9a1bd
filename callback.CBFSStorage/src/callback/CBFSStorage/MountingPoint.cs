/*
 * MountingPoint is a public read-only view over one NativeMountingPoint. Each property getter
 * reads from the held native object and rethrows any CbfsException as CBFSStorageException, so
 * callers only see the public exception type. Clone wraps whatever the native object returns from
 * k() in a new MountingPoint. After Dispose, obj is null: the properties and Clone then throw
 * NullReferenceException, while GetDescriptiveProps and GetShouldSerialize fall back to an empty
 * array and false.
 */
using System;
using System.ComponentModel;
namespace callback.CBFSStorage {
  /// <summary>
  /// ExpandableObjectConverter lets a property grid show this object's properties as an expandable
  /// node.
  /// </summary>
  [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
  public class MountingPoint : ICloneable, IDisposable, CbfsMemDrive.IDescriptiveProps {
    internal MountingPoint(CbfsMemDrive.NativeMountingPoint obj) {
      this.obj = obj;
    }
    /// <summary>
    /// Returns the same native instance this wrapper holds; the list classes store that instance in
    /// their underlying IList instead of the wrapper.
    /// </summary>
    internal CbfsMemDrive.NativeMountingPoint Unwrap() {
      return obj;
    }
    [DefaultValue(0)]
    public long AuthenticationId {
      get {
        try {
          return obj.V();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    [DefaultValue(0)]
    public int Flags {
      get {
        try {
          return obj.X();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    [DefaultValue("")]
    public string Name {
      get {
        try {
          return obj.R();
        } catch (CbfsMemDrive.CbfsException ex) {
          throw new CBFSStorageException(ex);
        }
      }
    }
    /// <summary>
    /// Cleans up the resources used by the MountingPoint.
    /// </summary>
    public void Dispose() {
      if (obj != null && obj is IDisposable) {
        ((IDisposable)(obj)).Dispose();
      }
      // Clearing the reference makes a second Dispose call do nothing, because the null check then
      // skips the native dispose.
      obj = null;
    }
    /// <summary>
    /// Creates a copy of the MountingPoint.
    /// </summary>
    public object Clone() {
      // The result of k() must be a NativeMountingPoint, or the cast throws InvalidCastException.
      return new MountingPoint((CbfsMemDrive.NativeMountingPoint)obj.k());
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
    private CbfsMemDrive.NativeMountingPoint obj = null;
  }
}
