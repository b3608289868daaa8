using UnityEngine;

/// <summary>
/// The list of the story's bookmarks (siori). While it is open the story waits.
/// </summary>
public class csStorySioriList : MonoBehaviour
{
}
