using System.Threading;

namespace CbVaultBinding
{
  internal static class ThreadUtil {
    /// <summary>
    /// The caller must hold obj's monitor. The delay is in milliseconds.
    /// </summary>
    public static void Wait(object obj, int delay) {
      Monitor.Wait(obj, delay);
    }
  }
}
