using UnityEngine;


/// <summary>
/// A simple helper script to activate the SupportLogging component and let it run longer than the scene (and object) it is in.
/// </summary>
public class SupportLogger : MonoBehaviour
{
    public bool LogTrafficStats = true;

    public void Start()
    {
        // Only one logger object exists across scenes. A later copy of this script finds it and
        // does nothing, so its LogTrafficStats value is ignored.
        GameObject logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            GameObject.DontDestroyOnLoad(logger);

            SupportLogging supportFeature = logger.AddComponent<SupportLogging>();
            supportFeature.LogTrafficStats = this.LogTrafficStats;
        }
    }
}
