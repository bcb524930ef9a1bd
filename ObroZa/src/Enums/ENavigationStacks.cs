/*
 * Names the navigation stacks the app can switch to, with implicit values 0 to 11 starting at
 * Login and no attribute data.
 */
namespace ObroZa.Enums
{
    public enum ENavigationStacks
    {
        Login,

        VerifyOTP,

        Main,

        Logout,

        ChangePassword,

        DeviceRunningOnVm,

        DualDisplayDetected,

        SyncRequired,

        ProductExpired,

        AppRequiredMandatoryUpdate,

        Shop,

        Home
    }
}
