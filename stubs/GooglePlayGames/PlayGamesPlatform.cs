// Stands in for the Google Play Games plugin and Unity's Social API: a local player signs in at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The sign-in stand-in is the only platform here, active from the start.</summary>
        public static ISocialPlatform Active { get; set; } = GooglePlayGames.PlayGamesPlatform.Instance;
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly PlayGamesLocalUser mUser = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate() { UnityEngine.Social.Active = Instance; return Instance; }
        public ILocalUser localUser { get { return mUser; } }
        public void SignOut() { mUser.authenticated = false; UnityEngine.Debug.Log("Google Play: signed out"); }
        public void ShowLeaderboardUI() { UnityEngine.Debug.Log("Google Play: leaderboard shown for " + mUser.id); }
    }

    /// <summary>The local player: id and userName from the setting GAME_PLAYER, else "player"; empty while signed out.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public string id { get { return authenticated ? Name : string.Empty; } }
        public string userName { get { return id; } }
        static string Name { get { string s = Environment.GetEnvironmentVariable("GAME_PLAYER"); return string.IsNullOrEmpty(s) ? "player" : s; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            UnityEngine.Debug.Log("Google Play: signed in as " + id);
            if (callback != null) callback(true);
        }
    }
}
