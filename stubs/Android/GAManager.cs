// Stand-in for the Java plugin class com.lannelia.ga.GAManager: each Google Analytics call is logged, nothing is sent.
using UnityEngine;

namespace com.lannelia.ga
{
    public static class GAManager
    {
        public static void Init(object activity, string key) { Debug.Log("GA Init " + key); }

        public static void SendUserId(string userId) { Debug.Log("GA UserId " + userId); }

        public static void SendScreenName(string screenName) { Debug.Log("GA Screen " + screenName); }

        public static void SendCustomEvent(string category, string action, string label)
        {
            Debug.Log("GA Event " + category + " / " + action + " / " + label);
        }
    }
}
