using UnityEngine;

/// <summary>
/// The message a story shows where it unlocks an another story. The story waits while the unlock
/// is being sent; this build sends none.
/// </summary>
public class csStoryUnlockASAtMessage : MonoBehaviour
{
	public bool isSending { get; private set; }
}
