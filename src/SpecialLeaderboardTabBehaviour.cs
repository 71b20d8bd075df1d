/*
 * Refills the looping scroll list from cell 0 with as many cells as the shared special leaderboard
 * list reports as selected, or empties the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLeaderboardTabBehaviour : MonoBehaviour
{
	public LoopVerticalScrollRect loopVerticalScrollRect;

	public void Show()
	{
		int selectedCount = SpecialLeaderboardList.Instance.GetSelectedCount();
		loopVerticalScrollRect.ClearAndRefillCellsWithStartIndexAndItemCount(0, selectedCount);
	}

	public void Clear()
	{
		loopVerticalScrollRect.ClearCells();
	}
}
