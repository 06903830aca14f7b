namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkSwitch

    /// <summary>
    /// A switch whose power control can be enabled.
    /// </summary>
    public enum GibbonMlkSwitch
    {
        /// <summary>
        /// Wifi and Modem map to the S3 power-control data entries.
        /// </summary>
        Wifi,
        Modem
    }

    #endregion
}
