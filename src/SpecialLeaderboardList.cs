/*
 * Lazily created singleton that caches leaderboard record lists, one per level and LOCAL/GLOBAL
 * type. GetLeaderboard reuses a cached list while it is fresh. Otherwise it asks
 * MultiplayerManager and fills the cache with the reply, or with dummy records when the reply is
 * null. SelectedLevel and SelectedType choose which cached list the index, count and own-record
 * getters read. Those getters return null or 0 when no level is selected or nothing is cached.
 */
using UnityEngine;
using System.Collections.Generic;
using jalnemex.SimpleJSON;
using System;

public class SpecialLeaderboardList
{
    private static SpecialLeaderboardList _instance;
    private Dictionary<string, SpecialLeaderboardRecordList> _list = new Dictionary<string, SpecialLeaderboardRecordList>();

    /// <summary>
    /// The defaults select no level, so the selected getters return null or 0 until SelectedLevel
    /// is set.
    /// </summary>
    public LeaderboardTypes SelectedType = LeaderboardTypes.LOCAL;
    public string SelectedLevel = string.Empty;

    private SpecialLeaderboardList()
    {
    }

    public static SpecialLeaderboardList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecialLeaderboardList();
            }
            return _instance;
        }
    }

    public void GetLeaderboard(string level, LeaderboardTypes type, Action callback = null)
    {
        // An empty level does nothing and never invokes the callback.
        if (level == string.Empty) return;
        SpecialLeaderboardRecordList list = Get(level, type);
        if (list != null)
        {
            // A cached list under 60 seconds old is reused and the callback runs at once. A
            // missing or stale list triggers a new request.
            if (!list.IsTimeForNew())
            {
                if (callback != null) 
                    callback.Invoke();
                return;
            }
        }

        MultiplayerManager.GetSpecialLeaderboard(level, type, delegate(JSONNode node)
        {
            string keyword = GetDictKey(level, type);
            if (node == null)
            {
                // A null reply still stores a list, made of dummy records, and still invokes the
                // callback.
                CreateDummies(keyword, callback);
                return;
            }

            // An existing entry is refilled in place. Any reference a caller already holds to that
            // SpecialLeaderboardRecordList therefore sees the new records.
            if (_list.ContainsKey(keyword))
            {
                SpecialLeaderboardRecordList recordList = _list[keyword];
                recordList.NewList(node);
            }
            else
            {
                SpecialLeaderboardRecordList recordList = new SpecialLeaderboardRecordList();
                recordList.NewList(node);
                _list.Add(keyword, recordList);
            }

            if(callback != null)
                callback.Invoke();
        });
    }

    private void CreateDummies(string keyword, Action callback)
    {
        if (_list.ContainsKey(keyword))
        {
            SpecialLeaderboardRecordList recordList = _list[keyword];
            recordList.DummyList();
        }
        else
        {
            SpecialLeaderboardRecordList recordList = new SpecialLeaderboardRecordList();
            recordList.DummyList();
            _list.Add(keyword, recordList);
        }

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    private string GetDictKey(string level, LeaderboardTypes type)
    {
        // Any type other than GLOBAL gets the LOCAL_ prefix. For example, level "x" yields
        // "GLOBAL_x" or "LOCAL_x".
        return type == LeaderboardTypes.GLOBAL ? "GLOBAL_" + level : "LOCAL_" + level;
    }

    public SpecialLeaderboardRecordList Get(string level, LeaderboardTypes type)
    {
        if (level == string.Empty) return null;

        string keyword = GetDictKey(level, type);

        if (!_list.ContainsKey(keyword)) return null;

        return _list[keyword];
    }

    public SpecialLeaderboardRecord GetSelectedIndex(int index)
    {
        if (SelectedLevel == string.Empty) return null;

        string keyword = GetDictKey(SelectedLevel, SelectedType);

        if (!_list.ContainsKey(keyword)) return null;

        return _list[keyword].GetItem(index);
    }

    public int GetSelectedCount()
    {
        if (SelectedLevel == string.Empty) return 0;

        string keyword = GetDictKey(SelectedLevel, SelectedType);

        if (!_list.ContainsKey(keyword)) return 0;

        return _list[keyword].GetLength();
    }

    public SpecialLeaderboardRecord GetMe()
    {
        if (SelectedLevel == string.Empty) return null;

        string keyword = GetDictKey(SelectedLevel, SelectedType);

        if (!_list.ContainsKey(keyword)) return null;

        return _list[keyword].GetMe();
    }
}
