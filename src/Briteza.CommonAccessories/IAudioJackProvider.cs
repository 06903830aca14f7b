namespace Briteza.CommonAccessories
{
    #region IAudioJackProvider

    /// <summary>
    /// A device that has an audio jack.
    /// </summary>
    public interface IAudioJackProvider
    {
        /// <summary>
        /// In GibbonMlk, true only when the name holds all four keywords.
        /// </summary>
        bool IsAudioJackDevice (string deviceName);

        AudioJackState GetAudioJackState ();
    }

    #endregion
}
