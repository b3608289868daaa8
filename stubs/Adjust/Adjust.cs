// Stand-in for the Adjust SDK (com.adjust.sdk): the start and each tracked event are logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public enum AdjustLogLevel { Verbose, Assert }

    public class AdjustConfig
    {
        internal readonly string AppToken;
        internal readonly AdjustEnvironment Environment;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            AppToken = appToken;
            Environment = environment;
        }

        public void setStartAutomatically(bool start) { }

        /// <summary>
        /// The level is ignored in this stub, unlike the Adjust SDK, which uses it to set how much
        /// the SDK itself logs.
        /// </summary>
        public void setLogLevel(AdjustLogLevel level) { }
    }

    public class AdjustEvent
    {
        internal readonly string Token;
        internal readonly List<string> Parameters = new List<string>();
        internal string Revenue;

        public AdjustEvent(string eventToken) { Token = eventToken; }

        public void addPartnerParameter(string key, string value) { Parameters.Add(key + "=" + value); }

        public void setRevenue(double amount, string currency) { Revenue = amount + " " + currency; }
    }

    public static class Adjust
    {
        public static void start(AdjustConfig config)
        {
            Debug.Log("Adjust start " + config.AppToken + " " + config.Environment);
        }

        public static void trackEvent(AdjustEvent ev)
        {
            string revenue = ev.Revenue == null ? string.Empty : " revenue " + ev.Revenue;
            Debug.Log("Adjust event " + ev.Token + revenue + ": " + string.Join(", ", ev.Parameters.ToArray()));
        }
    }
}
