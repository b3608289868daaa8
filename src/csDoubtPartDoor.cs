using UnityEngine;

/// <summary>
/// One of the doubt part's two doors: it swings open on its hinge (a left door one way, a right
/// door the other) and, open, sounds whether it was the good answer. Until chosen, the door the
/// hint points to blinks.
/// </summary>
public class csDoubtPartDoor : MonoBehaviour
{
	private const float kOPEN_TIME = 0.5f;

	// The hinge's turn when open: negative for a left door, positive for a right one.
	[SerializeField] private float _openAngle = -90f;
	[SerializeField] private GameObject _objHint;

	private Quaternion _initialRotate;

	public csDoubtPartSound DoubtPartSound { get; set; }
	public bool IsGood { get; set; }

	void Awake()
	{
		_initialRotate = transform.localRotation;
	}

	public void Open()
	{
		iTweenManager.PlayWithHashTable(0f, _openAngle, kOPEN_TIME, 0f, "updateRotate", iTween.EaseType.easeOutQuad.ToString(), iTween.LoopType.none, gameObject, "evOpenEnd", gameObject);
	}

	private void updateRotate(float angle)
	{
		transform.localRotation = _initialRotate * Quaternion.Euler(0f, angle, 0f);
	}

	private void evOpenEnd()
	{
		DoubtPartSound.Play(IsGood ? csDoubtPartSound.SoundTypeKind.Good : csDoubtPartSound.SoundTypeKind.Bad, 0f);
	}

	public void ResetDoorRotate()
	{
		iTween.Stop(gameObject);
		transform.localRotation = _initialRotate;
	}

	public void StopHintBlink()
	{
		_objHint.SetActive(false);
	}
}
