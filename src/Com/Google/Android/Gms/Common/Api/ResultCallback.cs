namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Port of the Android ResultCallback object.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Callback that gets invoked when an async operation completes.
        /// </summary>
        void onResult(R arg_Result_1);
    }
}
