/*
 * Runs a touch-triggered glass-breaking sequence. PlayDoubtPartAction lays out image items from
 * the list C.GM().StrMgr.DoubtAction returns for the stage id and enables touch once the largest
 * item delay has passed, showing a tutorial popup the first time. While a touch stays in
 * csTouchFollow's rect, lightning particles play, and a drag farther than doubtRadius from its
 * start calls OnDoubt. OnDoubt runs once per Reset: it fades in the glass, pushes the sprites and
 * four glass groups apart with explosion forces, and raises evDoubtPartActionFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csDoubtPartAction : MonoBehaviour {

	/// <summary>
	/// Added to the glass-break object's x scale in OnDoubt and used as the glass color's final
	/// alpha.
	/// </summary>
	private const float kVALUE_GLASS_THICKNESS = 0.6f;
	private const float kVALUE_GLASS_EXPLOSIONDISTANCE = 4f;

	[SerializeField] private UIWidget 		_widgetImages;
	[SerializeField] private UIWidget		_widgetTutorial;

	[SerializeField] private csTouchFollow 	_touchFollow;

	[SerializeField] private ParticleSystem	_particleLightning;

	[SerializeField] private Light			_lightGlass;
	[SerializeField] private csColorUpdater	_colorGlass;
	[SerializeField] private GameObject 	_objGlassbreak;
	[SerializeField] private GameObject 	_objGlassParentLU;
	[SerializeField] private GameObject 	_objGlassParentRU;
	[SerializeField] private GameObject 	_objGlassParentLD;
	[SerializeField] private GameObject 	_objGlassParentRD;
	[SerializeField] private GameObject 	_objSpriteParent;
	[SerializeField] private GameObject 	_objExplotionTarget;

	public float	explosionPower			= 505f;
	public Vector3	explosionPosition		= Vector3.zero;
	public float	explosionRadius			= 11f;

	private bool	isFollow				= false;
	private bool	isDoubted				= false;
	public delegate void DoubtPartAction();

	public float 	doubtRadius				= 300f;
	/// <summary>
	/// Start point of the current drag; Vector2.zero means no start point has been recorded yet.
	/// </summary>
	private Vector2 doubtPosition			= Vector2.zero;

	public event DoubtPartAction	evDoubtPartActionFinish;

	void Start()
	{
		this._touchFollow.evTouchFollowInRect	+= evTouchFollowInRect;
		this._touchFollow.evTouchFollowTouchUp	+= evTouchFollowTouchUp;
	}

	void OnDestroy()
	{
		this.evDoubtPartActionFinish	= null;
	}

	public void	Reset()
	{
		this._widgetImages.gameObject.SetActive( false );
		this._widgetImages.alpha = 0f;

		this._widgetTutorial.gameObject.SetActive( false );
		this._widgetTutorial.alpha = 0f;

		this._particleLightning.Stop(true);
		this._colorGlass.updateAlpha( 0f );
		this._colorGlass.gameObject.SetActive( false );
		
		this._touchFollow.touchEnable	= false;
		this.isDoubted					= false;
	}

	public void	PlayDoubtPartAction( string sceStageId )
	{
		this._widgetImages.gameObject.SetActive( true );
		this._widgetImages.alpha		= 1f;
		this._colorGlass.updateAlpha( 0f );
		this._touchFollow.touchEnable	= true;

		float delay = 0f;

		List<csDoubtPartActionInfo> actionList = C.GM().StrMgr.DoubtAction.GetDoubtActionList(sceStageId);
		foreach( csDoubtPartActionInfo item in actionList )
		{
			csDoubtPartActionItem script = csDoubtPartActionItem.createInstanceFromPrefab( this._widgetImages.gameObject, item );

			script.transform.localPosition = new Vector3( item.XPos, item.YPos, 0f );

			// Keeps the largest item Delay; for delays 0.5, 1.2 and 0.8 this ends at 1.2, and
			// DelayToEnable then waits 1.7 seconds.
			delay = Mathf.Max( delay, item.Delay );
		}

		if( 0 < delay )
		{
			this._touchFollow.touchEnable	= false;

			// delay for last image animation
			StartCoroutine( this.DelayToEnable( delay + 0.5f ) );
		}
		else
		{
			// With no delayed items touch opens at once, and neither the tutorial popup nor the
			// tutorial widget is shown.
			this._touchFollow.touchEnable	= true;
		}

	}

	IEnumerator DelayToEnable( float wait )
	{
		yield return new WaitForSeconds( wait );

		// The PlayerPrefs key records that the popup has been shown, so later runs skip it and
		// enable touch and the tutorial widget right away.
		if( false == PlayerPrefs.HasKey( "kuserkeythiefdoubtaction" ) )
		{
				// init popup
			csDoubtPartActionTutorialPopup	tutorialPopup	= csDoubtPartActionTutorialPopup.showPopup();
			tutorialPopup.evDoubtPartActionTutorialPopup	+= ( csDoubtPartActionTutorialPopup popup ) => 
			{
				this._touchFollow.touchEnable	= true;
				this._widgetTutorial.gameObject.SetActive( true );
				this._widgetTutorial.alpha = 1f;
			};

			PlayerPrefs.SetString( "kuserkeythiefdoubtaction", "kuserkeythiefdoubtaction" );
		}
		else
		{
			this._touchFollow.touchEnable	= true;
			this._widgetTutorial.gameObject.SetActive( true );
			this._widgetTutorial.alpha = 1f;
		}
	}


	public void	OnDoubt()
	{
		if( this.isDoubted == true )		return;		// if doubted already, don't execute.
		
		this.isDoubted					= true;
		
		this._particleLightning.Stop(true);
		this._touchFollow.touchEnable	= false;

		this.DoubtAnimation();
		
		{
			Vector3 glassScale	= this._objGlassbreak.transform.localScale;
			glassScale.x 			+= kVALUE_GLASS_THICKNESS;
			
			this._objGlassbreak.transform.localScale = glassScale;
		}
		
		{
			// Sprites are pushed from this object's position plus explosionPosition, at three
			// times explosionPower.
			Vector3 vecExplosionPos	= this.gameObject.transform.position + this.explosionPosition;

			// for black sprites
			Rigidbody[] arrRigid	= this._objSpriteParent.GetComponentsInChildren<Rigidbody>();
			
			foreach( Rigidbody item in arrRigid )
			{
				item.AddExplosionForce( this.explosionPower * 3f, vecExplosionPos, explosionRadius );
			}

			vecExplosionPos			= this._objExplotionTarget.transform.position + this.explosionPosition;

			// for threed glasses
			arrRigid	= this._objGlassParentLU.GetComponentsInChildren<Rigidbody>();
			{
				// Each glass group's explosion point sits diagonally opposite its corner of the
				// base point: for LU it is 4 right, 4 down and 2 toward negative z, so pieces move
				// away from that point; the upper groups use z −2 and the lower groups z +2.
				Vector3	offset	= new Vector3();
				
				offset.x	= kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.y	= -kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.z	= -2f;
				
				Vector3	vecVariablePosition	= vecExplosionPos + offset;
				
				foreach( Rigidbody item in arrRigid )
				{
					item.AddExplosionForce( this.explosionPower, vecVariablePosition, explosionRadius );
				}
			
				arrRigid	= this._objGlassParentRU.GetComponentsInChildren<Rigidbody>();
				
				offset.x	= -kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.y	= -kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.z	= -2f;
				
				vecVariablePosition	= vecExplosionPos + offset;
				
				foreach( Rigidbody item in arrRigid )
				{
					item.AddExplosionForce( this.explosionPower, vecVariablePosition, explosionRadius );
				}
				
				arrRigid	= this._objGlassParentLD.GetComponentsInChildren<Rigidbody>();
				
				offset.x	= kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.y	= kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.z	= 2f;
				
				vecVariablePosition	= vecExplosionPos + offset;
				
				foreach( Rigidbody item in arrRigid )
				{
					item.AddExplosionForce( this.explosionPower, vecVariablePosition, explosionRadius );
				}
				
				arrRigid	= this._objGlassParentRD.GetComponentsInChildren<Rigidbody>();
				
				offset.x	= -kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.y	= kVALUE_GLASS_EXPLOSIONDISTANCE;
				offset.z	= 2f;
				
				vecVariablePosition	= vecExplosionPos + offset;
				
				foreach( Rigidbody item in arrRigid )
				{
					item.AddExplosionForce( this.explosionPower, vecVariablePosition, explosionRadius );
				}
			}

			// The finish event fires right away, while the glass tween started by DoubtAnimation
			// may still be running.
			if( this.evDoubtPartActionFinish != null )
			{
				this.evDoubtPartActionFinish();
			}
		}
	}

	/// <summary>
	/// Activates the glass, then passes evDoubtAnimationUpdate and evDoubtAnimationEnd by name to
	/// iTweenManager together with this object.
	/// </summary>
	private void DoubtAnimation()
	{
		this._colorGlass.gameObject.SetActive( true );
		
		iTweenManager.PlayWithHashTable( 0f, 1f, 0.3f, 0f, "evDoubtAnimationUpdate", iTween.EaseType.easeOutQuad.ToString(), iTween.LoopType.none, this.gameObject, "evDoubtAnimationEnd", this.gameObject );
	}

	/// <summary>
	/// At v = 0.5 the tutorial alpha is 0.5, the glass light intensity 4 and the glass alpha 0.3;
	/// at v = 1 they are 0, 8 and 0.6.
	/// </summary>
	private void evDoubtAnimationUpdate( float v )
	{
		float	invert	= 1f - v;
		
		this._widgetTutorial.alpha 		= invert;
		
		this._lightGlass.intensity		= 8f * v;
		
		this._colorGlass.updateAlpha( kVALUE_GLASS_THICKNESS * v );
	}
	
	private void evDoubtAnimationEnd()
	{
		this._widgetTutorial.gameObject.SetActive( false );
	}


	private void evTouchFollowInRect( Vector2 position )
	{
		if( this.isFollow == false )
		{
			this._particleLightning.Play(true);
		}
		
		this.isFollow = true;

		// The first in-rect position of a drag becomes its start point.
		if( this.doubtPosition.Equals( Vector2.zero ) )
		{
			this.doubtPosition = position;
		}
		
		// With the default radius 300, a drag from (100, 100) to (400, 200) covers about 316 and
		// so calls OnDoubt.
		if( this.doubtRadius < Vector2.Distance( this.doubtPosition, position ) )
		{
			OnDoubt();
		}
	}
	
	private void evTouchFollowTouchUp( Vector2 position )
	{
		if( this.isFollow == true )
		{
			this._particleLightning.Stop(true);
		}
		
		this.isFollow = false;
		// Resetting to zero lets the next drag record a fresh start point.
		this.doubtPosition = Vector2.zero;
	}

}
