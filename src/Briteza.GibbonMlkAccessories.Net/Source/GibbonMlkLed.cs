namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkLed

    /// <summary>
    /// An LED of the Gibbon MLK.
    /// </summary>
    public enum GibbonMlkLed
    {
        /// <summary>
        /// GibbonMlk passes White, Blue and Orange as LED 0, 1 and 2.
        /// </summary>
        White,
        Blue,
        Orange
    }

    #endregion
}
