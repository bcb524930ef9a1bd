/*
 * Waits on obj's monitor for up to delay milliseconds. The caller must hold obj's lock.
 */
using System.Threading;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
	internal sealed class SyncWaiter
	{
		public static void Wait(object obj, int delay)
		{
			Monitor.Wait(obj, delay);
		}
	}
}
