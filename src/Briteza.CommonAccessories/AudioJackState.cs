namespace Briteza.CommonAccessories
{
    #region AudioJackState

    /// <summary>
    /// Whether something is plugged into a device's audio jack.
    /// </summary>
    public enum AudioJackState
    {
        /// <summary>
        /// GetAudioJackState reports this when the headphone enable flag is false.
        /// </summary>
        Plugged,
        Unplugged
    }

    #endregion
}
