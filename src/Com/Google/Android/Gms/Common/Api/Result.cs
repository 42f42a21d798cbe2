namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Port of the Android Result object.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the status of the operation.
        /// </summary>
        Status getStatus();
    }
}
