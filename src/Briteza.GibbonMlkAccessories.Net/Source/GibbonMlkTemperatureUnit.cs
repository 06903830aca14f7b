namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkTemperatureUnit

    /// <summary>
    /// The unit a temperature is given in.
    /// </summary>
    public enum GibbonMlkTemperatureUnit
    {
        /// <summary>
        /// The reading is Celsius: 50 gives 122 Fahrenheit and 323.15 Kelvin.
        /// </summary>
        Celsius,
        Fahrenheit,
        Kelvin
    }

    #endregion
}
