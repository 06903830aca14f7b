namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkBatteryMode

    /// <summary>
    /// The charging mode of the battery.
    /// </summary>
    public enum GibbonMlkBatteryMode
    {
        /// <summary>
        /// GibbonMlk writes 0, 1 and 2 for these modes.
        /// </summary>
        Normal,
        Store,
        FullChargeUnlimited
    }

    #endregion
}
