using System;

namespace Briteza.GibbonMlkAccessories.Net
{
    #region SdkException

    /// <summary>
    /// Thrown when a call to the SDK did not succeed.
    /// </summary>
    public class SdkException : Exception
    {
        /// <summary>
        /// The message holds the SDK's last error text, as the tests check.
        /// </summary>
        public SdkException (GibbonMlkSdkError error, string message) : base (message)
        {
            this.Error = error;
        }

        /// <summary>
        /// The error the SDK reported.
        /// </summary>
        public GibbonMlkSdkError Error { get; }
    }

    #endregion
}
