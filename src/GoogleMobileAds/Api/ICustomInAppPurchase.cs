using System;

namespace GoogleMobileAds.Api
{ 
    /// <summary>
    /// Implement this interface to use with the CustomNativeTemplateAd.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id of the product to be purchased.
        /// </summary>
        /// <value>The product id.</value>
        String ProductId { get; }

        /// <summary>
        /// Records the resolution of the purchase event.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
