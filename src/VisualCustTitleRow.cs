/*
 * Shows a row type's enum name as a section title.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualCustTitleRow : MonoBehaviour
{
	[SerializeField]
	Text _title;

	public void SetTitle(VisualRowType type)
	{
		_title.text = type.ToString();
	}
}
