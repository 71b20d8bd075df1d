/*
 * Fills one recycled scroll cell. Given an index, it renames its GameObject to "Cell_" plus that
 * index and passes the selected leaderboard's row at that index, which may be null, to the entry
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLeaderboardScrollIndexCallback : MonoBehaviour
{
    [SerializeField]
    private SpecialLeaderboardEntryBehaviour _entryBehaviour;

    void ScrollCellIndex(int idx)
    {
        string gameObjectName = "Cell_" + idx;

        gameObject.name = gameObjectName;

        SpecialLeaderboardRecord dataObject = GetIndex(idx);

        _entryBehaviour.SetData(dataObject);
    }

    private SpecialLeaderboardRecord GetIndex(int index)
    {
        return SpecialLeaderboardList.Instance.GetSelectedIndex(index);
    }
}
