using UnityEngine;

/// <summary>
/// The list of the story's images. While it is open the story waits.
/// </summary>
public class csStoryResourceList : MonoBehaviour
{
}
