using UnityEngine;

/// <summary>
/// Creates a persistent SupportLogging object on Start (once for all scenes) and passes on the traffic stats option.
/// </summary>

public class SupportLogger : Photon.MonoBehaviour
{
    public bool LogTrafficStats = true;

    public void Start()
    {
        // containing GO for logger needs to exist once (for all scenes)
        GameObject logger = GameObject.Find("PunSupportLogger");
        // The object is found by name, so only the first SupportLogger creates it. Later ones
        // leave its LogTrafficStats as it was.
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);

            SupportLogging sl = logger.AddComponent<SupportLogging>();
            sl.LogTrafficStats = this.LogTrafficStats;
        }
    }

}
