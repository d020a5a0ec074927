using UnityEngine;


public class SupportLogger : MonoBehaviour
{
    public bool LogTrafficStats = true;


    #region UNITY
    public void Start()
    {
        // This GameObject is a helper to make use of the Support Logging. It will log some information to help with debugging.

        GameObject logger = GameObject.Find("PunSupportLogger");
        // Finding by name reuses an existing logger, so several SupportLogger instances or scene
        // reloads create only one.
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);  // this is needed if the OnConnected... callbacks should be usable
            SupportLogging supportComponent = logger.AddComponent<SupportLogging>();
            // Copied only when created; an existing logger keeps its own setting.
            supportComponent.LogTrafficStats = this.LogTrafficStats;
        }
    }
    #endregion
}
