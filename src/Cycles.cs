/*
 * Shows a sun or a moon, with the matching skybox, for GameManager's current day or night cycle.
 * It replaces the sky object whenever the cycle changes. As the round timer advances, it slides
 * that object along a fixed diagonal.
 */
using UnityEngine;

public class Cycles : MonoBehaviour
{
	public Material nightTime;
	public Material dayTime;

    public GameObject moon;
    public GameObject sun;

    GameObject ObjectInSky;
    GameManager.Cycle shownCycle;

    Vector3 startSunPosition;
    Vector3 startMoonPosition;

    // Use this for initialization
    void Start () 
    {
        startSunPosition = moon.transform.position;
        startMoonPosition = sun.transform.position;
        changeState();
	}

    public void Update()
    {
        // Shows the moon or the sun again whenever the cycle switches.
        if (shownCycle != GameManager.CurrentCycle)
        {
            changeState();
        }

        // At round time 30 the sky object is level with this transform. At round time 10, yPos is
        // 20, so the object sits 20 below and 60 back along z. The object keeps its own x.
        float yPos = 30.0f - GameManager.currentRoundTime;

        Vector3 vec = new Vector3(0.0f, -1.0f, -3.0f) * yPos + transform.position;

        ObjectInSky.transform.position = new Vector3(ObjectInSky.transform.position.x, vec.y, vec.z);
    }

	public void changeState()
	{
        shownCycle = GameManager.CurrentCycle;
        if (GameManager.CurrentCycle == GameManager.Cycle.LYCANSTRONG)
		{
			RenderSettings.skybox = nightTime;
            // The previous sky instance is destroyed before its replacement is spawned, so only
            // one exists at a time.
            Destroy(ObjectInSky);
            ObjectInSky = Instantiate(moon, transform.position, Quaternion.identity) as GameObject;
		}
		else
		{
			RenderSettings.skybox = dayTime;
            Destroy(ObjectInSky);
            ObjectInSky = Instantiate(sun, sun.transform.position, Quaternion.identity) as GameObject;
		}
	}
}
