using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Carries the load error text to OnAdFailedToLoad handlers.
    /// </summary>
    public class AdFailedToLoadEventArgs :
        EventArgs
    {
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string Message { get; set; }
    }
}
