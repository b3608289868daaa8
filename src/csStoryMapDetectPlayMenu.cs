using UnityEngine;

/// <summary>
/// A file's play menu on the story map (the map's continue handler is given the menu it came from).
/// </summary>
public class csStoryMapDetectPlayMenu : MonoBehaviour
{
}
