// Stand-in for the IAS_Manager analytics and promotion plugin: it names the app and records each
// request URL it is handed instead of sending it.
using System.Collections.Generic;

public class IAS_Manager
{
    public static readonly IAS_Manager Instance = new IAS_Manager();
    public string BundleID = "com.example.ludo";
    public string AppVersion = "1.0";
    public readonly List<string> requests = new List<string>();

    public void ProcessRequest(string url) { requests.Add(url); }
}
