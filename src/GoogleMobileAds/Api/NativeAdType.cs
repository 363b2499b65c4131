using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native advanced ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates a custom native ad template that can be chosen by setting the
        /// <c>NativeExpressAdBuilder.CustomTemplateId</c>.
        /// </summary>
        CustomTemplate,
    }
}
