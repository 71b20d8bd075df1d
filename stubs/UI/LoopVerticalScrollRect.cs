// A stand-in for the LoopScrollRect UI asset: a vertical ScrollRect that builds its cells from one prefab.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : ScrollRect
    {
        /// <summary>The cell every item is shown in; it gets ScrollCellIndex(index) when filled.</summary>
        public GameObject cellPrefab;

        private readonly List<GameObject> _cells = new List<GameObject>();

        /// <summary>Hides every cell (kept for reuse) and empties the list.</summary>
        public void ClearCells()
        {
            foreach (GameObject cell in _cells)
            {
                cell.SetActive(false);
            }
        }

        /// <summary>Shows one cell for each index from startIndex up to itemCount, from the top.</summary>
        public void ClearAndRefillCellsWithStartIndexAndItemCount(int startIndex, int itemCount)
        {
            ClearCells();
            for (int index = startIndex, i = 0; index < itemCount; index++, i++)
            {
                if (i == _cells.Count)
                {
                    GameObject created = Instantiate(cellPrefab);
                    created.transform.SetParent(content, false);
                    _cells.Add(created);
                }
                GameObject cell = _cells[i];
                cell.SetActive(true);
                cell.SendMessage("ScrollCellIndex", index);
            }
            content.anchoredPosition = Vector2.zero;
        }
    }
}
