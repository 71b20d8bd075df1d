/*
 * Holds one leaderboard's rows, filled either from a JSON array or with 100 generated dummy rows,
 * and remembers which row is the player's own. The initial _lastTime value marks a list that was
 * never filled. For such a list GetItem returns null and IsTimeForNew reports it as due. After a
 * fill, the list is due again once more than 60 seconds have passed.
 */
using System;
using jalnemex.SimpleJSON;

public class SpecialLeaderboardRecordList
{
    private SpecialLeaderboardRecord[] _list;
    private int _myPos = -1;
    private DateTime _lastTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    public void NewList(JSONNode newList)
    {
        _list = new SpecialLeaderboardRecord[newList.AsArray.Count];
        _lastTime = DateTime.Now;

        int index = 0;

        // Reset before the loop, so a refill without an own row leaves GetMe returning null.
        _myPos = -1;

        foreach (JSONNode item in newList.AsArray)
        {
            SpecialLeaderboardRecord record = new SpecialLeaderboardRecord
            {
                Name = item["name"],
                Time = item["time"].AsFloat,
                Distance = item["distance"].AsFloat,
                Rank = item["rank"].AsInt,
                Picture = item["picture"],
                FBID = item["fbid"],
                IsMe = item["me"].AsInt == 1
            };

            if (record.IsMe)
            {
                // If several rows carry me=1, the last one wins.
                _myPos = index;
            }

            _list[index] = record;

            index++;
        }
    }

    public void DummyList()
    {
        _list = new SpecialLeaderboardRecord[100];
        _lastTime = DateTime.Now;

        _myPos = -1;

        for (int index = 0; index < 100; index++)
        {
            // Indexes 0 to 50 (ranks 1 to 51) get a time and the rest get -1. Rank 25 is flagged
            // as the player's own row.
            SpecialLeaderboardRecord record = new SpecialLeaderboardRecord
            {
                Name = "Dummy_" + (index + 1),
                Time = index <= 50 ? 8.270966f : -1,
                Distance = 9.459429f,
                Rank = index + 1,
                Picture = string.Empty,
                FBID = string.Empty,
                IsMe = (index + 1) == 25,
            };

            if (record.IsMe)
            {
                _myPos = index;
            }

            _list[index] = record;
        }
    }

    public SpecialLeaderboardRecord GetItem(int pos)
    {
        if (_lastTime == new DateTime(1970, 1, 1, 0, 0, 0, 0)) return null;
        // Positions at or past the end return null instead of throwing.
        if (_list == null || _list.Length == 0 || _list.Length <= pos) return null;
        return _list[pos];
    }

    public bool IsTimeForNew()
    {
        if (_lastTime == new DateTime(1970, 1, 1, 0, 0, 0, 0)) return true;
        // Both times are converted to UTC before subtracting, so the 60-second age is measured in
        // UTC.
        TimeSpan timeDiff = DateTime.Now.ToUniversalTime() - _lastTime.ToUniversalTime();
        return timeDiff.TotalSeconds > 60;
    }

    public int GetLength()
    {
        return _list != null ? _list.Length : 0;
    }

    public SpecialLeaderboardRecord GetMe()
    {
        if (_myPos == -1) return null;
        return GetItem(_myPos);
    }
}
