/*
 * Extends the shared top page with move-device and inquiry buttons, a banner, an app-version
 * label, and child csStoryTranslate animations collected in Awake and played by
 * StartTopPageAnimation. HideTapToStart and ShowTapToStart toggle the extra controls along with
 * the base behaviour, skipping any that are unassigned. MoveToStory sends a user whose RegistName
 * is "N" through a name-entry scene first, then fades out and moves to STORY_MAP. In debug mode
 * OnGUI adds buttons for a data update, a direct story load, the banner and skipping the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSumatoriTopPage : csTopProjectTopPage {


	[SerializeField]	protected UIButton				_buttonMoveDevice;
	[SerializeField]	protected UIWidget				_widgetMoveDevice;
	[SerializeField]	protected UIButton				_buttonInquiry;
	[SerializeField]	protected UIWidget				_widgetInquiry;

	[SerializeField]	private csBannerManager			_banner;
	[SerializeField] private UILabel					_labelAppVersion;
	[SerializeField] private Transform 				_transAnimationRoot;
	[SerializeField] private csStoryTranslate[]			_topPageAnimations;
	
	protected override void Awake()
	{
		base.Awake();
		
		if ( this._transAnimationRoot != null )
		{
			// Replaces any Inspector-assigned array with the active csStoryTranslate components
			// under the root.
			this._topPageAnimations = this._transAnimationRoot.GetComponentsInChildren<csStoryTranslate>();
		}
		
	}

	protected override void Start()
	{
		base.Start();

		// Start shows the banner only in the TOPPAGE state, while ShowTapToStart shows it whenever
		// a banner is assigned.
		if( GM.eSceneState == csGameManager.SceneState.TOPPAGE )
		{
			this._banner.showBanner();
		}

		string appVersion = Extras.GetAppVersion();
		// For an app version string s the label reads "v" + s; an empty or null result leaves the
		// label unchanged.
		if( this._labelAppVersion != null && false == string.IsNullOrEmpty( appVersion ) )
		{
            this._labelAppVersion.text = string.Format( "v{0}", appVersion );
		}

	}

	void OnGUI()
	{
		if( C.isDEBUGMODE )
		{
			if( GUI.Button( new Rect( 0f,   0f, 100f, 80f), "XML" ) )
			{
				csTestDataUpdate	xmlUpdate	= base.gameObject.AddComponent<csTestDataUpdate>();
				
				xmlUpdate.InitSetOtherScene();
				
				xmlUpdate.evFinishedUpdate	= () =>
				{
					csPopup.showPopup( ePOPUP_TYPE.OK, "SUCCESS", string.Empty );

					// Both project branches do the same thing: clear evFinishedRefreshCoinList and
					// call requestItemList.
					if( C.kPROJECT == C.PROJECT.DETECT2 )
					{
						GM.BuyCoin.evFinishedRefreshCoinList	= null;
						GM.BuyCoin.requestItemList();	
					}
					else if( C.kPROJECT == C.PROJECT.SUMATORI )
					{
						GM.BuyCoin.evFinishedRefreshCoinList	= null;
						GM.BuyCoin.requestItemList();	
					}
				};
			}

			if( GUI.Button( new Rect( 0f,  80f, 100f, 80f), "X_IKE" ) )
			{
				GM.bCheckResourceMode	= false;
				int playIdx = 0;
				GM.GameInfo._debugLastPlayIdx	= playIdx.ToString();
				// Records play index 0 in _debugLastPlayIdx and moves to LOAD_STORY with the same
				// index.
				csLoadStorySwapData		swapData	= new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE, 5, 0, playIdx.ToString() );
				
				GM.MoveScene( csGameManager.SceneState.LOAD_STORY, swapData );
			}

			if( GUI.Button( new Rect( 0f, 160f, 100f, 80f), "banner" ) )
			{
				this._banner.showBanner();
			}

			if( GUI.Button( new Rect( 0f, 240f, 100f, 80f), "Skip Tutorial" ) )
			{
				GM.GameInfo.UserInfo.IsFirstTimePlay = false;
				OnTapToStart();
			}
		}
	}

	protected override void MoveToStory()
	{
		// if user doesn't have name, register it
		if( C.GM().GameInfo.UserInfo.RegistName.Equals( "N" ) )
		{
			// Returns without moving; the name scene's handler calls MoveToStory again, so this
			// check runs once more against the updated RegistName.
			RegistName();
			return;
		}
		
		csMoveSceneAnimation.FadeOutAlpha( (anim)=>
		                                  {
			csStoryMapDetectSwapData	data	= new csStoryMapDetectSwapData( csGameManager.SceneState.STORY_MAP, 11, 11 );
			GM.MoveScene( csGameManager.SceneState.STORY_MAP, data );
		});
	}

	void RegistName()
	{
		// go to Name Scene
		csMoveSceneAnimation.FadeOutAlpha( (anim)=>
		                                  {
			
			// init and make name scene
			GameObject parent = this.gameObject.transform.parent.gameObject;
			// The name scene is loaded under this page's parent, so it sits beside the top page
			// rather than inside it.
			csName csNameScript	= csAssistFunc.LoadTargetProjectPrefab<csName>( parent, "RegistNameScene", "RegistNameScene" );
			// after name entered..
			csNameScript.evNameEntered	+= ()=>
			{
				MoveToStory();
				
				// Destroyed right after MoveToStory is called, inside the handler raised by the
				// name scene itself.
				Destroy( csNameScript.gameObject );
			};
			
			// fade name scene
			csMoveSceneAnimation.FadeInAlpha( null );
			
			if( anim != null ) 	anim.Remove();
		});
	}
	
	public override void StartTopPageAnimation()
	{
		base.StartTopPageAnimation();
		
		if( this._topPageAnimations != null )
		{
			foreach( csStoryTranslate item in this._topPageAnimations )
			{
				item.Play();
			}
		}
	}

	public override void HideTapToStart()
	{
		base.HideTapToStart();

		if( this._buttonMoveDevice != null )
		{
			// ShowTapToStart reverses each of these four settings and also shows the banner.
			this._buttonMoveDevice.enabled	= false;
		}

		if( this._widgetMoveDevice != null )
		{
			this._widgetMoveDevice.alpha	= 0f;
		}
		
		if( this._buttonInquiry != null )
		{
			this._buttonInquiry.enabled	= false;
		}
		
		if( this._widgetInquiry != null )
		{
			this._widgetInquiry.alpha	= 0f;
		}
	}

	public override void ShowTapToStart()
	{
		base.ShowTapToStart();

		if( this._buttonMoveDevice != null )
		{
			this._buttonMoveDevice.enabled	= true;
		}
		
		if( this._widgetMoveDevice != null )
		{
			this._widgetMoveDevice.alpha	= 1f;
		}
		
		if( this._buttonInquiry != null )
		{
			this._buttonInquiry.enabled	= true;
		}
		
		if( this._widgetInquiry != null )
		{
			this._widgetInquiry.alpha	= 1f;
		}
		
		if( this._banner != null )
		{
			this._banner.showBanner();
		}
	}


	public void	OnMoveDevice()
	{
		csMoveDevicePopup.showPopup( string.Empty );
	}
	
	public void OnInquiry()
	{
		csMoveSceneAnimation.FadeOutAlpha( (anim)=>
		                                  {
			// The inquiry page is created between the fade-out and the fade-in.
			csWebInquiry.createInstanceFromPrefab();
			csMoveSceneAnimation.FadeInAlpha( null );
			
			if( anim != null ) 	anim.Remove();
		});
	}
}
