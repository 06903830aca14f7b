// Stand-in for the Onyx SDK's OnyxSdkProxy (vendor code that no registry serves): the channel to the
// onyx service, with only the calls that GibbonMlk makes.
using System.Text;
using USDKDotNet;
using USDKDotNet.Libs;

namespace OnyxSdkProxy
{
    #region IonyxSdk

    public interface IonyxSdk
    {
        bool IsAlive ();

        OnyxApiStatus OnyxBoardGetString (FUNCID_BOARD id, out StringBuilder value);

        OnyxApiStatus OnyxBatteryGetString (FUNCID_BATTERY id, byte index, out StringBuilder value);

        OnyxApiStatus OnyxBatteryGetData (FUNCID_BATTERY id, byte index, ref uint value);

        OnyxApiStatus OnyxBatterySetData (FUNCID_BATTERY id, byte index, uint value);

        OnyxApiStatus OnyxDeviceGetEnable (FUNCID_DEVICE_ENABLE id, ref bool value);

        OnyxApiStatus OnyxDeviceSetEnable (FUNCID_DEVICE_ENABLE id, bool value);

        OnyxApiStatus OnyxDeviceGetData (FUNCID_DEVICE_DATA id, ref byte value);

        OnyxApiStatus OnyxDeviceSetData (FUNCID_DEVICE_DATA id, byte value);

        OnyxApiStatus OnyxLEDSetData (FUNCID_LED id, byte index, byte led, byte halfSeconds);

        OnyxApiStatus OnyxThermalGetData (byte index, ref uint value);

        OnyxApiStatus OnyxLogFunctionEnable (bool enable);

        OnyxApiStatus OnyxGetLastError (out StringBuilder error);
    }

    #endregion
}
