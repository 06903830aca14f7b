/*
 * Wraps a device vendor SDK so that callers can query and control hardware information, battery
 * settings, audio amplifiers, power switches, restart delays, LEDs, CPU temperature and headphone
 * jack state. Each public operation first obtains a live SDK client through TryGetClientSdk,
 * translates its own enum or value into the SDK's form, makes one or more SDK calls, and passes
 * each returned status to ThrowForUnsuccessful, which turns any non-success into an SdkException.
 * Initialize must succeed before any other call, because TryGetClientSdk throws
 * NotInitializedException while the _initialized flag is false. The SDK client is cached in
 * _client and replaced whenever it stops reporting itself alive.
 */
using System;
using System.Linq;
using System.Text;
using Briteza.CommonAccessories;
using USDKDotNet;
using USDKDotNet.Libs;
using AudioJackState = Briteza.CommonAccessories.AudioJackState;

namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlk

    /// <summary>
    /// An implementation of the <see cref="IGibbonMlk"/> interface.
    /// </summary>
    public class GibbonMlk : IGibbonMlk, IAudioJackProvider
    {
        #region Private helpers

        /// <summary>
        /// Maps InternalSpeaker to the internal amplifier, and every other device value to the
        /// speaker amplifier.
        /// </summary>
        private FUNCID_DEVICE_ENABLE ToSdkDevice (GibbonMlkAudioDevice device)
        {
            if (device == GibbonMlkAudioDevice.InternalSpeaker)
            {
                return FUNCID_DEVICE_ENABLE.FUNCID_DEVICE_ENABLE_INTERNAL_AMP;
            }

            return FUNCID_DEVICE_ENABLE.FUNCID_DEVICE_ENABLE_SPEAKER_AMP;
        }

        #endregion

        #region IGibbonMlk interface

        /* This is on purpose not public since we don't want clients
         * to read the fields directly, but use the SDK through this example plugin. */
        private class GibbonMlkInfo : IGibbonMlkInfo
        {
            /// <summary>
            /// Immutable snapshot of the four board strings, filled once by GetHardwareInfo.
            /// </summary>
            public GibbonMlkInfo (string productName, string biosVersion, string sdkVersion, string ecVersion)
            {
                ProductName = productName;
                BiosVersion = biosVersion;
                SdkVersion = sdkVersion;
                EcVersion = ecVersion;
            }

            public string ProductName { get; }
            public string BiosVersion { get; }
            public string SdkVersion { get; }
            public string EcVersion { get; }
        }

        /* This is on purpose not public since we don't want clients
         * to read the fields directly, but use the SDK through this example plugin. */
        private class GibbonMlkBatteryInfo : IGibbonMlkBatteryInfo
        {
            /// <summary>
            /// Immutable snapshot of battery values, filled once by GetBatteryInfo.
            /// </summary>
            public GibbonMlkBatteryInfo (string serialNumber, uint cycleCount, uint designCapacity,
                                         uint fullChargeCapacity, uint remainingPercentage)
            {
                SerialNumber = serialNumber;
                CycleCount = cycleCount;
                DesignCapacity = designCapacity;
                FullChargeCapacity = fullChargeCapacity;
                RemainingPercentage = remainingPercentage;
            }

            public string SerialNumber { get; }
            public uint CycleCount { get; }
            public uint DesignCapacity { get; }
            public uint FullChargeCapacity { get; }
            public uint RemainingPercentage { get; }
        }

        /// <summary>
        /// Reads four board strings in turn: name, BIOS, SDK and firmware version. If any call
        /// fails, the exception propagates, so callers never receive a partly filled info object.
        /// </summary>
        public IGibbonMlkInfo GetHardwareInfo ()
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            // Captures sdk from the enclosing method, so each string costs one SDK round trip.
            string GetBoardString (FUNCID_BOARD value)
            {
                this.ThrowForUnsuccessful (sdk.OnyxBoardGetString (value, out var outString));
                return outString.ToString ();
            }

            return new GibbonMlkInfo (GetBoardString (FUNCID_BOARD.OEM_BOARD_NAME),
                                      GetBoardString (FUNCID_BOARD.BIOS_VERSION),
                                      GetBoardString (FUNCID_BOARD.SDK_VERSION),
                                      GetBoardString (FUNCID_BOARD.FW_VERSION));
        }

        /// <summary>
        /// Reads the serial number and four numeric values from battery index 0, one SDK call each.
        /// The first failing call throws and ends the method.
        /// </summary>
        public IGibbonMlkBatteryInfo GetBatteryInfo ()
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            string GetBatterySerial ()
            {
                this.ThrowForUnsuccessful (sdk
                                          .OnyxBatteryGetString (FUNCID_BATTERY.BATTERY_SERIAL_NUMBER, 0, out var str));
                return str.ToString ();
            }

            uint GetBatteryData (FUNCID_BATTERY value)
            {
                var data = 0u;
                this.ThrowForUnsuccessful (sdk.OnyxBatteryGetData (value, 0, ref data));
                return data;
            }

            return new GibbonMlkBatteryInfo (GetBatterySerial (), GetBatteryData (FUNCID_BATTERY.BATTERY_CYCLECOUNT),
                                             GetBatteryData (FUNCID_BATTERY.BATTERY_DESIGN_CAPACITY),
                                             GetBatteryData (FUNCID_BATTERY.BATTERY_FUll_CHARGE_CAPACITY),
                                             GetBatteryData (FUNCID_BATTERY
                                                            .BATTERY_RELATIVE_STATE_OF_CHARGE_PERCENTAGE));
        }

        /// <summary>
        /// Writes the external battery mode code for battery 0: Normal is 0, Store is 1 and
        /// FullChargeUnlimited is 2.
        /// </summary>
        public void SetBatteryMode (GibbonMlkBatteryMode mode)
        {
            ushort ToSdkBatteryMode ()
            {
                switch (mode)
                {
                case GibbonMlkBatteryMode.Normal:
                    return 0;
                case GibbonMlkBatteryMode.Store:
                    return 1;
                case GibbonMlkBatteryMode.FullChargeUnlimited:
                    return 2;
                // Any enum value not listed falls back to Normal (0) rather than throwing.
                default:
                    return 0;
                }
            }

            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            this.ThrowForUnsuccessful (sdk
                                      .OnyxBatterySetData (FUNCID_BATTERY.BATTERY_EXTERNAL_MODE, 0, ToSdkBatteryMode ()));
        }

        /// <summary>
        /// Writes the level unchanged to battery 0; the range the device accepts is checked only by
        /// the SDK, through the status it returns.
        /// </summary>
        public void SetBatteryCriticalLevel (ushort level)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            this.ThrowForUnsuccessful (sdk
                                      .OnyxBatterySetData (FUNCID_BATTERY.BATTERY_CRITICAL_LEVEL, 0, level));
        }

        /// <summary>
        /// The SDK returns a uint, and Convert.ToUInt16 throws OverflowException if the reading is
        /// above 65535.
        /// </summary>
        public ushort GetBatteryCriticalLevel ()
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            uint value = 0;
            this.ThrowForUnsuccessful (sdk
                                      .OnyxBatteryGetData (FUNCID_BATTERY.BATTERY_CRITICAL_LEVEL, 0, ref value));
            return Convert.ToUInt16 (value);
        }

        /// <summary>
        /// Passes the inverse of enabled to the SDK, so enabled=true sends false.
        /// IsAudioDeviceEnabled inverts the reading in the same way, so the two methods agree.
        /// </summary>
        public void SetAudioDeviceEnabled (GibbonMlkAudioDevice device, bool enabled)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            this.ThrowForUnsuccessful (sdk.OnyxDeviceSetEnable (this.ToSdkDevice(device), !enabled));
        }

        public bool IsAudioDeviceEnabled (GibbonMlkAudioDevice device)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            var outValue = false;
            this.ThrowForUnsuccessful (sdk.OnyxDeviceGetEnable (this.ToSdkDevice(device), ref outValue));
            // Inverted to match the inversion in SetAudioDeviceEnabled.
            return !outValue;
        }

        /// <summary>
        /// Wifi selects the S3 WiFi power-control item; any other switch selects the S3 modem item.
        /// </summary>
        public void SetSwitchPowerControlEnabled (GibbonMlkSwitch @switch, bool enabled)
        {
            FUNCID_DEVICE_DATA ToSdkSwitch ()
            {
                if (@switch == GibbonMlkSwitch.Wifi)
                {
                    return FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3WIFI;
                }

                return FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3MODEM;
            }

            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            // Convert.ToByte on a bool writes 1 for true and 0 for false.
            this.ThrowForUnsuccessful (sdk.OnyxDeviceSetData (ToSdkSwitch (), Convert.ToByte (enabled)));
        }

        public bool IsSwitchPowerControlEnabled (GibbonMlkSwitch @switch)
        {
            FUNCID_DEVICE_DATA ToSdkSwitch ()
            {
                if (@switch == GibbonMlkSwitch.Wifi)
                {
                    return FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3WIFI;
                }

                return FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3MODEM;
            }

            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            byte value = 0;
            this.ThrowForUnsuccessful (sdk.OnyxDeviceGetData (ToSdkSwitch (), ref value));
            // Any nonzero byte reads back as true.
            return Convert.ToBoolean (value);
        }

        /// <summary>
        /// A delay of 0 means disabled, so disabling writes 0 no matter what delay is given. For
        /// example, (true, 30) writes 30. Convert.ToByte throws OverflowException for delays above
        /// 255.
        /// </summary>
        public void SetForceRestartEnabled (bool enabled, ushort delay)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            this.ThrowForUnsuccessful (sdk
                                      .OnyxDeviceSetData (
                                                          FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_FORCE_RESTART_TIMEDELAY,
                                                          Convert.ToByte (enabled ? delay : 0)));
        }

        /// <summary>
        /// Reverses SetForceRestartEnabled: a stored byte of 0 means disabled, and any other value
        /// is both the delay and "enabled".
        /// </summary>
        public bool IsForceRestartEnabled (out ushort delay)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            byte value = 0;
            this.ThrowForUnsuccessful (sdk.OnyxDeviceGetData (
                                                                 FUNCID_DEVICE_DATA.FUNCID_DEVICE_DATA_FORCE_RESTART_TIMEDELAY,
                                                                 ref value));
            delay = Convert.ToUInt16 (value);
            return delay != 0;
        }

        /// <summary>
        /// Maps the LED colour to an SDK index (White 0, Blue 1, Orange 2, anything else 0) and
        /// asks the SDK to flash it.
        /// </summary>
        public void FlashLed (GibbonMlkLed led, int count)
        {
            byte ToSdkLed ()
            {
                switch (led)
                {
                case GibbonMlkLed.White:
                    return 0;
                case GibbonMlkLed.Blue:
                    return 1;
                case GibbonMlkLed.Orange:
                    return 2;
                default:
                    return 0;
                }
            }

            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            // Multiply by two since the SDK uses half-seconds but the IGibbonMlk uses seconds.
            this.ThrowForUnsuccessful (sdk
                                      .OnyxLEDSetData (FUNCID_LED.FUNCID_LED_CHECK_LED_STATUS, 0, ToSdkLed (),
                                                       Convert.ToByte (count * 2)));
        }

        /// <summary>
        /// Reads thermal sensor 0, treats the raw integer as Celsius, and converts it. For example,
        /// 50 gives 122 °F or 323.15 K.
        /// </summary>
        public float GetCpuTemperature (GibbonMlkTemperatureUnit unit)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            uint value = 0;
            this.ThrowForUnsuccessful (sdk.OnyxThermalGetData (0, ref value));

            switch (unit)
            {
            case GibbonMlkTemperatureUnit.Celsius:
                return value;
            case GibbonMlkTemperatureUnit.Fahrenheit:
                return value * 1.8F + 32;
            case GibbonMlkTemperatureUnit.Kelvin:
                return value + 273.15F;
            // Any unknown unit returns the Celsius value.
            default:
                return value;
            }
        }


        /// <summary>
        /// Gate checked by TryGetClientSdk; set only by Initialize.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Idempotent. Once initialized, later calls return true without contacting the SDK.
        /// </summary>
        public bool Initialize ()
        {
            if (this._initialized)
            {
                return true;
            }

            try
            {
                // Set before TryGetClientSdk, because that method throws NotInitializedException
                // while the flag is false.
                this._initialized = true;

                if (!this.TryGetClientSdk (out var sdk))
                {
                    throw new CouldNotConnectException ();
                }

                // Turns SDK function logging off as a first real call, which also proves that the
                // connection works.
                this.ThrowForUnsuccessful (sdk.OnyxLogFunctionEnable (false));
            }
            catch (Exception)
            {
                // Any exception, including a connection failure or an SDK error, is swallowed
                // here, and the plugin stays uninitialized, so Initialize returns false instead of
                // throwing.
                this._initialized = false;
            }

            return this._initialized;
        }

        /// <summary>
        /// Leaves _initialized and the cached client unchanged.
        /// </summary>
        public void Uninitialize ()
        {
            // Since we don't need to call anything on SDK level, just return.
        }

        public void EnableLogging (bool enable)
        {
            if (!this.TryGetClientSdk (out var sdk))
            {
                throw new CouldNotConnectException ();
            }

            this.ThrowForUnsuccessful (sdk.OnyxLogFunctionEnable (enable));
        }


        /// <summary>
        /// Cached SDK channel. It is reused while IsAlive reports true, set to null when it is
        /// found dead, and refilled from the proxy singleton.
        /// </summary>
        private OnyxSdkProxy.IonyxSdk _client;

        /// <summary>
        /// Tries to get an instance of the <see cref="OnyxSdkProxy.IonyxSdk"/> interface from the SDK proxy.
        /// </summary>
        /// <remarks>
        /// Throws <see cref="NotInitializedException"/> if the plugin is not initialized.
        /// </remarks>
        /// <param name="client">An instance to the <see cref="OnyxSdkProxy.IonyxSdk"/> interface.</param>
        /// <returns>A bool indicating whether our client is a valid <see cref="OnyxSdkProxy.IonyxSdk"/> instance.</returns>
        private bool TryGetClientSdk (out OnyxSdkProxy.IonyxSdk client)
        {
            client = null;

            if (!this._initialized)
            {
                throw new NotInitializedException ();
            }


            // Fast path: the cached channel is returned without a new connection check.
            if (this._client != null && this._client.IsAlive ())
            {
                client = this._client;
                return true;
            }

            // Clears the stale channel first, so that if the connection check fails, _client stays
            // null.
            this._client = null;
            if (!OnyxSdkProxy.SdkProxy.Instance.CheckConnectionValid ())
            {
                return false;
            }

            this._client = OnyxSdkProxy.SdkProxy.Instance.Channel;
            client = this._client;
            return true;
        }


        /// <summary>
        /// Translates three known SDK failure statuses to GibbonMlkSdkError values. Any other
        /// non-success status maps to None. The exception message is the SDK's last error text.
        /// </summary>
        private void ThrowForUnsuccessful (OnyxApiStatus status)
        {
            GibbonMlkSdkError ToMlkError ()
            {
                switch (status)
                {
                case OnyxApiStatus.StatusBadParameter:
                    return GibbonMlkSdkError.BadParameter;
                case OnyxApiStatus.StatusProviderNotEnabled:
                    return GibbonMlkSdkError.ProviderNotEnabled;
                case OnyxApiStatus.StatusUnsupportedFeature:
                    return GibbonMlkSdkError.UnsupportedFeature;
                default:
                    return GibbonMlkSdkError.None;
                }
            }

            if (status != OnyxApiStatus.StatusSucceeded)
            {
                var error = new StringBuilder (255);
                // If no client is cached, the null-conditional skips the call, and the message is
                // the text of the empty builder.
                this._client?.OnyxGetLastError (out error);
                throw new SdkException (ToMlkError (), error.ToString ());
            }
        }

        /// <summary>
        /// Raised by every public operation when TryGetClientSdk reports that no valid connection
        /// exists, carrying the CommunicationFailed error.
        /// </summary>
        private class CouldNotConnectException : SdkException
        {
            public CouldNotConnectException () : base (GibbonMlkSdkError.CommunicationFailed,
                                                        "could not connect to onyx service")
            {
            }
        }


        /// <summary>
        /// Decides whether a device name belongs to the headphone jack. The connection check runs
        /// first, so a missing connection throws even for an empty name. A null or empty name
        /// returns false.
        /// </summary>
        public bool IsAudioJackDevice(string deviceName)
        {
            if (!this.TryGetClientSdk(out var sdk))
            {
                throw new CouldNotConnectException();
            }

            if (string.IsNullOrEmpty(deviceName))
                return false;
            else
            {
                // Lower-casing makes the keyword match case-insensitive; ToLower uses the current
                // culture.
                string deviceNameLower = deviceName.ToLower();

                // Gibbon MLK Audio Jack contains (upper/lower cases): headphones | realtek | usb | audio
                var gibbonHeadphonesKeyEnumerable = new[] { "headphones", "realtek", "usb", "audio" };
                // All four keywords must appear. "Headphones (Realtek USB Audio)" matches, while
                // "Speakers (Realtek USB Audio)" does not, because it lacks "headphones".
                return gibbonHeadphonesKeyEnumerable.All(gibbonHeadphonesKeyword => deviceNameLower.Contains(gibbonHeadphonesKeyword));
            }

        }

        public AudioJackState GetAudioJackState()
        {
            if (!this.TryGetClientSdk(out var sdk))
            {
                throw new CouldNotConnectException();
            }

            var outValue = false;
            // Reads the enable flag of the headphone device through the same call that
            // IsAudioDeviceEnabled uses.
            this.ThrowForUnsuccessful(sdk.OnyxDeviceGetEnable(FUNCID_DEVICE_ENABLE.FUNCID_DEVICE_ENABLE_HEADPHONE, ref outValue));

            // A false flag is reported as Plugged and true as Unplugged, the same inverted reading
            // used for the amplifiers.
            if (!outValue)
                return AudioJackState.Plugged;
            return AudioJackState.Unplugged;
        }

        #endregion
    }

    #endregion
}
