using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The interface for platform specific implementations of CustomNativeTemplateAd.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template identifier for this native template.
        /// </summary>
        /// <returns>The template identifier for the ad.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the byte array for an image asset.
        /// </summary>
        /// <returns>A byte array representing the pixels of an image.</returns>
        /// <param name="key">The name of the image asset.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available image and text asset names.
        /// </summary>
        /// <returns>A list containing the available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the string for a loaded text asset.
        /// </summary>
        /// <returns>The string value associated with the specified key.</returns>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs a click on a particular asset.
        /// </summary>
        /// <returns>The click.</returns>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression. If called, this should override any impression recorded
        /// automatically.
        /// </summary>
        void RecordImpression();
    }
}
