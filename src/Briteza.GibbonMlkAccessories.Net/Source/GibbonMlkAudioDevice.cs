namespace Briteza.GibbonMlkAccessories.Net
{
    #region GibbonMlkAudioDevice

    /// <summary>
    /// An audio device of the Gibbon MLK.
    /// </summary>
    public enum GibbonMlkAudioDevice
    {
        /// <summary>
        /// Maps to the internal amp flag, which GibbonMlk stores inverted.
        /// </summary>
        InternalSpeaker,
        ExternalSpeaker
    }

    #endregion
}
