/*
 * Static helpers that forward app start, screen, user id and event calls to
 * GoogleAnalyticsAndroidManager. startApp picks the tracking id from C.kPROJECT.
 */
using UnityEngine;

public class GAManager : MonoBehaviour {

	static GoogleAnalyticsV4 GA{
		get{
			return GoogleAnalyticsV4.getInstance();
		}
	}

	public static void startApp(){
		// If C.kPROJECT is neither DETECT2 nor SUMATORI, the id stays empty and Init receives an
		// empty string.
		string id = string.Empty;
		if( C.kPROJECT == C.PROJECT.DETECT2 ){
			id = "YOUR_GA_TRACKING_ID_DETECT2";
		}else if( C.kPROJECT == C.PROJECT.SUMATORI ){
			id = "YOUR_GA_TRACKING_ID_SUMATORI";
		}

		GoogleAnalyticsAndroidManager.Init( id );
	}


	public static void sendScreen(string name){
		GoogleAnalyticsAndroidManager.SendScreenName(name);
	}


	public static void SendUserId(string userid){
		GoogleAnalyticsAndroidManager.SendUserId( userid );
	}
	
	public static void SendEvent(string category, string action, string label){
		GoogleAnalyticsAndroidManager.SendEvent(category, action, label);
	}
	
}
