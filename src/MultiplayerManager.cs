using System;
using Facebook.Unity;
using jalnemex.SimpleJSON;
using Services;
using UnityEngine;

/// <summary>
/// The player's Facebook sign-in and online play: the multiplayer ID the game server gives on
/// sign-in, the current opponent, and the special-level leaderboards.
/// </summary>
public static class MultiplayerManager
{
    public class Opponent
    {
        /// <summary>
        /// The opponent's finish time in the current race.
        /// </summary>
        public float Time;
    }

    public static string MPID = String.Empty;
    public static Opponent CurrentOpponent = new Opponent();

    /// <summary>
    /// Raised whenever HasFB changes.
    /// </summary>
    public static event Action callbackHasFBDelegate;

    public static bool HasFB
    {
        get { return AccessToken.CurrentAccessToken != null; }
    }

    public static void FBConnect()
    {
        if (HasFB)
            return;
        FB.LogIn(delegate(bool loggedIn)
        {
            if (!loggedIn)
                return;
            MPID = GameServer.RegisterPlayer(AccessToken.CurrentAccessToken.UserId);
            HasFBChanged();
        });
    }

    public static void FBLogOut()
    {
        if (!HasFB)
            return;
        FB.LogOut();
        HasFBChanged();
    }

    private static void HasFBChanged()
    {
        if (callbackHasFBDelegate != null)
            callbackHasFBDelegate();
    }

    public static void ButtonFBInvite()
    {
        FB.Invite(Lang.Get("UI:FB:Invite"), delegate(bool sent)
        {
            Utils.Log("FB invite sent: " + sent);
        });
    }

    /// <summary>
    /// Leaves the current multiplayer race: the next one starts with a new opponent.
    /// </summary>
    public static void QuitGame()
    {
        CurrentOpponent = new Opponent();
    }

    /// <summary>
    /// A signed-in player's best on the level goes to the server with the request, so the player
    /// is on the board. The callback gets null when the server has no rows.
    /// </summary>
    public static void GetSpecialLeaderboard(string level, LeaderboardTypes type, Action<JSONNode> callback)
    {
        if (HasFB)
        {
            foreach (LevelsSpecialRecord record in LevelSpecialData.Instance.GetList())
            {
                if (record.GetName() == level && (record.DidFinish() || record.GetBestDistance() > 0))
                    GameServer.PostSpecialScore(level, MPID, AccessToken.CurrentAccessToken.UserId, record.GetTime(), record.GetBestDistance());
            }
        }
        string json = GameServer.GetSpecialLeaderboard(level, type == LeaderboardTypes.GLOBAL, MPID);
        callback(json == null ? null : JSON.Parse(json));
    }

    /// <summary>
    /// Nothing is reported for a player without a Facebook id: the entry keeps its default picture.
    /// </summary>
    public static void GetPictureWithCallback(string fbid, Action<string, Sprite> callback)
    {
        if (string.IsNullOrEmpty(fbid))
            return;
        FB.GetPicture(fbid, delegate(Texture2D texture)
        {
            callback(fbid, Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        });
    }
}
