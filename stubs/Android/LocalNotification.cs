// Stand-in for the Java plugin class com.lannelia.localpush.LocalNotification: local notifications kept in a list and logged.
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.lannelia.localpush
{
    public static class LocalNotification
    {
        public struct Push
        {
            public int id;
            public string title, message, date, ud;
        }

        /// <summary>The scheduled notifications, oldest first.</summary>
        public static readonly List<Push> Scheduled = new List<Push>();

        /// <summary>The type of the notification the app was opened from (set before the game starts).</summary>
        public static string openType;

        private static string _listener, _method;

        internal static void Reset()
        {
            Scheduled.Clear();
            openType = null;
            _listener = _method = null;
        }

        /// <summary>The user taps a notification while the app runs: its type goes to the listener.</summary>
        public static void Open(string type) { UnityPlayer.UnitySendMessage(_listener, _method, type); }

        public static void setListener(string objName, string funcName)
        {
            _listener = objName;
            _method = funcName;
        }

        public static string getOpenType(object activity) { return openType; }

        public static void clearOpenType() { openType = null; }

        public static void setLocalPush(object activity, string title, string message, string date)
        {
            setLocalPushId(activity, title, message, date, 0, string.Empty);
        }

        public static void setLocalPushId(object activity, string title, string message, string date, int id, string ud)
        {
            Scheduled.Add(new Push { id = id, title = title, message = message, date = date, ud = ud });
            Debug.Log("LocalPush set " + id + " at " + date + ": " + title);
        }

        public static void clearLocalPush(object activity)
        {
            Scheduled.Clear();
            Debug.Log("LocalPush clear all");
        }

        public static void clearLocalPushId(object activity, int id)
        {
            Scheduled.RemoveAll(p => p.id == id);
            Debug.Log("LocalPush clear " + id);
        }
    }
}
