/*
 * Plays a doubt effect for a talking character. AllSet zooms the story camera toward the
 * character, then drawDoubtAnimation spawns an animation prefab under _objDoubt and subscribes to
 * its events. The orb-start event spawns a light-orb prefab, whose end event calls AllFinish. The
 * doubt animation's own end event also calls AllFinish, except for DoubtTrue outside dummy mode.
 * AllFinish resets the phase, raises evDoubtEnd and has the animation destroy its objects. ZoomOut
 * returns the camera to the position AllSet saved.
 */
using UnityEngine;

public class csStoryDoubtPhaseController : MonoBehaviour {
	public delegate void DoubtEnd( DoubtType doubtType );
	public event DoubtEnd evDoubtEnd;
	
	/// <summary>
	/// 疑問の種類.
	/// </summary>
	public enum DoubtType {
		DoubtTrue,		// 肯定疑問
		DoubtNeutral,	// 中立疑問
		DoubtFalse		// 否定疑問
	}
	
	/// <summary>
	/// 疑問フェーズ.	
	/// </summary>
	private enum DoubtPhase {
		Animating,		// アニメーション中
		Finish			// 終了
	}
	
	private csDoubtAnimation		_doubtAnimation;
	[SerializeField] private GameObject 	_objDoubt;
	[SerializeField] private csStory		_story;
	private DoubtPhase				_phase = DoubtPhase.Finish;				// 現在のアニメーションフェーズ
	private Vector3					_startCameraPos;
	private Vector2					_orbCenter;					// オーブの中心座標
	
	// カメラワーク
	public float to_pos_x = -40.0f  ;
	public float to_pos_y =  290.0f ;
	public float to_pos_z = -410.0f ;

	public float _zoomin_duration	 = 0.3f ;
	public float _zoomin_delay		 = 0.05f;

	public float _zoomout_delay		 = 0.0f;
	public float _zoomout_duration	 = 0.3f;
	
	/// <summary>
	/// 疑問の種類.
	/// </summary>
	private DoubtType				_doubtType = DoubtType.DoubtNeutral;
	private bool					_isDammy = true;
	private csTalkChar				_talkChar;
	private SceneData.SpriteData	_tempSpriteData;

		
	public void evCameraWorkEnd()
	{
	}
	
	private void evFinishedTemporaryData(string key){
		AllSet();
	}
	
	
	private void AllSet(){
		// Ignores the call while an effect is animating, so a second prefab is not spawned and the
		// saved camera position is not overwritten.
		if(_phase != DoubtPhase.Finish){
			return;
		}
		
		if(_story != null){
			// Stored before the zoom so that ZoomOut can move back here.
			_startCameraPos = _story.CameraWork.ContentCameraPos;
				
			// キャラの顔座標を中心にズームさせる
			if(_talkChar!=null){
				// Target is offset from the parent's local position, but z is set outright. With
				// the parent at (100, 0, 50) and the defaults, the target is (60, 290, -410).
				Vector3 to_pos = _talkChar.gameObject.transform.parent.localPosition;
				to_pos.x += to_pos_x;
				to_pos.y += to_pos_y;
				to_pos.z = to_pos_z;
				_story.CameraWork.MoveToPosition(to_pos,_zoomin_duration,_zoomin_delay,iTween.EaseType.easeInExpo);
			}
			
		}
		
		drawDoubtAnimation(_talkChar, _doubtType);
	}		
	
	/// <summary>
	/// 疑問アニメーションを表示.
	/// </summary>
	/// <param name='talkChar'>
	/// 疑問アニメーションのキャラクタ.
	/// </param>
	/// <param name='doubtType'>
	/// 疑問の種類.
	/// </param>
	public void drawDoubtAnimation(csTalkChar talkChar, DoubtType doubtType)
	{
		// アニメーションフェーズをアニメーション中に変更.
		_phase = DoubtPhase.Animating;
		_doubtType = doubtType;
		
		
		// 疑問アニメーションプレハブを読み込む.
		string doubtAnimationPath = "Prefabs/Story/Animation/" + doubtType.ToString();
		// While _isDammy is set, the prefab comes from the Dammy subfolder; either path ends in
		// the enum name, such as DoubtFalse.
		if(_isDammy){
			Debug.Log("Doubt Dammy!!!!!!!!!!!!!!!!!!!!!");
			doubtAnimationPath = "Prefabs/Story/Animation/Dammy/" + doubtType.ToString();
		}
		GameObject doubtAnimation					= NGUITools.AddChild( _objDoubt, Resources.Load( doubtAnimationPath ) as GameObject );
		doubtAnimation.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
		_doubtAnimation								= doubtAnimation.GetComponent<csDoubtAnimation>();
		
		//アニメーションの目MAP切り替え時に、リストと紐付かせる
		if(_tempSpriteData != null){
			_doubtAnimation.SetEyeAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.Fullname));
			_doubtAnimation.SetMouthAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.FullnameMouse));
		}else{
			_doubtAnimation.SetEyeAnimation(null);
			_doubtAnimation.SetMouthAnimation(null);
		}
		
		_doubtAnimation.SetChar(talkChar);
		
		// 光の柱イベント登録.
		_doubtAnimation.evDoubtStartOrb += evDoubtStartOrb;
		_doubtAnimation.evAnimationEnd  += evFinishDoubtAnimation;
	}
	
	
	/// <summary>
	/// 光の柱を表示.
	/// </summary>
	private void drawLightOrb()
	{
		// 光の柱プレハブを読み込む.
		string doubtLightOrbAnimationPath 			= "Prefabs/Story/Animation/DoubtLightOrb";
		GameObject doubtLightOrbAnimation			= NGUITools.AddChild( _objDoubt, Resources.Load( doubtLightOrbAnimationPath ) as GameObject );
		// The orb is placed at _orbCenter in _objDoubt's local space, with z at 0.
		doubtLightOrbAnimation.transform.localPosition	= new Vector3(
			_orbCenter.x,
			_orbCenter.y,
			0.0f
		);
		csDoubtLightOrbAnimation doubtLightOrbAnimationController	= doubtLightOrbAnimation.GetComponent<csDoubtLightOrbAnimation>();
		doubtLightOrbAnimationController.evLightOrbAnimationEnd		+= evDoubtEndOrb;
	}

	/// <summary>
	/// 光の柱アニメーションスタート.
	/// </summary>
	private void evDoubtStartOrb()
	{
		// 光の柱アニメーション表示.
		drawLightOrb();
	}
	
	private void evDoubtEndOrb(){
		AllFinish();
	}
	
	private void evFinishDoubtAnimation(){
		if(_isDammy){
			AllFinish();
		}else{
			// For DoubtTrue outside dummy mode, nothing finishes here, so AllFinish runs only from
			// evDoubtEndOrb.
			if(_doubtType == DoubtType.DoubtTrue){
				//肯定疑問は終了時に否定疑問　アニメ中なので処理しない
			}else{
				AllFinish();
			}
		}
	}
	
		
	public void ZoomOut(){
		// Relies on AllSet having stored _startCameraPos; the return move uses linear easing.
		Vector3 to_pos = _startCameraPos;
		_story.CameraWork.MoveToPosition(to_pos,_zoomout_duration,_zoomout_delay,iTween.EaseType.linear);
	}
	
	private void AllFinish(){
		_tempSpriteData = null;
		// アニメーションフェーズを終了に変更.
		_phase = DoubtPhase.Finish;
		// 疑問演出終了時イベント発火.
		if ( evDoubtEnd != null ) {
			// Subscribers receive the type of the effect that just ended.
			evDoubtEnd(_doubtType);
		}
		// Runs after the event, on the most recently spawned doubt animation.
		_doubtAnimation.DestoryObjs();
	}
}
