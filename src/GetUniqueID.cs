/*
 * Returns a device identifier, preferring a value cached encrypted in PlayerPrefs. On a cache
 * miss, GetAdvertisersID asks an Android Java helper, passing the current activity plus the
 * optional target and funcName. It then encrypts the result and stores it under an encrypted key.
 * getGuid returns a new random GUID on each call.
 */
using UnityEngine;
using System;

public class GetUniqueID : MonoBehaviour {
	public static string getGuid(){
		return Guid.NewGuid().ToString();
	}

	/*****************
	* return string
	* */
	public static string GetAdvertisersID(string target = null, string funcName = null){
		string userkey = csAssistFunc.EncriptString("user_dbwjdkdlel");
		// A key that exists but holds an empty string counts as a miss, so the Java lookup runs
		// again.
		if(PlayerPrefs.HasKey(userkey) && !string.IsNullOrEmpty(PlayerPrefs.GetString(userkey))){
			return csAssistFunc.DecriptString( PlayerPrefs.GetString(userkey) );
		}

		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {

			using(AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				using(AndroidJavaClass getUnique = new AndroidJavaClass("com.lannelia.getuniqueid.UniqueID")) {
					
					string myUUID = getUnique.CallStatic<string>("getAdvertisersID", new object[]{context, target, funcName} );
					// A null, empty, all-zero or all-F id is replaced by a random GUID, which is
					// also cached so later calls return the same value.
					if(string.IsNullOrEmpty(myUUID) ||
					   myUUID.Equals("00000000-0000-0000-0000-000000000000") ||
					   myUUID.Equals("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF") ){

						myUUID = Guid.NewGuid().ToString();
						string valzip = csAssistFunc.EncriptString(myUUID);
						PlayerPrefs.SetString(userkey, valzip);
						
						return myUUID;
					}
					
					Debug.Log (" atta = "+myUUID);
					string val = csAssistFunc.EncriptString(myUUID);
					PlayerPrefs.SetString(userkey, val);

					return myUUID;
				}
			}
		}
	}

	/// <summary>
	/// Same result and caching as GetAdvertisersID, with null target and funcName.
	/// </summary>
	public static string getDeviceID(){
		return GetAdvertisersID();
	}
}
