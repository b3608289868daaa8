/*
 * Builds a scrollable popup of category items from the nested dictionary at
 * GM.StrMgr.CategoryPopup.Dic, one item per outer key, each entry needing texture_path,
 * texture_btn_path and link values. Tapping an item, or calling OnJumpLink for the item
 * UICenterOnChild has centered, logs a tap through csAdjustManager when an instance exists and
 * then opens the link with Application.OpenURL.
 */
using UnityEngine;
using System.Collections.Generic;

public class csCategoryPopup : csPopupComponentBase {

	[SerializeField] private Object _prefabItem;
	[SerializeField] private UIScrollView _scroll;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UICenterOnChild _centerOn;


	public static csCategoryPopup createInstanceFromPrefab()
	{
		return csAssistFunc.LoadTargetProjectPrefab<csCategoryPopup>( C.MAINROOT(), "Common", "CategoryPopup" );
	}

	protected override void Awake()
	{
		base.Awake();

		Dictionary<string, Dictionary<string, string>> categories = GM.StrMgr.CategoryPopup.Dic;

		foreach( string sce_id in categories.Keys )
		{
			Dictionary<string, string> data = categories[sce_id];

			// A missing key in any entry throws KeyNotFoundException, and the remaining items are
			// not added.
			this.addItem( data["texture_path"], data["texture_btn_path"], data["link"] );
		}
		
		this._scroll.ResetPosition();
		this._grid.Reposition();

	}

	protected override void Start()
	{
		base.Start();
		this._scroll.ResetPosition();
		this._grid.Reposition();
	}

	private void addItem( string texturePath, string btnPath, string link )
	{
		// setData is called in the same call as Instantiate, before the new item's Start runs, so
		// the item's texture paths are set when it loads them.
		GameObject item = Instantiate( this._prefabItem ) as GameObject;
		this._grid.AddChild( item.transform );
		item.transform.localScale = Vector3.one;

		csCategoryItem itemScript = item.GetComponent<csCategoryItem>();
		itemScript.setData( texturePath, btnPath, link );

		itemScript.evTouchecItem += ( string touchLink ) => 
		{
			if( SingletonMonoBehaviour<csAdjustManager>.Instance != null ) 
			{
				SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtButtonTap( this.GetType().ToString(), csAdjustManager.EventTapName.yes, touchLink );
			}
			
			Application.OpenURL( touchLink );
		};
	}

	public void OnJumpLink()
	{
		csCategoryItem itemScript = this._centerOn.centeredObject.GetComponent<csCategoryItem>();
		if( SingletonMonoBehaviour<csAdjustManager>.Instance != null ) 
		{
			SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtButtonTap( this.GetType().ToString(), csAdjustManager.EventTapName.yes, itemScript.Link );
		}
		Application.OpenURL( itemScript.Link );
	}

}
