/*
 * Sends form posts to the game server and hands each reply to callbacks. SendPacket and
 * SendBackgroundPacket both start the Send coroutine. It builds the URL from C.URL_CURRENT and the
 * path table, fills a form from key/value pairs and waits for the WWW request. Then it calls
 * onData with the body or onError with the error text. Only foreground requests are counted for
 * isConnect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the game's server: a request posts its key/value pairs to C.URL_CURRENT plus the path
/// of its type, and the reply body goes back to the caller's handler.
/// </summary>
public class csNetManager : MonoBehaviour
{
	/// <summary>
	/// Every member except Error has a path in kURL_PATH, and Send looks the type up there to build
	/// its URL.
	/// </summary>
	public enum Url_Type
	{
		Error,
		ResourceLastResId,
		MyGetUserState,
		MyGetFileList,
		STGetScenario,
		STGetSideScenario,
		STGetSiori,
		TestGetScenario,
		STEndScene,
		STEndStage,
		STEndRoute,
		STEndSideScene,
		STSetSiori,
		STUnlockStageEnd,
		STDoOverAgain,
		PushAddUser,
		PushStartUpType,
		TrackingDoTrack,
		TestApiPurcharge,
		TestRecordDoubtResult,
		TestRecoredPlayTime,
		UserValueSet,
		UserValueGetAll,
		UserValueRemoveKey,
		UserValueRemoveAll,
		ActiveLog,
		MyRegistName,
		STBuyFile,
		STBuyEnding,
		STUseCoin,
		MyChargeHp,
		MyChargeFree,
		CoinBuy,
	}

	/// <summary>
	/// Paths appended to C.URL_CURRENT, so MyRegistName posts to C.URL_CURRENT +
	/// "/apiMy/registName".
	/// </summary>
	private static readonly Dictionary<Url_Type, string> kURL_PATH = new Dictionary<Url_Type, string>
	{
		{ Url_Type.ResourceLastResId, "/apiResource/lastResId" },
		{ Url_Type.MyGetUserState, "/apiMy/getUserState" },
		{ Url_Type.MyGetFileList, "/apiMy/getFileList" },
		{ Url_Type.STGetScenario, "/apiStory/getScenario" },
		{ Url_Type.STGetSideScenario, "/apiStory/getSideScenario" },
		{ Url_Type.STGetSiori, "/apiStory/getSiori" },
		{ Url_Type.TestGetScenario, "/apiTest/getScenario" },
		{ Url_Type.STEndScene, "/apiStory/endScene" },
		{ Url_Type.STEndStage, "/apiStory/endStage" },
		{ Url_Type.STEndRoute, "/apiStory/endRoute" },
		{ Url_Type.STEndSideScene, "/apiStory/endSideScene" },
		{ Url_Type.STSetSiori, "/apiStory/setSiori" },
		{ Url_Type.STUnlockStageEnd, "/apiStory/unlockStageEnd" },
		{ Url_Type.STDoOverAgain, "/apiStory/doOverAgain" },
		{ Url_Type.PushAddUser, "/apiPush/addUser" },
		{ Url_Type.PushStartUpType, "/apiPush/startUpType" },
		{ Url_Type.TrackingDoTrack, "/apiTracking/doTrack" },
		{ Url_Type.TestApiPurcharge, "/apiTest/apiPurcharge" },
		{ Url_Type.TestRecordDoubtResult, "/apiTest/recordDoubtResult" },
		{ Url_Type.TestRecoredPlayTime, "/apiTest/recordPlayTime" },
		{ Url_Type.UserValueSet, "/apiUserValue/set" },
		{ Url_Type.UserValueGetAll, "/apiUserValue/getAll" },
		{ Url_Type.UserValueRemoveKey, "/apiUserValue/removeKey" },
		{ Url_Type.UserValueRemoveAll, "/apiUserValue/removeAll" },
		{ Url_Type.ActiveLog, "/apiActive/log" },
		{ Url_Type.MyRegistName, "/apiMy/registName" },
		{ Url_Type.STBuyFile, "/apiStory/buyFile" },
		{ Url_Type.STBuyEnding, "/apiStory/buyEnding" },
		{ Url_Type.STUseCoin, "/apiStory/useCoin" },
		{ Url_Type.MyChargeHp, "/apiMy/chargeHp" },
		{ Url_Type.MyChargeFree, "/apiMy/chargeFree" },
		{ Url_Type.CoinBuy, "/apiCoin/buy" },
	};

	/// <summary>
	/// Foreground requests can overlap, so a count keeps isConnect true until the last one returns.
	/// </summary>
	private int _connectCount;

	// True while a foreground request waits for its reply.
	public bool isConnect
	{
		get { return _connectCount > 0; }
	}

	// The foreground request: the screen that sends it waits on its reply.
	public void SendPacket(string[] keyValues, Url_Type type, GameObject target, Func<Url_Type, string, bool> onData, Func<Url_Type, string, bool> onError = null)
	{
		StartCoroutine(Send(keyValues, type, target, onData, onError, true));
	}

	/// <summary>
	/// This is the same request, but it is left out of isConnect and onError has no default.
	/// </summary>
	public void SendBackgroundPacket(string[] keyValues, Url_Type type, GameObject target, Func<Url_Type, string, bool> onData, Func<Url_Type, string, bool> onError)
	{
		StartCoroutine(Send(keyValues, type, target, onData, onError, false));
	}

	private IEnumerator Send(string[] keyValues, Url_Type type, GameObject target, Func<Url_Type, string, bool> onData, Func<Url_Type, string, bool> onError, bool isForeground)
	{
		string url = C.URL_CURRENT + kURL_PATH[type];
		WWWForm form = new WWWForm();
		// keyValues alternates keys and values. {"first_name","A","last_name","B"} gives two
		// fields, and a trailing key with no value is skipped by the i + 1 bound.
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
			form.AddField(keyValues[i], keyValues[i + 1]);

		if (C.IsShowNetworkDebugLog)
			MyDebug.Log("SEND " + type + ", URL = " + url + ", " + String.Join(",", keyValues));

		if (isForeground)
			_connectCount++;
		WWW w = new WWW(url, form);
		yield return w;
		// The count drops as soon as the reply arrives, before the target check, so a request
		// whose target was destroyed still stops counting.
		if (isForeground)
			_connectCount--;

		// The object that asked is gone: nobody is left to take the reply.
		if (target == null)
			yield break;

		// An error reply goes only to onError, and onData is not called.
		if (!String.IsNullOrEmpty(w.error))
		{
			Debug.Log(w.error + ", URL = " + url);
			if (onError != null)
				onError(type, w.error);
		}
		else
		{
			if (C.IsShowNetworkDebugLog)
				MyDebug.Log("RECEIVE " + type + " = " + w.text);
			// The handlers' bool results are ignored here.
			if (onData != null)
				onData(type, w.text);
		}
	}
}
