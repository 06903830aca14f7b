namespace Briteza.GibbonMlkAccessories.Net
{
    #region IGibbonMlkBatteryInfo

    /// <summary>
    /// The battery information of the Gibbon MLK.
    /// </summary>
    public interface IGibbonMlkBatteryInfo
    {
        string SerialNumber { get; }
        uint CycleCount { get; }
        uint DesignCapacity { get; }
        uint FullChargeCapacity { get; }
        /// <summary>
        /// Read from the relative state of charge.
        /// </summary>
        uint RemainingPercentage { get; }
    }

    #endregion
}
