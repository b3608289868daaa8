/*
 * Displays one ReinvestigationData entry: setData must run before Start, which hides both sprites,
 * activates the played marker only when IsRead is set, and loads the thumbnail under "THUMB/".
 * DoAlpha fades the texture, and OnTouchItem passes this cell to evTouchItem subscribers.
 */
using UnityEngine;

public class csSumatoriStoryResultReinvestigationCell : MonoBehaviour {
	[SerializeField] private UITexture	_texture;
	[SerializeField] private UISprite	_spritePlayed;
	[SerializeField] private UISprite	_spriteButton;

	private ReinvestigationData			_reinvestigationData;

	public delegate void TouchItem( csSumatoriStoryResultReinvestigationCell item );
	public event TouchItem				evTouchItem;

	public ReinvestigationData Data
	{
		get { return this._reinvestigationData; }
	}

	void Start() 
	{	
		this._spritePlayed.alpha = 0f;
		this._spriteButton.alpha = 0f;
		this._spritePlayed.gameObject.SetActive( this._reinvestigationData.IsRead );


		this._texture.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/"+ this._reinvestigationData.Thumbnail );
	}

	public void setData( ReinvestigationData	data )
	{
		this._reinvestigationData = data;

	}

	public void	OnTouchItem()
	{
		if( this.evTouchItem != null ) this.evTouchItem( this );
	}
	
	public void	DoAlpha( float from, float to, float delay = 0f, float duration = 0.2f )
	{
		this._texture.alpha	= from;
		
		// Stops every iTween on this object first, so a new fade does not run alongside an earlier
		// one.
		iTween.Stop( this.gameObject );
		
		iTweenManager.PlayWithHashTable( from, to, duration, delay, "evUpdateAlpha", iTween.EaseType.linear.ToString(), iTween.LoopType.none, this.gameObject, "evEndAlpha", this.gameObject );
	}
	
	
	private void evUpdateAlpha( float v )
	{
		float	alpha	= Mathf.Clamp01( v );
		
		this._texture.alpha	= alpha;

		// The sprites only ever gain alpha here, so a fade-out dims the texture while the sprites
		// keep their highest value.
		this._spritePlayed.alpha = Mathf.Max(this._spritePlayed.alpha, alpha);

		this._spriteButton.alpha = Mathf.Max(this._spriteButton.alpha, alpha);
	}
	
	
	private void evEndAlpha()
	{
	}
}
