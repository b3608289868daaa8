/*
 * Base coin-purchase popup. Start subscribes to the game manager's buy-coin events and sends the
 * open tracking log if one was set, and OnDestroy removes those subscriptions. OnBuyCoin looks up
 * the selected coin's price and coin id and starts the purchase. A completed purchase shows a
 * message, raises evFinishedBuyCoin and closes the popup, while OnClose raises evCancel before
 * closing. Subclasses fill CoinId and the two tracking codes before these steps.
 */
using UnityEngine;
using System.Collections.Generic;


public class csRecommandCoinPopup : csPopupComponentBase
{
    public const string kTRACKING_PP_OPEN   = "PP_OPEN_";
    public const string kTRACKING_PP_PURC   = "PP_PURC_";
    public const string kTRACKING_MASTER_ID = "";
    public const string kTRACKING_SUSPECT   = "_99_SUSPECT";
    public  const string kTRACKING_START     = "_99_START";
    public  const string kTRACKING_END       = "_99_END";

    #region Event

    public delegate void BuyCancel();
    public event BuyCancel evCancel = null;

    public delegate void FinishedBuyCoin();
    public event FinishedBuyCoin evFinishedBuyCoin = null;

    #endregion


    private string _coinId = null;
    /// <summary>
    /// Set by subclasses; OnBuyCoin does nothing while it is still null.
    /// </summary>
    protected string CoinId
    {
        get { return _coinId; }
        set { _coinId = value; }
    }


    /// <summary>
    /// Set by subclasses; a null or empty code means no analytics log is sent for that step.
    /// </summary>
    protected string _trackingCodeOpen;
    protected string _trackingCodeBuy;


    #region Unity Callback

    protected override void Start()
    {
        base.Start();

        GM.BuyCoin.evClose += evClose;
        GM.BuyCoin.evCompleteBuyPop += evCompleteBuyPop;
        GM.BuyCoin.evInvalidBuyPop += evInvalidBuyPop;

        // Sent in Start, so the open code has to be set before then, as the subclass's setData
        // does.
        if (string.IsNullOrEmpty(_trackingCodeOpen) == false)
        {
            GM.sendMyAnalyticsLog(_trackingCodeOpen);
        }
    }


    /// <summary>
    /// Subclasses that override this call base to release the buy-coin subscriptions; without that,
    /// the buy-coin events keep a reference to the destroyed popup.
    /// </summary>
    protected virtual void OnDestroy()
    {
        GM.BuyCoin.evClose -= evClose;
        GM.BuyCoin.evCompleteBuyPop -= evCompleteBuyPop;
        GM.BuyCoin.evInvalidBuyPop -= evInvalidBuyPop;
    }

    #endregion


    #region memberfunction

    public void OnClose()
    {
        if (object.ReferenceEquals(evCancel, null) == false)
        {
            evCancel();
        }
        this.OnBack();
    }


    public void OnBuyCoin()
    {
        if (string.IsNullOrEmpty(_trackingCodeBuy) == false)
        {
            GM.sendMyAnalyticsLog(_trackingCodeBuy);
        }

        if (object.ReferenceEquals(_coinId, null) == false)
        {
            // An unknown coin id shows an error popup and stops before any purchase request.
            Dictionary<string,string> coinInfo = GM.StrMgr.Coin.getDic(_coinId);

            if (object.ReferenceEquals(coinInfo, null) == true)
            {
                csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "Not found coinid = " + _coinId);
                return;
            }

            // Both fields are read as strings from the coin table and converted to int before
            // buyCoin is called.
            int price = csAssistFunc.ToInt(coinInfo["price"]);
            int coinid = csAssistFunc.ToInt(coinInfo["coin_id"]);

            GM.BuyCoin.buyCoin(price, coinid);
        }
    }

    #endregion


    #region event callback

    private void evClose()
    {
    }


    /// <summary>
    /// Raised by the buy-coin manager after a purchase. It shows a bottom message, notifies
    /// listeners and then closes this popup.
    /// </summary>
    private void evCompleteBuyPop()
    {
        csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));

        if (object.ReferenceEquals(evFinishedBuyCoin, null) == false)
        {
            evFinishedBuyCoin();
        }

        this.OnBack();
    }


    private void evInvalidBuyPop()
    {
    }

    #endregion
}
