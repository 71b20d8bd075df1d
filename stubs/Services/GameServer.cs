// Stand-in for the game's server: kept in memory and reached by direct calls, never over the network.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Services
{
    public static class GameServer
    {
        private class Score
        {
            public string PlayerId;
            public string FbId;
            public float Time;
            public float Distance;
        }

        private const int GlobalRows = 100;
        private const int LocalRanks = 10;

        private static readonly Dictionary<string, string> Backups = new Dictionary<string, string>();
        private static readonly Dictionary<string, List<Score>> Boards = new Dictionary<string, List<Score>>();
        private static readonly Dictionary<string, string> Players = new Dictionary<string, string>();

        /// <summary>Forgets everything the game sent.</summary>
        public static void Clear()
        {
            Backups.Clear();
            Boards.Clear();
            Players.Clear();
        }

        public static void PutBackup(string backupId, string json)
        {
            Backups[backupId] = json;
        }

        /// <summary>The last backup sent under the ID, or null.</summary>
        public static string GetBackup(string backupId)
        {
            string json;
            return Backups.TryGetValue(backupId, out json) ? json : null;
        }

        /// <summary>The multiplayer ID of the Facebook user, given on the user's first sign-in.</summary>
        public static string RegisterPlayer(string fbId)
        {
            string playerId;
            if (!Players.TryGetValue(fbId, out playerId))
                Players[fbId] = playerId = "mp" + (Players.Count + 1);
            return playerId;
        }

        /// <summary>
        /// Keeps the player's best on a special level (time -1: not finished). Finished runs rank by
        /// time, the others after them by distance.
        /// </summary>
        public static void PostSpecialScore(string level, string playerId, string fbId, float time, float distance)
        {
            List<Score> board;
            if (!Boards.TryGetValue(level, out board))
                Boards[level] = board = new List<Score>();
            board.RemoveAll(s => s.PlayerId == playerId);
            board.Add(new Score { PlayerId = playerId, FbId = fbId, Time = time, Distance = distance });
            Boards[level] = board.OrderBy(s => s.Time < 0).ThenBy(s => s.Time).ThenByDescending(s => s.Distance).ToList();
        }

        /// <summary>
        /// The level's rows as a JSON array (name, time, distance, rank, picture, fbid, me): global the
        /// top ranks, local the ranks around the player. Null when there are none.
        /// </summary>
        public static string GetSpecialLeaderboard(string level, bool global, string playerId)
        {
            List<Score> board;
            if (!Boards.TryGetValue(level, out board))
                return null;
            int mine = board.FindIndex(s => s.PlayerId == playerId);
            var rows = board
                .Select((s, i) => new { name = s.PlayerId, time = s.Time, distance = s.Distance, rank = i + 1,
                    picture = string.Empty, fbid = s.FbId, me = i == mine ? 1 : 0 })
                .Where(r => global ? r.rank <= GlobalRows : mine >= 0 && System.Math.Abs(r.rank - 1 - mine) <= LocalRanks)
                .ToList();
            return rows.Count == 0 ? null : JsonSerializer.Serialize(rows);
        }
    }
}
