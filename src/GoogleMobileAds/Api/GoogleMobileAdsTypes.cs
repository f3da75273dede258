/*
 * Declares ad types: banner screen positions, a user gender, a native ad type with one
 * custom-template value, and a loader client interface that loads an ad request and raises
 * failed-load and custom-template-loaded events.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }

    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }

    public enum NativeAdType
    {
        CustomTemplate = 0,
    }
}

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event System.EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event System.EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
