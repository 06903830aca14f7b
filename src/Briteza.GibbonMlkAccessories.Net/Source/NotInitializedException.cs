using System;

namespace Briteza.GibbonMlkAccessories.Net
{
    #region NotInitializedException

    /// <summary>
    /// Thrown when the plugin is used before <see cref="IGibbonMlk.Initialize"/> succeeded.
    /// </summary>
    public class NotInitializedException : Exception
    {
    }

    #endregion
}
