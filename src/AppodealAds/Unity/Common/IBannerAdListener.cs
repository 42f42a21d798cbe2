/*
 * Callbacks raised through a banner ad's lifecycle: load, with a precache flag, load failure,
 * display and click.
 */
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
    }
}
