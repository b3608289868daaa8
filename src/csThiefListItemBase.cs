/*
 * Slides a widget in from the right while fading it in. PlayMoveIn restarts the timer, and each
 * Update maps the time elapsed after MoveInDelay, divided by MoveInDuration, to a progress from 0
 * to 1 that sets both alpha and x offset.
 */
using UnityEngine;

// invisible -> visible
public class csThiefListItemBase : MonoBehaviour {

	[SerializeField]	private float		_moveInDuration		= 0.2f;
	[SerializeField]	private float		_moveInDelay;
	[SerializeField]	private float		_moveInWidth		= 20f;

	[SerializeField]	private UIWidget	_widgetMoveInTarget;


	private float		_moveInCount;
	/// <summary>
	/// Starts false, so the move-in also plays from the first Update without a call to PlayMoveIn.
	/// </summary>
	private bool		_isFinished		= false;


	private	Vector3		_startPosition 	= Vector3.zero;

	public float MoveInDelay
	{
		get
		{
			return this._moveInDelay;
		}
		set
		{
			this._moveInDelay	= value;
		}
	}

	public float MoveInDuration
	{
		get
		{
			return this._moveInDuration;
		}
		set
		{
			this._moveInDuration	= value;
		}
	}

	public float MoveInWidth
	{
		get
		{
			return this._moveInWidth;
		}
		set
		{
			this._moveInWidth	= value;
		}
	}

	protected virtual void Awake()
	{
		this._startPosition	= this.transform.localPosition;
	}

	// public Function
	public void	PlayMoveIn()
	{
		this._moveInCount	= 0f;
		this._isFinished	= false;
		
		this.UpdateBaseView( 0f );
	}



	protected virtual void Update()
	{
		if( false == this._isFinished )
		{
			this._moveInCount	+= Time.deltaTime;
			
			// With delay 0.1 and duration 0.2, 0.2 seconds in gives prog 0.5: alpha 0.5 and an x
			// offset of 20 × 0.5 = 10 from the start position.
			float	prog	= Mathf.Clamp01( (this._moveInCount - this._moveInDelay)  / this._moveInDuration );
			
			this.UpdateBaseView( prog );

			// animation duration is finished.
			if( 1f <= prog )
			{
				this._isFinished	= true;
			}
		}
	}


	private void	UpdateBaseView( float prog )
	{
		if( null != this._widgetMoveInTarget )
		{
			// animation
			this._widgetMoveInTarget.alpha	= prog;
			
			float	moveXPos	= this._startPosition.x + (this._moveInWidth * ( 1f - prog ) );
			
			csAssistFunc.LocalTransformSetX( this._widgetMoveInTarget.transform, moveXPos );
		}
	}
}
