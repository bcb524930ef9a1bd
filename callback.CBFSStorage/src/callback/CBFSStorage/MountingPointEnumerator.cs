/*
 * Adapts a non-generic IEnumerator to IEnumerator<MountingPoint> by passing each current item
 * through the supplied ObjectWrapper. With the list's Wrap, every read of Current builds a new
 * wrapper around a native item.
 */
using System.Collections;
using System.Collections.Generic;
namespace callback.CBFSStorage {
  public class MountingPointEnumerator : IEnumerator<MountingPoint> {
    internal MountingPointEnumerator(IEnumerator enumerator, CbfsMemDrive.ObjectWrapper wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }
    /// <summary>
    /// A null item comes back as null without Wrap being called.
    /// </summary>
    protected object WrapHelper(object o) {
      return o == null ? null : Wrap(o);
    }
    public MountingPoint Current {
      get {
        return (MountingPoint)WrapHelper(m_Enumerator.Current);
      }
    }
    object IEnumerator.Current {
      get {
        return WrapHelper(m_Enumerator.Current);
      }
    }
    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }
    public void Reset() {
      m_Enumerator.Reset();
    }
    private CbfsMemDrive.ObjectWrapper Wrap;
    private IEnumerator m_Enumerator = null;
    /// <summary>
    /// Dispose only drops the inner enumerator, so MoveNext, Reset or Current called afterwards
    /// throw NullReferenceException.
    /// </summary>
    public void Dispose() {
      m_Enumerator = null;
    }
  }
}
