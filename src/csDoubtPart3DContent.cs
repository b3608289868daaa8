/*
 * Drives a 3D scene with a left and a right door. Awake records the camera pose and hands the
 * shared csDoubtPartSound to both doors, and ResetDoubtPart restores that pose and the door
 * rotations. PlayOpening, SelectLeftTrue and SelectRightDoubt each play a clip on this object's
 * Animation component. The three evAnim methods raise the matching events, which OnDestroy clears,
 * and PlayDoubtPartAction hides both doors and the ground.
 */
using UnityEngine;


public class csDoubtPart3DContent : MonoBehaviour {

	[SerializeField] private Camera				_camera;
	
	[SerializeField] private csDoubtPartSound	_doubtPartSound;
	
	[SerializeField] private csDoubtPartDoor	_leftTrueDoor;
	[SerializeField] private csDoubtPartDoor	_rightDoubtDoor;

	[SerializeField] private GameObject			_objGround;
	[SerializeField] private Light				_light;
	
	
	public delegate void DoubtPart3DContent();


	
	public float						_lightDefaultIntensity		= 3f;
	public float						_lightLastIntensity 		= 7f;
	
	private Vector3						_initialCameraPosition		= Vector3.zero;
	private Quaternion					_initialCameraRotate		= Quaternion.identity;


	public event DoubtPart3DContent	evDoubtPart3DContentOpeningEnd;
	public event DoubtPart3DContent	evDoubtPart3DContentLeftTrueEnd;
	public event DoubtPart3DContent	evDoubtPart3DContentRightDoubtEnd;

	void Awake()
	{
		// Captured once in Awake, so ResetDoubtPart returns the camera to its starting pose even
		// after animations move it.
		this._initialCameraPosition	= this._camera.transform.position;
		this._initialCameraRotate	= this._camera.transform.rotation;
		
		this._leftTrueDoor.DoubtPartSound	= this._doubtPartSound;
		this._rightDoubtDoor.DoubtPartSound	= this._doubtPartSound;
	}
	
	void OnDestroy()
	{
		this.evDoubtPart3DContentOpeningEnd		= null;
		this.evDoubtPart3DContentLeftTrueEnd	= null;
		this.evDoubtPart3DContentRightDoubtEnd	= null;
	}
	
	public void	evAnimOpeningEnd()
	{
		if( this.evDoubtPart3DContentOpeningEnd != null )
		{
			this.evDoubtPart3DContentOpeningEnd();
		}
	}

	public void evAnimSelectLeftTrueEnd()
	{
		if( this.evDoubtPart3DContentLeftTrueEnd != null )
		{
			this.evDoubtPart3DContentLeftTrueEnd();
		}
	}

	public void evAnimSelectRightDoubtEnd()
	{
		if( this.evDoubtPart3DContentRightDoubtEnd != null )
		{
			this.evDoubtPart3DContentRightDoubtEnd();
		}
	}

	public void	ResetDoubtPart()
	{
		this._camera.transform.position		= this._initialCameraPosition;
		this._camera.transform.rotation		= this._initialCameraRotate;
		
		this._leftTrueDoor.ResetDoorRotate();
		this._rightDoubtDoor.ResetDoorRotate();
	}

	public void PlayOpening( int totalNumber, int currentNumber )
	{
		// Intensity moves linearly from the default to the last value as currentNumber approaches
		// totalNumber; with the defaults 3 and 7, currentNumber 1 of 4 gives 3 + 4 × 0.25 = 4.
		float	lightIntensity	= this._lightDefaultIntensity  +  ( ( this._lightLastIntensity - this._lightDefaultIntensity ) * ( (float)currentNumber / (float)totalNumber ) );
		
		this._light.intensity	= lightIntensity;

		Animation anim = this.gameObject.GetComponent<Animation>();
		
		anim.Play( "Anim_DoubtPartOpening" );
	}

	public void	SelectLeftTrue( bool isGood )
	{
		Animation	anim	= this.gameObject.GetComponent<Animation>();
		
		anim.Play( "Anim_DoubtPartLeftTrue" );
		
		this._leftTrueDoor.IsGood	= isGood;
	}

	/// <summary>
	/// Virtual, unlike OpenRightDoubtDoor, so a subclass can change how the left door opens.
	/// </summary>
	public virtual void	OpenLeftTrueDoor()
	{
		this._doubtPartSound.Play( csDoubtPartSound.SoundTypeKind.DoorOpen, 0f );
		this._leftTrueDoor.StopHintBlink();
		this._leftTrueDoor.Open();
	}

	public void	SelectRightDoubt( bool isGood )
	{
		Animation anim	= this.gameObject.GetComponent<Animation>();
		
		anim.Play( "Anim_DoubtPartRightDoubt" );
		
		this._rightDoubtDoor.IsGood	= isGood;
	}

	public void	OpenRightDoubtDoor( )
	{
		this._doubtPartSound.Play( csDoubtPartSound.SoundTypeKind.DoorOpen, 0f );
		this._rightDoubtDoor.StopHintBlink();
		this._rightDoubtDoor.Open();
	}

	public void PlayDoubtPartAction()
	{
		// ResetDoubtPart does not reactivate these objects; it only resets the camera and the door
		// rotations.
		this._leftTrueDoor.gameObject.SetActive( false );
		this._rightDoubtDoor.gameObject.SetActive( false );
		
		this._objGround.SetActive( false );
	}

}
