/*
 * Builds Google Analytics hit URLs, one kind for events and one for exceptions, and hands each to
 * IAS_Manager.Instance.ProcessRequest. The constructor reads the screen size, device id, bundle
 * id, app version and system language once, and both log methods reuse those values, so a later
 * screen resize is not reflected. IAS_Grouping only pairs a screen id with a list of slot ids.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class IAS_Grouping
{
    public int ScreenID { get; set; }

    /// <summary>
    /// Starts empty, so SlotIDs is never null unless a caller sets it to null.
    /// </summary>
    private List<string> _SlotIDs = new List<string>();

    public List<string> SlotIDs
    {
        get { return _SlotIDs; }
        set { _SlotIDs = value; }
    }
}

public class IAS_Analytics
    {

        private string screenResolution;
        private string deviceId;

        private string trackingId;
        private string bundleId;
        private string appVersion;
        private string systemLanguage;


        /// <summary>
        /// IAS_Manager.Instance must exist when an IAS_Analytics is created, since its bundle id
        /// and app version are read here.
        /// </summary>
        public IAS_Analytics()
        {

            screenResolution = Screen.width + "x" + Screen.height;
            deviceId = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);


            trackingId = WWW.EscapeURL("YOUR_ANALYTICS_TRACKING_ID");
            bundleId = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
            appVersion = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
            systemLanguage = Application.systemLanguage.ToString().ToLower();


        }



        public void LogEvent(string category, string action, string label = null, int value = 0)
        {
            // The arguments are URL-escaped before they are joined into the query string.
            category = WWW.EscapeURL(category);
            action = WWW.EscapeURL(action);
            label = WWW.EscapeURL(label);


            string url = string.Empty;



            url += "http://www.google-analytics.com/collect?v=1";
            url += "&ul=" + systemLanguage;
            url += "&t=event";
            url += "&sr=" + screenResolution;
            url += "&an=" + bundleId;


            url += "&tid=" + trackingId;
            url += "&aid=" + bundleId;
            url += "&cid=" + deviceId;

            url += "&_u=.sB";
            url += "&av=" + appVersion;
            url += "&_v=ma1b3";


            // The event's own fields come last: category as ec, action as ea, value as ev and
            // label as el.
            url += "&ec=" + category;
            url += "&ea=" + action;
            url += "&ev=" + value;
            url += "&el=" + label;

            url += "&qt=2500";

            url += "&z=185";


            IAS_Manager.Instance.ProcessRequest(url);

        }


        /// <summary>
        /// The description is sent escaped as exd, and fatal is sent as exf 1 or 0.
        /// </summary>
        public void LogError(string description, bool fatal = false)
        {
            description = WWW.EscapeURL(description);

            string url = string.Empty;

            url += "http://www.google-analytics.com/collect?v=1";
            url += "&ul=" + systemLanguage;
            url += "&t=exception";
            url += "&sr=" + screenResolution;
            url += "&an=" + bundleId;

            url += "&tid=" + trackingId;
            url += "&aid=" + bundleId;
            url += "&cid=" + deviceId;

            url += "&_u=.sB";
            url += "&av=" + appVersion;
            url += "&_v=ma1b3";

            url += "&exd=" + description;
            url += "&exf=" + (fatal ? 1 : 0);
            url += "&qt=2500";

            url += "&z=185";


            IAS_Manager.Instance.ProcessRequest(url);
        }

    }
