// Plain stand-in for Microsoft.AppCenter (+ Analytics, Crashes), not served here: lets the code build; records and sends nothing.
namespace Microsoft.AppCenter
{
    public static class AppCenter { }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes { }
}
