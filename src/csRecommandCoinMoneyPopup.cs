/*
 * Shows a purchase popup for a set of coin buttons described by a set-popup record, and hands the
 * chosen coin to the base popup's buy flow. The static IsHaveRecommandCoin overloads chain from
 * popup id to record to each button's coin id. They report true when any button's coin passes the
 * coin-relation check against the non-consumable items list. setData has to run before Start,
 * because Start reads the stored record to fill the title, the background and one of three button
 * layouts. Each button's touch event feeds evTouchItem, which sets the coin id and the buy
 * tracking code and then calls OnBuyCoin.
 */
using UnityEngine;

public class csRecommandCoinMoneyPopup : csRecommandCoinPopup
{
    #region SerializeField

    [SerializeField]
    private UILabel _labelTitlePlaying;

    [SerializeField]
    private UITexture _texBG;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private csUIGrid _grid;

    [SerializeField]
    private GameObject _objGroup1;

    [SerializeField]
    private GameObject _objGroup2;

    [SerializeField]
    private GameObject _objGroup3;

    [SerializeField]
    private csRecommandCoinMoneyBuyItem _itemGroup01;

    [SerializeField]
    private csRecommandCoinMoneyBuyItem[] _itemGroup02;

    #endregion


    /// <summary>
    /// Set-popup record stored by setData and read by Start and evTouchItem; when it is null, Start
    /// leaves all three groups hidden.
    /// </summary>
    private csSetPopupParser.csSetPopupInfo _info;


    #region static function

    public static csRecommandCoinMoneyPopup createInstanceFromPrefab()
    {
        // Loads the popup prefab under the main root; setData on the returned instance has to come
        // before its Start for any buttons to appear.
        return csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinMoneyPopup>(C.MAINROOT(), "Common", "RecommandCoinPopup");
    }


    /// <summary>
    /// Returns false when the popup id has no set-popup record, otherwise defers to the record
    /// overload.
    /// </summary>
    public static bool IsHaveRecommandCoin(string popupId)
    {
        bool rtn = false;

        csSetPopupParser.csSetPopupInfo spInfo = C.GM().StrMgr.SetPopup.getSetPopupInfo(popupId);
        if (spInfo != null)
        {
            rtn = csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), spInfo);
        }

        return rtn;
    }


    /// <summary>
    /// Stops at the first button whose coin passes the check, and an empty BtnList yields false.
    /// Example: buttons with coins A and B, where only B passes checkHaveItem, return true after
    /// two checks.
    /// </summary>
    public static bool IsHaveRecommandCoin(csGameManager gm, csSetPopupParser.csSetPopupInfo info)
    {
        bool rtn = false;

        foreach (csSetPopupCoinsParser.SetPopupCoinInfo btn in info.BtnList)
        {
            if (csRecommandCoinMoneyPopup.IsHaveRecommandCoin(gm, btn.CoinId) == true)
            {
                rtn = true;
                break;
            }
        }


        return rtn;
    }


    public static bool IsHaveRecommandCoin(csGameManager gm, string coinId)
    {
        // Passes the game's non-consumable items list to the coin-relation table; the rule for a
        // match lives in checkHaveItem.
        return gm.StrMgr.CoinRelation.checkHaveItem(gm.GameInfo.ItemInfo.NonConsumableItemsForCheck, coinId);
    }
    #endregion


    #region Unity callback

    protected override void Start()
    {
        base.Start();

        // All three layouts start hidden so that only the one matching the button count is shown
        // below; with zero buttons none are shown.
        _objGroup1.SetActive(false);
        _objGroup2.SetActive(false);
        _objGroup3.SetActive(false);

        // The fixed one- and two-button items are subscribed whichever layout ends up active, and
        // OnDestroy removes the same handlers.
        _itemGroup01.evTouchItem += this.evTouchItem;
        foreach (csRecommandCoinMoneyBuyItem item in _itemGroup02)
        {
            item.evTouchItem += this.evTouchItem;
        }


        if (object.ReferenceEquals(_info, null) == false)
        {
            _labelTitlePlaying.text = _info.Title;
            _texBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _info.ImgPath);
            // The layout is picked by button count. One button uses the single fixed item, two use
            // the two fixed items in list order, and three or more build items from prefabs into
            // the scrolling grid. Example: 4 buttons create 4 grid items.
            if (_info.BtnList.Count == 1)
            {
                _objGroup1.SetActive(true);
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btn in _info.BtnList)
                {
                    _itemGroup01.setCoinInfo(btn.CoinId, btn.BtnName);
                }
            }
            else if (_info.BtnList.Count == 2)
            {
                _objGroup2.SetActive(true);
                int btnIdx = 0;
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btn in _info.BtnList)
                {
                    // btnIdx follows list order, so the first button goes to _itemGroup02[0] and
                    // the second to _itemGroup02[1].
                    _itemGroup02[btnIdx].setCoinInfo(btn.CoinId, btn.BtnName);
                    btnIdx++;
                }
            }
            else if (_info.BtnList.Count >= 3)
            {
                _objGroup3.SetActive(true);
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btn in _info.BtnList)
                {
                    // The prefab variant is chosen by the button's Type; each created item is
                    // subscribed here and unsubscribed in OnDestroy by walking the grid.
                    csRecommandCoinMoneyBuyItem item = csRecommandCoinMoneyBuyItem.createFromPrefab(btn.Type);
                    _grid.AddChild(item.transform, false);
                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    item.setCoinInfo(btn.CoinId, btn.BtnName);
                    item.evTouchItem += this.evTouchItem;
                }

                // Runs after all items are added so the view starts at the beginning of the filled
                // grid.
                _scrollView.ResetPosition();
            }
        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        _itemGroup01.evTouchItem -= this.evTouchItem;
        foreach (csRecommandCoinMoneyBuyItem item in _itemGroup02)
        {
            item.evTouchItem -= this.evTouchItem;
        }

        // Grid children exist only in the three-or-more layout, so the grid walk is limited to
        // when that group is active.
        if (_objGroup3.activeSelf == true)
        {
            for(int i=0; i<_grid.GetChildList().size; i++)
            {
                Transform child = _grid.GetChild(i);
                csRecommandCoinMoneyBuyItem item = child.GetComponent<csRecommandCoinMoneyBuyItem>();
                item.evTouchItem -= this.evTouchItem;
            }
        }
    }

    #endregion


    #region event callback function

    public void setData(csSetPopupParser.csSetPopupInfo info)
    {
        _info = info;
        // The open tracking code is built only when the record has a scenario master id, in the
        // form open prefix, master id, underscore, popup id. Otherwise it stays unset and base
        // Start sends no open log.
        if (string.IsNullOrEmpty(info.SceMasterId) == false)
        {
            _trackingCodeOpen = kTRACKING_PP_OPEN + info.SceMasterId + string.Empty;
            _trackingCodeOpen += "_" + info.PopupId;
        }
    }

    /// <summary>
    /// Called by any button item with its coin id. It stores the id for OnBuyCoin and builds the
    /// purchase code from the purchase prefix, a fixed zero segment, the coin id and the popup id.
    /// </summary>
    private void evTouchItem(string coinId)
    {
        this.CoinId = coinId;

        _trackingCodeBuy = kTRACKING_PP_PURC + "00_00_00_00_" + coinId + string.Empty;
        _trackingCodeBuy += "_" + _info.PopupId;
        this.OnBuyCoin();
    }

    #endregion
}
