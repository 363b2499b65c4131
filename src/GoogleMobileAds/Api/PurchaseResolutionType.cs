namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This encodes the resolution, whether success or failure, for an purchase event.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The purchase failed.
        /// </summary>
        Failure,

        /// <summary>
        /// The purchase was successful.
        /// </summary>
        Success,

        /// <summary>
        /// The purchase was initiated but the user cancelled the purchase.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The product is invalid. It may have not been found in the store's inventory.
        /// </summary>
        InvalidProduct,
    }
}
