/*
 * Callbacks for a non-skippable video ad's lifecycle, where the close callback also reports
 * whether playback finished.
 */
namespace AppodealAds.Unity.Common
{
    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed(bool finished);
    }
}
