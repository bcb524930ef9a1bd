/*
 * Declares the internal contracts used to route event callbacks and wrap objects: several
 * event-sink interfaces whose members are named Fire plus an event name, four delegate types that
 * take pointers and share one signature, an interface that exposes descriptive property names and
 * a serialize flag, and a delegate that maps one object to another. The public list and enumerator
 * classes use ObjectWrapper to turn native items into public wrappers. The public item classes use
 * IDescriptiveProps to pass designer queries on to the native object they hold.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;


namespace CbfsMemDrive
{
  /// <summary>
  /// IDriverEventSink declares the same Fire members as IVaultEventReceiver, plus FireEjected.
  /// Array parameters are passed by reference, so an implementer can write into their elements and
  /// the caller sees those values once the call returns.
  /// </summary>
  internal interface IDriverEventSink
  {
    void FireDataCompress(nint p0, Int32 p1, nint p2, Int32[] p3, Int32 p4, Int32[] p5);
    void FireDataDecompress(nint p0, Int32 p1, nint p2, Int32[] p3, Int32[] p4);
    void FireDataDecrypt(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, nint p6, Int32 p7, Int32[] p8);
    void FireDataEncrypt(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, nint p6, Int32 p7, Int32[] p8);
    void FireEjected(Int32[] p0);
    void FireError(Int32 p0, String p1);
    void FireFilePasswordNeeded(String p0, String[] p1, Int32[] p2);
    void FireHashCalculate(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, Int32[] p6);
    void FireKeyDerive(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, Int32[] p6);
    void FireProgress(Int32 p0, Int32 p1, Int32 p2, bool p3, bool[] p4);
    void FireVaultClose(long p0, Int32[] p1);
    void FireVaultDelete(String p0, Int32[] p1);
    void FireVaultFlush(long p0, Int32[] p1);
    void FireVaultGetParentSize(String p0, long p1, Int64[] p2, Int32[] p3);
    void FireVaultGetSize(long p0, Int64[] p1, Int32[] p2);
    void FireVaultOpen(String p0, Int64[] p1, Int32 p2, bool[] p3, Int32[] p4);
    void FireVaultRead(long p0, long p1, nint p2, Int32 p3, Int32[] p4);
    void FireVaultSetSize(long p0, long p1, Int32[] p2);
    void FireVaultWrite(long p0, long p1, nint p2, Int32 p3, Int32[] p4);
  }

  /// <summary>
  /// These three delegate types and UnmanagedCallbackFour share one signature with pointer
  /// parameters. Declaring, implementing or invoking them with real pointer arguments requires an
  /// unsafe context.
  /// </summary>
  internal unsafe delegate int UnmanagedCallbackOne(nint p0, int p1, int p2, nint* p3, int* p4);
  internal unsafe delegate int UnmanagedCallbackTwo(nint p0, int p1, int p2, nint* p3, int* p4);
  internal unsafe delegate int UnmanagedCallbackThree(nint p0, int p1, int p2, nint* p3, int* p4);

  /// <summary>
  /// IFileEventSink holds only four members that IDriverEventSink also declares: FireEjected,
  /// FireError, FireFilePasswordNeeded and FireProgress.
  /// </summary>
  internal interface IFileEventSink
  {
    void FireEjected(Int32[] p0);
    void FireError(Int32 p0, String p1);
    void FireFilePasswordNeeded(String p0, String[] p1, Int32[] p2);
    void FireProgress(Int32 p0, Int32 p1, Int32 p2, bool p3, bool[] p4);
  }

  /// <summary>
  /// MountingPoint and ProcessAccessRule implement this interface. They answer from the wrapped
  /// native object when it also implements it, and otherwise return an empty array and false.
  /// </summary>
  internal interface IDescriptiveProps
  {
    string[] GetDescriptiveProps();
    bool GetShouldSerialize();
  }

  /// <summary>
  /// IDiskEventSink pairs disk read, write and size members with the FireEjected and FireError
  /// members that the other sinks also declare.
  /// </summary>
  internal interface IDiskEventSink
  {
    void FireDiskRead(long p0, nint p1, long p2, Int64[]p3, Int32[] p4);
    void FireDiskWrite(long p0, nint p1, long p2, Int32[]p3);
    void FireEjected(Int32[]p0);
    void FireError(Int32 p0, String p1);
    void FireGetDiskSize(Int64[] p0, Int32[] p1);
  }

  internal unsafe delegate int UnmanagedCallbackFour(nint p0, int p1, int p2, nint* p3, int* p4);

  internal interface IVaultEventReceiver
  {
    void FireDataCompress(nint p0, Int32 p1, nint p2, Int32[] p3, Int32 p4, Int32[] p5);
    void FireDataDecompress(nint p0, Int32 p1, nint p2, Int32[] p3, Int32[] p4);
    void FireDataDecrypt(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, nint p6, Int32 p7, Int32[] p8);
    void FireDataEncrypt(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, nint p6, Int32 p7, Int32[] p8);
    void FireError(Int32 p0, String p1);
    void FireFilePasswordNeeded(String p0, String[] p1, Int32[] p2);
    void FireHashCalculate(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, Int32[] p6);
    void FireKeyDerive(nint p0, Int32 p1, nint p2, Int32 p3, nint p4, Int32 p5, Int32[] p6);
    void FireProgress(Int32 p0, Int32 p1, Int32 p2, bool p3, bool[] p4);
    void FireVaultClose(long p0, Int32[] p1);
    void FireVaultDelete(String p0, Int32[] p1);
    void FireVaultFlush(long p0, Int32[] p1);
    void FireVaultGetParentSize(String p0, long p1, Int64[] p2, Int32[] p3);
    void FireVaultGetSize(long p0, Int64[] p1, Int32[] p2);
    void FireVaultOpen(String p0, Int64[] p1, Int32 p2, bool[] p3, Int32[] p4);
    void FireVaultRead(long p0, long p1, nint p2, Int32 p3, Int32[] p4);
    void FireVaultSetSize(long p0, long p1, Int32[] p2);
    void FireVaultWrite(long p0, long p1, nint p2, Int32 p3, Int32[] p4);
  }

  /// <summary>
  /// The list classes pass their static Wrap method through this delegate, so the enumerator
  /// classes convert items without knowing the native type.
  /// </summary>
  internal delegate object ObjectWrapper(object p0);
}
