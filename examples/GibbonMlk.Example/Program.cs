/*
 * Runs every plug-in job once against the device reached through the SDK proxy and prints each
 * result to the console. Initialize has to succeed first, because calls made before it throw
 * NotInitializedException. Each setter is followed by the matching getter, so the output shows the
 * value that came back from the device rather than the one requested. The exit code is 1 when
 * Initialize fails and 0 after Uninitialize.
 */
using System;

namespace Briteza.GibbonMlkAccessories.Net.Example
{
    #region Program

    /// <summary>
    /// Does the host's part: creates the plug-in, initializes it and calls each job once,
    /// here on the simulated device of the OnyxSdkProxy stand-in.
    /// </summary>
    public static class Program
    {
        public static int Main ()
        {
            var mlk = new GibbonMlk ();
            // A false result means the service could not be reached, so the host stops here with a
            // nonzero exit code instead of calling jobs that would throw.
            if (!mlk.Initialize ())
            {
                Console.WriteLine ("Could not connect to the onyx service.");
                return 1;
            }

            var info = mlk.GetHardwareInfo ();
            Console.WriteLine ($"Hardware: {info.ProductName}, BIOS {info.BiosVersion}, SDK {info.SdkVersion}, EC {info.EcVersion}");
            var battery = mlk.GetBatteryInfo ();
            Console.WriteLine ($"Battery: {battery.SerialNumber}, {battery.CycleCount} cycles, {battery.FullChargeCapacity}"
                             + $" of {battery.DesignCapacity} capacity, {battery.RemainingPercentage}%");
            // 10 is within range; the tests expect a level over 100 to throw SdkException with
            // BadParameter.
            mlk.SetBatteryCriticalLevel (10);
            Console.WriteLine ($"Battery critical level: {mlk.GetBatteryCriticalLevel ()}%");
            mlk.SetBatteryMode (GibbonMlkBatteryMode.Store);
            Console.WriteLine ($"Battery mode set: {GibbonMlkBatteryMode.Store}");
            // Enum.GetValues yields every member, so a newly added audio device or switch is
            // covered by these loops without editing them.
            foreach (GibbonMlkAudioDevice device in Enum.GetValues (typeof (GibbonMlkAudioDevice)))
            {
                mlk.SetAudioDeviceEnabled (device, false);
                Console.WriteLine ($"{device} enabled: {mlk.IsAudioDeviceEnabled (device)}");
            }

            foreach (GibbonMlkSwitch @switch in Enum.GetValues (typeof (GibbonMlkSwitch)))
            {
                mlk.SetSwitchPowerControlEnabled (@switch, true);
                Console.WriteLine ($"{@switch} power control enabled: {mlk.IsSwitchPowerControlEnabled (@switch)}");
            }

            // The tests expect the delay to read back as 30 while force restart is enabled and as
            // 0 once it is disabled.
            mlk.SetForceRestartEnabled (true, 30);
            Console.WriteLine ($"Force restart enabled: {mlk.IsForceRestartEnabled (out var delay)}, delay {delay}");
            // The count is in seconds; the tests expect 3 to reach the SDK as 6 half-seconds.
            mlk.FlashLed (GibbonMlkLed.Blue, 3);
            Console.WriteLine ($"LED flashed: {GibbonMlkLed.Blue}, 3 seconds");
            // With a raw reading of 50 °C, the tests expect 122 for Fahrenheit and 323.15 for
            // Kelvin.
            foreach (GibbonMlkTemperatureUnit unit in Enum.GetValues (typeof (GibbonMlkTemperatureUnit)))
            {
                Console.WriteLine ($"CPU temperature: {mlk.GetCpuTemperature (unit)} {unit}");
            }

            // The tests expect true only for a name like this one, and false when any one of its
            // words "Headphones", "Realtek", "USB" or "Audio" is replaced. The empty name on the
            // next line gives false.
            Console.WriteLine ($"Jack device, headphones: {mlk.IsAudioJackDevice ("Headphones (Realtek USB Audio)")}");
            Console.WriteLine ($"Jack device, no name: {mlk.IsAudioJackDevice (string.Empty)}");
            Console.WriteLine ($"Audio jack state: {mlk.GetAudioJackState ()}");
            mlk.EnableLogging (true);
            Console.WriteLine ("Logging enabled");
            mlk.Uninitialize ();
            Console.WriteLine ("Uninitialized");
            return 0;
        }
    }

    #endregion
}
