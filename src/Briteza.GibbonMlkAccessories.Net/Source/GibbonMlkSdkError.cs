namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkSdkError

    /// <summary>
    /// The error the SDK reported.
    /// </summary>
    public enum GibbonMlkSdkError
    {
        None,
        BadParameter,
        ProviderNotEnabled,
        UnsupportedFeature,
        /// <summary>
        /// Reported when the onyx service stops answering after Initialize.
        /// </summary>
        CommunicationFailed
    }

    #endregion
}
