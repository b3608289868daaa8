// Stand-in for the Java class com.unity3d.player.UnityPlayer: the app's activity and UnitySendMessage back to the game.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>The app's activity; the stand-ins need nothing of it.</summary>
        public static readonly object currentActivity = new object();

        /// <summary>Sends a message to the named object, delivered on the game's next frame as the phone does.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Host.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null)
                    Debug.LogWarning("UnitySendMessage: object " + objectName + " not found");
                else
                    go.SendMessage(methodName, message);
            });
        }
    }
}
