// Stand-in for Google Mobile Ads' AdSize: the standard 320x50 Banner and the full-width SmartBanner.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50, false);
        public static readonly AdSize SmartBanner = new AdSize(0, 0, true);

        private AdSize(int width, int height, bool isSmartBanner)
        {
            Width = width;
            Height = height;
            IsSmartBanner = isSmartBanner;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsSmartBanner { get; private set; }

        public override string ToString()
        {
            return IsSmartBanner ? "SmartBanner" : Width + "x" + Height;
        }
    }
}
