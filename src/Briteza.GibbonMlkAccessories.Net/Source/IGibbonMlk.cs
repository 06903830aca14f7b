namespace Briteza.GibbonMlkAccessories.Net
{
    #region IGibbonMlk

    /// <summary>
    /// Drives the hardware of a Gibbon MLK device.
    /// </summary>
    public interface IGibbonMlk
    {
        IGibbonMlkInfo GetHardwareInfo ();

        IGibbonMlkBatteryInfo GetBatteryInfo ();

        void SetBatteryMode (GibbonMlkBatteryMode mode);

        /// <summary>
        /// A level over 100 fails on the simulated device with BadParameter.
        /// </summary>
        void SetBatteryCriticalLevel (ushort level);

        ushort GetBatteryCriticalLevel ();

        /// <summary>
        /// Stored inverted in the SDK enable flag: false sets it true.
        /// </summary>
        void SetAudioDeviceEnabled (GibbonMlkAudioDevice device, bool enabled);

        bool IsAudioDeviceEnabled (GibbonMlkAudioDevice device);

        void SetSwitchPowerControlEnabled (GibbonMlkSwitch @switch, bool enabled);

        bool IsSwitchPowerControlEnabled (GibbonMlkSwitch @switch);

        void SetForceRestartEnabled (bool enabled, ushort delay);

        /// <summary>
        /// The delay is 0 whenever restart is disabled.
        /// </summary>
        bool IsForceRestartEnabled (out ushort delay);

        /// <summary>
        /// Flashes the LED for the given count of seconds.
        /// </summary>
        void FlashLed (GibbonMlkLed led, int count);

        float GetCpuTemperature (GibbonMlkTemperatureUnit unit);

        /// <summary>
        /// Connects to the onyx service; false when it can't be reached.
        /// </summary>
        bool Initialize ();

        void Uninitialize ();

        void EnableLogging (bool enable);
    }

    #endregion
}
