using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class IAS_Grouping
{
    public int ScreenID { get; set; }

    private List<string> _SlotIDs = new List<string>();

    public List<string> SlotIDs
    {
        get { return _SlotIDs; }
        set { _SlotIDs = value; }
    }
}

public class IAS_Analytics
    {

        private string SWH;
        private string DID;

        private string PID;
        private string BID;
        private string AVR;
        private string SLA;


        public IAS_Analytics()
        {

            SWH = Screen.width + "x" + Screen.height;
            DID = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);


            PID = WWW.EscapeURL("YOUR_ANALYTICS_TRACKING_ID");
            BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
            AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
            SLA = Application.systemLanguage.ToString().ToLower();


        }



        public void LogEvent(string C, string A, string L = null, int V = 0)
        {
            C = WWW.EscapeURL(C);
            A = WWW.EscapeURL(A);
            L = WWW.EscapeURL(L);


            string url = string.Empty;



            url += "http://www.google-analytics.com/collect?v=1";
            url += "&ul=" + SLA;
            url += "&t=event";
            url += "&sr=" + SWH;
            url += "&an=" + BID;


            url += "&tid=" + PID;
            url += "&aid=" + BID;
            url += "&cid=" + DID;

            url += "&_u=.sB";
            url += "&av=" + AVR;
            url += "&_v=ma1b3";


            url += "&ec=" + C;
            url += "&ea=" + A;
            url += "&ev=" + V;
            url += "&el=" + L;

            url += "&qt=2500";

            url += "&z=185";


            IAS_Manager.Instance.ProcessRequest(url);

        }


        public void LogError(string D, bool F = false)
        {
            D = WWW.EscapeURL(D);

            string url = string.Empty;

            url += "http://www.google-analytics.com/collect?v=1";
            url += "&ul=" + SLA;
            url += "&t=exception";
            url += "&sr=" + SWH;
            url += "&an=" + BID;

            url += "&tid=" + PID;
            url += "&aid=" + BID;
            url += "&cid=" + DID;

            url += "&_u=.sB";
            url += "&av=" + AVR;
            url += "&_v=ma1b3";

            url += "&exd=" + D;
            url += "&exf=" + (F ? 1 : 0);
            url += "&qt=2500";

            url += "&z=185";


            IAS_Manager.Instance.ProcessRequest(url);
        }

    }
