using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Each method here returns or delivers values for the currently signed-in Google account only.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Obtains the email address associated with the local device's
        /// currently signed in Google account.
        /// Will return null should no email account be associated.
        /// </summary>
        string GetEmail();

        /// <summary>
        /// Asynchronous form of GetEmail; the callback receives a CommonStatusCodes value together
        /// with the address string.
        /// </summary>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Obtains an OAuth 2.0 access token for the currently signed in
        /// Google account. This will provide an access token with permission
        /// to access the Google Play Game Services associated with this application.
        /// Will return null should the device not be logged in, or should the
        /// account lack permissions.
        /// </summary>
        string GetAccessToken();

        /// <summary>
        /// Obtains an OAuth 2.0 ID Token for the currently signed in
        /// Google account. This will either provide the local device's 
        /// Google Account email or the user's Game ID, depending on whether 
        /// the serverClientId provided is a web client or the game's application 
        /// Id, respectively.
        /// Will return null should the device not be logged in, or should the
        /// account lack permissions.
        /// </summary>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets the rationale for why the game needs the Games scope (if this
        /// information is available). This is used if it becomes necessary to
        /// ask the user permission from the game UI instead of at the time of
        /// login.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);
    }
}
