/*
 * Defines the shape of callbacks from native code and the interface that receives vault events.
 * The delegate carries an opaque context pointer, an event identifier, a parameter count, and two
 * pointer arrays that hold parameter values and lengths, and it returns an int. The interface
 * declares one Fire method per vault event. Every Fire method takes the same count and the same
 * two arrays, but not the context or the identifier, so each implementer must decode the raw
 * values itself.
 */
using System;
using System.Security;
#pragma warning disable 1634, 1691
namespace CbVaultBinding{
/// <summary>
/// Suppressing the unmanaged code security check skips the runtime's stack walk on each call across
/// the native boundary.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal unsafe delegate int VaultNativeCallback(IntPtr context, int eventId, int paramCount, IntPtr* paramValues, int* paramLengths);
[SuppressUnmanagedCodeSecurity]
internal interface IVaultEvents  {
unsafe void FireDataCompress(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireDataDecompress(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireDataDecrypt(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireDataEncrypt(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireError(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireFileAfterCopy(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireFileBeforeCopy(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireFilePasswordNeeded(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireHashCalculate(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireKeyDerive(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireProgress(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultClose(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultDelete(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultFlush(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultGetParentSize(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultGetSize(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultOpen(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultRead(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultSetSize(int paramCount, IntPtr* paramValues, int* paramLengths);
unsafe void FireVaultWrite(int paramCount, IntPtr* paramValues, int* paramLengths);
}
}
