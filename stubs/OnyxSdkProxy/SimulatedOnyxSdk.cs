// Stand-in for the onyx service and the Gibbon MLK device, which are not here: a plain in-process device
// whose state a caller or a test sets and reads through its public members.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using USDKDotNet;
using USDKDotNet.Libs;

namespace OnyxSdkProxy
{
    #region SimulatedOnyxSdk

    public class SimulatedOnyxSdk : IonyxSdk
    {
        #region Device state

        public bool Alive = true;

        public Dictionary<FUNCID_BOARD, string> BoardStrings = new Dictionary<FUNCID_BOARD, string>
        {
            { FUNCID_BOARD.OEM_BOARD_NAME, "Gibbon MLK" },
            { FUNCID_BOARD.BIOS_VERSION, "1.07" },
            { FUNCID_BOARD.SDK_VERSION, "2.3.0" },
            { FUNCID_BOARD.FW_VERSION, "0.42" }
        };

        public string BatterySerialNumber = "GM-BAT-0001";

        public Dictionary<FUNCID_BATTERY, uint> BatteryData = new Dictionary<FUNCID_BATTERY, uint>
        {
            { FUNCID_BATTERY.BATTERY_CYCLECOUNT, 12 },
            { FUNCID_BATTERY.BATTERY_DESIGN_CAPACITY, 5000 },
            { FUNCID_BATTERY.BATTERY_FUll_CHARGE_CAPACITY, 4800 },
            { FUNCID_BATTERY.BATTERY_RELATIVE_STATE_OF_CHARGE_PERCENTAGE, 80 },
            { FUNCID_BATTERY.BATTERY_EXTERNAL_MODE, 0 },
            { FUNCID_BATTERY.BATTERY_CRITICAL_LEVEL, 5 }
        };

        public Dictionary<FUNCID_DEVICE_ENABLE, bool> DeviceEnable =
            System.Enum.GetValues (typeof (FUNCID_DEVICE_ENABLE)).Cast<FUNCID_DEVICE_ENABLE> ()
                  .ToDictionary (id => id, id => false);

        public Dictionary<FUNCID_DEVICE_DATA, byte> DeviceData =
            System.Enum.GetValues (typeof (FUNCID_DEVICE_DATA)).Cast<FUNCID_DEVICE_DATA> ()
                  .ToDictionary (id => id, id => (byte) 0);

        public Dictionary<byte, byte> LedFlashes = new Dictionary<byte, byte> ();

        public uint CpuTemperature = 45;

        public bool LoggingEnabled;

        private string _lastError = string.Empty;

        #endregion

        #region Private helpers

        private OnyxApiStatus Fail (OnyxApiStatus status, string error)
        {
            this._lastError = error;
            return status;
        }

        private OnyxApiStatus Get<TId, TValue> (Dictionary<TId, TValue> values, TId id, ref TValue value)
        {
            if (!values.TryGetValue (id, out var stored))
            {
                return this.Fail (OnyxApiStatus.StatusUnsupportedFeature, "unsupported feature: " + id);
            }

            value = stored;
            return OnyxApiStatus.StatusSucceeded;
        }

        #endregion

        #region IonyxSdk interface

        public bool IsAlive ()
        {
            return this.Alive;
        }

        public OnyxApiStatus OnyxBoardGetString (FUNCID_BOARD id, out StringBuilder value)
        {
            var text = string.Empty;
            var status = this.Get (this.BoardStrings, id, ref text);
            value = new StringBuilder (text);
            return status;
        }

        public OnyxApiStatus OnyxBatteryGetString (FUNCID_BATTERY id, byte index, out StringBuilder value)
        {
            value = new StringBuilder ();
            if (id != FUNCID_BATTERY.BATTERY_SERIAL_NUMBER)
            {
                return this.Fail (OnyxApiStatus.StatusUnsupportedFeature, "unsupported feature: " + id);
            }

            value.Append (this.BatterySerialNumber);
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxBatteryGetData (FUNCID_BATTERY id, byte index, ref uint value)
        {
            return this.Get (this.BatteryData, id, ref value);
        }

        public OnyxApiStatus OnyxBatterySetData (FUNCID_BATTERY id, byte index, uint value)
        {
            if (id == FUNCID_BATTERY.BATTERY_CRITICAL_LEVEL && value > 100)
            {
                return this.Fail (OnyxApiStatus.StatusBadParameter, "bad parameter: critical level " + value + " is over 100");
            }

            this.BatteryData[id] = value;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxDeviceGetEnable (FUNCID_DEVICE_ENABLE id, ref bool value)
        {
            return this.Get (this.DeviceEnable, id, ref value);
        }

        public OnyxApiStatus OnyxDeviceSetEnable (FUNCID_DEVICE_ENABLE id, bool value)
        {
            this.DeviceEnable[id] = value;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxDeviceGetData (FUNCID_DEVICE_DATA id, ref byte value)
        {
            return this.Get (this.DeviceData, id, ref value);
        }

        public OnyxApiStatus OnyxDeviceSetData (FUNCID_DEVICE_DATA id, byte value)
        {
            this.DeviceData[id] = value;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxLEDSetData (FUNCID_LED id, byte index, byte led, byte halfSeconds)
        {
            this.LedFlashes[led] = halfSeconds;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxThermalGetData (byte index, ref uint value)
        {
            value = this.CpuTemperature;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxLogFunctionEnable (bool enable)
        {
            this.LoggingEnabled = enable;
            return OnyxApiStatus.StatusSucceeded;
        }

        public OnyxApiStatus OnyxGetLastError (out StringBuilder error)
        {
            error = new StringBuilder (this._lastError);
            return OnyxApiStatus.StatusSucceeded;
        }

        #endregion
    }

    #endregion
}
