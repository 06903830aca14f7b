// Stand-in for the Onyx SDK's OnyxSdkProxy (vendor code that no registry serves): hands out the channel
// to the onyx service, here the in-process SimulatedOnyxSdk.
namespace OnyxSdkProxy
{
    #region SdkProxy

    public class SdkProxy
    {
        public static SdkProxy Instance { get; } = new SdkProxy ();

        public IonyxSdk Channel { get; } = new SimulatedOnyxSdk ();

        public bool CheckConnectionValid ()
        {
            return this.Channel.IsAlive ();
        }
    }

    #endregion
}
