// Stand-in for the Onyx SDK's USDKDotNet (vendor code that no registry serves): the function ids that
// GibbonMlk passes to the SDK, with only the members it names, spelled as it spells them.
namespace USDKDotNet.Libs
{
    #region Function ids

    public enum FUNCID_BOARD
    {
        OEM_BOARD_NAME,
        BIOS_VERSION,
        SDK_VERSION,
        FW_VERSION
    }

    public enum FUNCID_BATTERY
    {
        BATTERY_SERIAL_NUMBER,
        BATTERY_CYCLECOUNT,
        BATTERY_DESIGN_CAPACITY,
        BATTERY_FUll_CHARGE_CAPACITY,
        BATTERY_RELATIVE_STATE_OF_CHARGE_PERCENTAGE,
        BATTERY_EXTERNAL_MODE,
        BATTERY_CRITICAL_LEVEL
    }

    public enum FUNCID_DEVICE_ENABLE
    {
        FUNCID_DEVICE_ENABLE_INTERNAL_AMP,
        FUNCID_DEVICE_ENABLE_SPEAKER_AMP,
        FUNCID_DEVICE_ENABLE_HEADPHONE
    }

    public enum FUNCID_DEVICE_DATA
    {
        FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3WIFI,
        FUNCID_DEVICE_DATA_POWERCONTROL_FROM_S3MODEM,
        FUNCID_DEVICE_DATA_FORCE_RESTART_TIMEDELAY
    }

    public enum FUNCID_LED
    {
        FUNCID_LED_CHECK_LED_STATUS
    }

    #endregion
}
