/*
 * Checks GibbonMlk against the simulated device that SdkProxy.Instance hands out. Each test builds
 * a fresh, initialized GibbonMlk and drives one job. It then reads or presets the device's public
 * fields and dictionaries directly, to see which values reach the SDK and how they come back.
 * Because every test shares that one device, most tests that change its state put it back
 * afterwards, some in a finally block so that a failed assertion cannot leak the change. The
 * Errors region covers NotInitializedException and the SdkException error codes and messages.
 */
using Briteza.CommonAccessories;
using OnyxSdkProxy;
using USDKDotNet.Libs;
using static USDKDotNet.Libs.FUNCID_BATTERY;
using static USDKDotNet.Libs.FUNCID_BOARD;
using static USDKDotNet.Libs.FUNCID_DEVICE_DATA;
using static USDKDotNet.Libs.FUNCID_DEVICE_ENABLE;
using Xunit;

namespace Briteza.GibbonMlkAccessories.Net.Tests
{
    #region GibbonMlkTests

    /* The simulated device is one shared instance, so all tests stay in this one class,
     * which xunit runs one test at a time. */
    public class GibbonMlkTests
    {
        /// <summary>
        /// The cast holds only because SdkProxy's Channel is a SimulatedOnyxSdk. Every test
        /// instance gets this field anew, but all of them point at the same device.
        /// </summary>
        private readonly SimulatedOnyxSdk _device = (SimulatedOnyxSdk) SdkProxy.Instance.Channel;

        /// <summary>
        /// Asserting on Initialize makes a failed connection fail the test at this point, rather
        /// than later with a confusing NotInitializedException.
        /// </summary>
        private GibbonMlk CreateInitialized ()
        {
            var mlk = new GibbonMlk ();
            Assert.True (mlk.Initialize ());
            return mlk;
        }

        #region Jobs

        [Fact]
        public void InitializeConnectsAndTurnsLoggingOff ()
        {
            // Logging is switched on first so that the assertion proves Initialize turned it off,
            // since off is also the device's default.
            this._device.LoggingEnabled = true;
            var mlk = this.CreateInitialized ();

            Assert.False (this._device.LoggingEnabled);
            mlk.Uninitialize ();
        }

        [Fact]
        public void EnableLoggingReachesTheDevice ()
        {
            var mlk = this.CreateInitialized ();

            mlk.EnableLogging (true);

            Assert.True (this._device.LoggingEnabled);
            // Turned back off so that later tests see the default.
            mlk.EnableLogging (false);
        }

        [Fact]
        public void GetHardwareInfoReadsTheBoardStrings ()
        {
            var info = this.CreateInitialized ().GetHardwareInfo ();
            var board = this._device.BoardStrings;

            Assert.Equal (board[OEM_BOARD_NAME], info.ProductName);
            Assert.Equal (board[BIOS_VERSION], info.BiosVersion);
            Assert.Equal (board[SDK_VERSION], info.SdkVersion);
            Assert.Equal (board[FW_VERSION], info.EcVersion);
        }

        [Fact]
        public void GetBatteryInfoReadsTheBattery ()
        {
            var info = this.CreateInitialized ().GetBatteryInfo ();
            var data = this._device.BatteryData;

            Assert.Equal (this._device.BatterySerialNumber, info.SerialNumber);
            Assert.Equal (data[BATTERY_CYCLECOUNT], info.CycleCount);
            Assert.Equal (data[BATTERY_DESIGN_CAPACITY], info.DesignCapacity);
            Assert.Equal (data[BATTERY_FUll_CHARGE_CAPACITY], info.FullChargeCapacity);
            Assert.Equal (data[BATTERY_RELATIVE_STATE_OF_CHARGE_PERCENTAGE], info.RemainingPercentage);
        }

        /// <summary>
        /// The expected numbers are the raw values stored under BATTERY_EXTERNAL_MODE: Normal 0,
        /// Store 1 and FullChargeUnlimited 2. The trailing line resets the mode to 0.
        /// </summary>
        [Theory]
        [InlineData (GibbonMlkBatteryMode.Store, 1u)]
        [InlineData (GibbonMlkBatteryMode.FullChargeUnlimited, 2u)]
        [InlineData (GibbonMlkBatteryMode.Normal, 0u)]
        public void SetBatteryModeStoresTheSdkMode (GibbonMlkBatteryMode mode, uint expected)
        {
            this.CreateInitialized ().SetBatteryMode (mode);

            Assert.Equal (expected, this._device.BatteryData[BATTERY_EXTERNAL_MODE]);
            this._device.BatteryData[BATTERY_EXTERNAL_MODE] = 0;
        }

        [Fact]
        public void BatteryCriticalLevelIsSetAndReadBack ()
        {
            var mlk = this.CreateInitialized ();
            // The current level (5 by default) is saved so that it can be restored at the end. The
            // value 15 is stored on the device as the uint 15u and read back as the ushort 15.
            var before = mlk.GetBatteryCriticalLevel ();

            mlk.SetBatteryCriticalLevel (15);

            Assert.Equal (15u, this._device.BatteryData[BATTERY_CRITICAL_LEVEL]);
            Assert.Equal (15, mlk.GetBatteryCriticalLevel ());
            mlk.SetBatteryCriticalLevel (before);
        }

        /// <summary>
        /// The SDK flag is the inverse of "enabled": disabling a device stores true and enabling it
        /// stores false.
        /// </summary>
        [Theory]
        [InlineData (GibbonMlkAudioDevice.InternalSpeaker, FUNCID_DEVICE_ENABLE_INTERNAL_AMP)]
        [InlineData (GibbonMlkAudioDevice.ExternalSpeaker, FUNCID_DEVICE_ENABLE_SPEAKER_AMP)]
        public void AudioDeviceEnabledIsTheInvertedSdkFlag (GibbonMlkAudioDevice device, FUNCID_DEVICE_ENABLE id)
        {
            var mlk = this.CreateInitialized ();

            mlk.SetAudioDeviceEnabled (device, false);
            Assert.True (this._device.DeviceEnable[id]);
            Assert.False (mlk.IsAudioDeviceEnabled (device));

            mlk.SetAudioDeviceEnabled (device, true);
            Assert.False (this._device.DeviceEnable[id]);
            Assert.True (mlk.IsAudioDeviceEnabled (device));
        }

        /// <summary>
        /// On the device, enabled power control is the byte 1 and disabled is 0.
        /// </summary>
        [Theory]
        [InlineData (GibbonMlkSwitch.Wifi, FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3WIFI)]
        [InlineData (GibbonMlkSwitch.Modem, FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3MODEM)]
        public void SwitchPowerControlIsSetAndReadBack (GibbonMlkSwitch @switch, FUNCID_DEVICE_DATA id)
        {
            var mlk = this.CreateInitialized ();

            mlk.SetSwitchPowerControlEnabled (@switch, true);
            Assert.Equal (1, this._device.DeviceData[id]);
            Assert.True (mlk.IsSwitchPowerControlEnabled (@switch));

            mlk.SetSwitchPowerControlEnabled (@switch, false);
            Assert.Equal (0, this._device.DeviceData[id]);
            Assert.False (mlk.IsSwitchPowerControlEnabled (@switch));
        }

        [Fact]
        public void ForceRestartKeepsTheDelayOnlyWhileEnabled ()
        {
            var mlk = this.CreateInitialized ();

            // With force restart enabled, the delay of 30 must be stored under
            // FORCE_RESTART_TIMEDELAY and read back. Once it is disabled, the result is false and
            // the out delay is 0, even though 30 is passed again.
            mlk.SetForceRestartEnabled (true, 30);
            Assert.Equal (30, this._device.DeviceData[FUNCID_DEVICE_DATA_FORCE_RESTART_TIMEDELAY]);
            Assert.True (mlk.IsForceRestartEnabled (out var delay));
            Assert.Equal (30, delay);

            mlk.SetForceRestartEnabled (false, 30);
            Assert.False (mlk.IsForceRestartEnabled (out delay));
            Assert.Equal (0, delay);
        }

        [Theory]
        [InlineData (GibbonMlkLed.White, 0)]
        [InlineData (GibbonMlkLed.Blue, 1)]
        [InlineData (GibbonMlkLed.Orange, 2)]
        public void FlashLedGivesTheSdkLedHalfSeconds (GibbonMlkLed led, byte sdkLed)
        {
            // Cleared so that the assertion cannot see an entry left by an earlier theory row.
            this._device.LedFlashes.Clear ();

            this.CreateInitialized ().FlashLed (led, 3);

            // 3 seconds times 2 gives 6 half-seconds, stored under the SDK LED byte: White 0, Blue
            // 1 and Orange 2.
            Assert.Equal (6, this._device.LedFlashes[sdkLed]);
        }

        [Theory]
        [InlineData (GibbonMlkTemperatureUnit.Celsius, 50F)]
        [InlineData (GibbonMlkTemperatureUnit.Fahrenheit, 122F)]
        [InlineData (GibbonMlkTemperatureUnit.Kelvin, 323.15F)]
        public void GetCpuTemperatureConvertsTheUnit (GibbonMlkTemperatureUnit unit, float expected)
        {
            // The raw reading is fixed at 50 so that the expectations are exact: 50 * 9 / 5 + 32 =
            // 122 and 50 + 273.15 = 323.15. A precision of 3 decimals absorbs float rounding. The
            // old reading is restored afterwards.
            var before = this._device.CpuTemperature;
            this._device.CpuTemperature = 50;

            Assert.Equal (expected, this.CreateInitialized ().GetCpuTemperature (unit), 3);
            this._device.CpuTemperature = before;
        }

        /// <summary>
        /// Each false row changes exactly one word of the true name ("Speakers", "Intel", "HD",
        /// "Sound"). The empty name must also give false rather than throw.
        /// </summary>
        [Theory]
        [InlineData ("Headphones (Realtek USB Audio)", true)]
        [InlineData ("Speakers (Realtek USB Audio)", false)]
        [InlineData ("Headphones (Intel USB Audio)", false)]
        [InlineData ("Headphones (Realtek HD Audio)", false)]
        [InlineData ("Headphones (Realtek USB Sound)", false)]
        [InlineData ("", false)]
        public void IsAudioJackDeviceNeedsAllFourKeywords (string deviceName, bool expected)
        {
            Assert.Equal (expected, this.CreateInitialized ().IsAudioJackDevice (deviceName));
        }

        [Fact]
        public void GetAudioJackStateIsTheInvertedHeadphoneFlag ()
        {
            var mlk = this.CreateInitialized ();

            // A set headphone flag means Unplugged and a cleared one means Plugged; the test ends
            // on false, which is the device default.
            this._device.DeviceEnable[FUNCID_DEVICE_ENABLE_HEADPHONE] = true;
            Assert.Equal (AudioJackState.Unplugged, mlk.GetAudioJackState ());

            this._device.DeviceEnable[FUNCID_DEVICE_ENABLE_HEADPHONE] = false;
            Assert.Equal (AudioJackState.Plugged, mlk.GetAudioJackState ());
        }

        #endregion

        #region Errors

        [Fact]
        public void CallsBeforeInitializeThrowNotInitialized ()
        {
            // No Initialize call is made, so even a read-only job must throw.
            Assert.Throws<NotInitializedException> (() => new GibbonMlk ().GetCpuTemperature (GibbonMlkTemperatureUnit.Celsius));
        }

        [Fact]
        public void AnUnreachableServiceFailsInitializeAndCalls ()
        {
            // This instance is initialized while the device is still alive. After the device goes
            // down, a new Initialize must return false, and calls on the already initialized
            // instance must throw CommunicationFailed, an error that has no OnyxApiStatus
            // counterpart. The finally block revives the device for later tests.
            var mlk = this.CreateInitialized ();
            this._device.Alive = false;
            try
            {
                Assert.False (new GibbonMlk ().Initialize ());
                var exception = Assert.ThrowsAny<SdkException> (() => mlk.GetBatteryCriticalLevel ());
                Assert.Equal (GibbonMlkSdkError.CommunicationFailed, exception.Error);
            }
            finally
            {
                this._device.Alive = true;
            }
        }

        [Fact]
        public void ACriticalLevelOver100ThrowsBadParameterWithTheLastError ()
        {
            var mlk = this.CreateInitialized ();

            // 101 is the smallest level over 100. The exception message is expected to equal the
            // device's last-error text, so it must be taken from OnyxGetLastError.
            var exception = Assert.Throws<SdkException> (() => mlk.SetBatteryCriticalLevel (101));

            Assert.Equal (GibbonMlkSdkError.BadParameter, exception.Error);
            this._device.OnyxGetLastError (out var lastError);
            Assert.Equal (lastError.ToString (), exception.Message);
        }

        [Fact]
        public void AMissingBoardStringThrowsUnsupportedFeature ()
        {
            var mlk = this.CreateInitialized ();
            var bios = this._device.BoardStrings[BIOS_VERSION];
            // Removing BIOS_VERSION makes the device answer "unsupported feature" for that one
            // string, which must surface as UnsupportedFeature. The finally block restores the
            // string.
            this._device.BoardStrings.Remove (BIOS_VERSION);
            try
            {
                var exception = Assert.Throws<SdkException> (() => mlk.GetHardwareInfo ());
                Assert.Equal (GibbonMlkSdkError.UnsupportedFeature, exception.Error);
            }
            finally
            {
                this._device.BoardStrings[BIOS_VERSION] = bios;
            }
        }

        #endregion
    }

    #endregion
}
