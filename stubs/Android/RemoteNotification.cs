// Stand-in for the Java plugin class com.lannelia.remotepush.RemoteNotification: registration answers with a token.
using com.unity3d.player;
using UnityEngine;

namespace com.lannelia.remotepush
{
    public static class RemoteNotification
    {
        /// <summary>The type of the push the app was opened from (set before the game starts).</summary>
        public static string openType;

        internal static void Reset() { openType = null; }

        public static void setListener(string objName, string funcName) { }

        public static string getOpenType(object activity) { return openType; }

        public static void clearOpenType() { openType = null; }

        public static void clearRemoteNotification(object activity) { Debug.Log("RemotePush clear"); }

        /// <summary>Registers with the push service; the token comes back to objName.funcName.</summary>
        public static void regist(object activity, string senderId, string objName, string funcName)
        {
            Debug.Log("RemotePush regist " + senderId);
            UnityPlayer.UnitySendMessage(objName, funcName, "token-" + senderId);
        }
    }
}
