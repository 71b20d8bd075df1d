/*
 * A component with no members of its own, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatedText : MonoBehaviour
{
}
