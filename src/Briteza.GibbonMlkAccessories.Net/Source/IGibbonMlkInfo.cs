namespace Briteza.GibbonMlkAccessories.Net
{
    #region IGibbonMlkInfo

    /// <summary>
    /// The hardware information of the Gibbon MLK.
    /// </summary>
    public interface IGibbonMlkInfo
    {
        string ProductName { get; }
        string BiosVersion { get; }
        string SdkVersion { get; }
        /// <summary>
        /// Read from the board's firmware version string.
        /// </summary>
        string EcVersion { get; }
    }

    #endregion
}
