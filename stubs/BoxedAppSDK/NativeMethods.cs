// Plain stand-in for the BoxedApp SDK natives (not served here): build only. The native library is not in these
// files, so every call fails as a missing library does; no licence key is taken.
using System;

namespace BoxedAppSDK
{
    public static class NativeMethods
    {
        public static void BoxedAppSDK_SetContext(string context) => throw new DllNotFoundException("BoxedAppSDK");

        public static void BoxedAppSDK_Init() => throw new DllNotFoundException("BoxedAppSDK");
    }
}
