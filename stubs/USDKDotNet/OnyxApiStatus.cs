// Stand-in for the Onyx SDK's USDKDotNet (vendor code that no registry serves): the status of an SDK call.
namespace USDKDotNet
{
    #region OnyxApiStatus

    public enum OnyxApiStatus
    {
        StatusSucceeded,
        StatusBadParameter,
        StatusProviderNotEnabled,
        StatusUnsupportedFeature
    }

    #endregion
}
