using System;

using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;


namespace GooglePlayGames
{
    /** <summary> Port of JavaClient to C#. </summary> */
    internal interface IClientImpl
    {
        ///<summary> port of the native GetPlayerStats method. </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr,
            System.Action<CommonStatusCodes, PlayerStats> callback);

        ///<summary> see the PlayGamesClientFactory for an explanation of this call. </summary>
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        ///<summary> see the PlayGamesClientFactory for an explanation of this call. </summary>
        TokenClient CreateTokenClient(bool reset);


        /**
         * Sets the gravity of popups (for example, Achievement popups). Must be one of the
         * GravityFlags (for example, GRAVITY_TOP, GRAVITY_BOTTOM or GRAVITY_CENTER_HORIZONTAL).
         */

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);
    }
}
