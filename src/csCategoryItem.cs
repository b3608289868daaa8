/*
 * Shows one category entry: setData must run before Start, which loads both textures from paths
 * under "THUMB/", and OnTouchItem passes the stored link to any evTouchecItem subscriber.
 */
using UnityEngine;

public class csCategoryItem : MonoBehaviour {

	public delegate void TouchedItem(string link);
	public TouchedItem evTouchecItem;
	
	[SerializeField] private UITexture _tex;
	[SerializeField] private UITexture _texBtn;

	private string _texPath;
	private string _texBtnPath;
	private string _link;

	public string Link
	{
		get { return this._link; }
	}

	void Start ()
	{
		Texture texture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/"+ this._texPath );
		// A null texture leaves the widget's current texture unchanged.
		if( texture != null )  this._tex.mainTexture = texture;

		texture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( "THUMB/"+ this._texBtnPath );
		if( texture != null )  this._texBtn.mainTexture = texture;

	}

	public void setData( string texturePath, string btnPath, string link )
	{
		this._texPath 	= texturePath;
		this._texBtnPath	= btnPath;
		this._link 		= link;
	}


	public void OnTouchItem()
	{
		if( this.evTouchecItem != null ) this.evTouchecItem( this._link );
	}

}
