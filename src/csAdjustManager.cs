/*
 * Sends analytics events through the Adjust SDK. Start reads the tokens from C and returns early
 * when the app token is empty. Otherwise it starts the SDK in sandbox for debug, develop or QA
 * builds and in production for the rest, then logs a splash display event. The public methods
 * build screen-view, button-tap and purchase events; they do nothing while the app token is empty,
 * so nothing is sent before Start runs. Each event then passes through addEvent, which adds shared
 * partner parameters and sends it.
 */
using UnityEngine;
using System;
using com.adjust.sdk;

// =========================================================================
// class. Adjust マネージャー
public class csAdjustManager : SingletonMonoBehaviour<csAdjustManager>
{
    // =========================================================================
    public enum EventActionName
    {
        display,
        tap,
        flick,
        swipe,
        scroll,
        signup,
    }


    // =========================================================================
    public enum EventTapName
    {
        back,
        yes,
        no,
        ok,
        close,
        buy,
    }


    // Adjust固有のキー -----
    private string appToken      = string.Empty;        // Adjustのアプリトークン
    private string startEventTest  = string.Empty;      // StartAppEventが発火するのはアプリ一度きりです。検証したいときは発行してください
    private string coinToken       = string.Empty;
    private string eventToken      = string.Empty;

    // Adjust共通キー -----
    private const string kCLM_SCREEN		= "screen";
    private const string kCLM_EVENT_CATEGORY = "event_category";
    private const string kCLM_EVENT_ACTION	= "event_action";
    private const string kCLM_EVENT_VALUE	= "event_value";
    private const string kCLM_EVENT_LABEL	= "event_label";
    private const string kCLM_REFERER		= "referer";
    private const string kCLM_PARAMS		= "params";
    private const string kCLM_ENVIRONMENT	= "environment";
    private const string kCLM_ADID			= "adid";
    private const string kCLM_APP_VER		= "app_ver";
    private const string kCLM_MEMBER_ID		= "member_id";

    private string kSTR_RELEASE_MODE
    {
        get
        {
            // Uses the same three flags as Start, so the environment parameter matches the SDK
            // environment.
            return (!C.isDEBUGMODE && !C.isDEVELOP_MODE && !C.isQA_MODE ? "production" : "sandbox");
        }
    }

    // =========================================================================
    private void Start()
    {
        appToken       = C.kAdjustAppid_and;
        startEventTest = C.kAdjustApp_StartApp_and;
        eventToken     = C.kAdjustApp_Event_and;
        coinToken      = C.kAdjustApp_Coin_and;

        // Without an app token the SDK is never started, and every add method returns early too.
        if( string.IsNullOrEmpty(appToken) ) {
            return;
        }

        // setup
        bool isTestMode = (C.isDEBUGMODE || C.isDEVELOP_MODE || C.isQA_MODE ? true : false);		// 本番以外はテストモードで計測

        AdjustConfig ajc = new AdjustConfig(appToken, (isTestMode ? AdjustEnvironment.Sandbox : AdjustEnvironment.Production ));
        {
            ajc.setStartAutomatically(true);
            // Verbose logging in test builds, assert-level only in production.
            ajc.setLogLevel(isTestMode ? AdjustLogLevel.Verbose : AdjustLogLevel.Assert );
        }
        Adjust.start(ajc);

        // Splash画面の計測
        addEventAtDisplayName( "splash" );
    }


    // =========================================================================
    private void addEvent( AdjustEvent adjustEvent )
    {
        // Advertiser id, user id and app version are added only when non-empty, and the
        // environment always. C.GM() and its GameInfo.UserInfo must be non-null whenever an event
        // is sent.
        if( string.IsNullOrEmpty(C.GM().advertisersId) == false ) {
        	adjustEvent.addPartnerParameter(kCLM_ADID, C.GM().advertisersId);
        }

        if( string.IsNullOrEmpty(C.GM().GameInfo.UserInfo.UserID) == false ) {
        	adjustEvent.addPartnerParameter(kCLM_MEMBER_ID, C.GM().GameInfo.UserInfo.UserID);
        }

        if (string.IsNullOrEmpty(Extras.GetAppVersion()) == false) {
            adjustEvent.addPartnerParameter(kCLM_APP_VER, Extras.GetAppVersion());
        }

        adjustEvent.addPartnerParameter(kCLM_ENVIRONMENT, kSTR_RELEASE_MODE);
        Adjust.trackEvent(adjustEvent);		// event送信
    }


    // =========================================================================
    // 画面の表示を行った際の計測
    public void addEventAtDisplayName( string displayName, string detail = null )
    {
        if( string.IsNullOrEmpty(appToken) ) {
            return;
        }

        // Screen views and taps share eventToken and are told apart by the event_action parameter.
        AdjustEvent adjustEvent = new AdjustEvent( eventToken );

        adjustEvent.addPartnerParameter( kCLM_SCREEN,       displayName );
        adjustEvent.addPartnerParameter( kCLM_EVENT_ACTION, EventActionName.display.ToString() );
        if( string.IsNullOrEmpty(detail) == false ) {
            // Percent-encoded with Uri.EscapeDataString, so "a b" is sent as "a%20b".
            detail = Uri.EscapeDataString(detail);
            adjustEvent.addPartnerParameter( kCLM_EVENT_LABEL,  detail );
        }
        addEvent(adjustEvent);
    }

    // =========================================================================
    // 画面上でボタンを操作したときの計測 
    public void addEventAtButtonTap( string displayName, EventTapName tapType, string val = null )
    {
        if( string.IsNullOrEmpty(appToken) ) {
            return;
        }

        AdjustEvent adjustEvent = new AdjustEvent( eventToken );

        adjustEvent.addPartnerParameter( kCLM_SCREEN,       displayName );
        adjustEvent.addPartnerParameter( kCLM_EVENT_ACTION, EventActionName.tap.ToString() );	
        // The tap kind is sent as its enum name, so EventTapName.ok becomes "ok".
        adjustEvent.addPartnerParameter( kCLM_EVENT_LABEL,  tapType.ToString() );     
        if( string.IsNullOrEmpty(val) == false ) {
            val = Uri.EscapeDataString(val);			
            adjustEvent.addPartnerParameter( kCLM_EVENT_VALUE,  val );         
        }
        addEvent(adjustEvent);
    }


    // =========================================================================
    // 課金を行ったときの計測
    public void addEventPurchase( string price, string itemId, string itemName, string productId )
    {
        if( string.IsNullOrEmpty(appToken) ) {
            return;
        }

        // Purchases use coinToken, separate from the screen and tap events.
        AdjustEvent adjustEvent = new AdjustEvent( coinToken );

        adjustEvent.setRevenue(csAssistFunc.ToDouble(price), "JPY");

        // These fields are added as given, without the encoding or empty checks used for labels
        // and values above.
        adjustEvent.addPartnerParameter("item_id",     itemId);      
        adjustEvent.addPartnerParameter("item_name",   itemName);      
        adjustEvent.addPartnerParameter("product_id",  productId); 

        addEvent(adjustEvent);
    }
}
