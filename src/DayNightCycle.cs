using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DayNightCycle : MonoBehaviour 
{
	/// <summary>
	/// Each dynamic_sky folder must hold this many textures. changeSkyBox also wraps at a literal
	/// 24.
	/// </summary>
	private int numTextures = 24;
	
	//Creating Skybox
	private Texture[] frontTextures;
	private Texture[] backTextures;
	private Texture[] leftTextures;
	private Texture[] rightTextures;
	private Texture[] topTextures;
	private Texture[] bottomTexture;
	
	public Material skyBox; // The skybox you want the script to reference.
	
	//Controlling which textures.
	private int currentTexture;
	private int nextTexture;
	
	private float changeOccurrence; //The time (in seconds) that a full cycle through all sky textures takes.
	private float prevTime; //Keeps track of the frame counter.
	private float currentTime;
	private float sec;
	private float blend; //Keeps track of the blend value from frame to frame.
	private float lightStrength = 1;
	
	private float moon_alpha;
	
	private Transform  rotateSunMoon;
	public GameObject moonObject;
	public GameObject sunObject;

    Vector3 moonStartPosition;
    Vector3 sunStartPosition;

    GameManager.Cycle currentRound;
	
	// Use this for initialization
	void Start () 
	{
		//Load File Images
		frontTextures = Resources.LoadAll<Texture>("dynamic_sky/front");
		backTextures = Resources.LoadAll<Texture>("dynamic_sky/back");
		leftTextures = Resources.LoadAll<Texture>("dynamic_sky/left");
		rightTextures = Resources.LoadAll<Texture>("dynamic_sky/right");
		topTextures = Resources.LoadAll<Texture>("dynamic_sky/up");
		bottomTexture = Resources.LoadAll<Texture>("dynamic_sky/down");
		
		RenderSettings.skybox = skyBox; //Make sure skybox is set to the right material.
		
		//Load Moon Stuff
		rotateSunMoon = moonObject.transform.root;
		moonStartPosition = moonObject.transform.position; //Store start position of moon.
        sunStartPosition = sunObject.transform.position;

        sunObject.GetComponent<Light>().intensity = 0f;

        currentRound = GameManager.Cycle.LYCANSTRONG;

        changeOccurrence = 60.0f;

		RenderSettings.skybox.SetTexture("_DownTex", bottomTexture[0]);
	}
	
	// Update is called once per frame
	public void Update () 
	{
        // Progress is numTextures / changeOccurrence per second. With 24 and 60, that is 0.4 per
        // second: one texture step every 2.5 seconds and a full cycle every 60 seconds.
        currentTime += (Time.time - sec) * numTextures / changeOccurrence; //Updates the current time to take place. 
        blend += Time.time - sec;
        sec = Time.time; //Frames can be quicker or slower depending on the system, so the elapsed seconds are used to keep the process consistent.

        //Switches the skybox if the round has switched over
        if (currentRound != GameManager.CurrentCycle)
        {
            // Stops the previous round's fade and rotation so they don't fight the new ones.
            StopAllCoroutines();
            roundSwitched();
                            
        }
        
		//When the time interval is equal to or goes over 1 we increment the frame counter...
		if(currentTime - prevTime >= 1.0f)
		{
			// Advancing by exactly one step keeps the fractional part, so the blend continues
			// smoothly instead of jumping.
			prevTime += 1.0f;
			changeSkyBox();
			
			blend = 0.0f; //Resets the blend value so we can calculate it again.
			// After the last step both counters restart at zero and the fraction beyond
			// numTextures is dropped.
			if(currentTime >= numTextures)
			{
				currentTime = 0.0f;
				prevTime = 0.0f; //Reset everything!
			}
		}
		// _Blend is the fraction from the current texture toward the next, from 0 up to just under
		// 1.
		RenderSettings.skybox.SetFloat("_Blend", currentTime - prevTime);
    }
	
	//Sets the skybox textures to the current frame and the next frame to blend towards.
	private void changeSkyBox() 
	{
		// Increments before use, so the value stored by roundSwitched is one before the frame
		// actually shown.
		currentTexture++;
		if( currentTexture == 24 )
		{
			currentTexture = 0; //We're back to the first frame!
		}
		RenderSettings.skybox.SetTexture("_FrontTex", frontTextures[currentTexture]);
		RenderSettings.skybox.SetTexture("_BackTex", backTextures[currentTexture]);
		RenderSettings.skybox.SetTexture("_LeftTex", leftTextures[currentTexture]);
		RenderSettings.skybox.SetTexture("_RightTex", rightTextures[currentTexture]);
		RenderSettings.skybox.SetTexture("_UpTex", topTextures[currentTexture]);
		
		// Texture 23 blends toward texture 0.
		nextTexture = currentTexture + 1;
		if(nextTexture == 24)
		{
			nextTexture = 0;
		}
		
		RenderSettings.skybox.SetTexture("_FrontTex2", frontTextures[nextTexture]);
		RenderSettings.skybox.SetTexture("_BackTex2", backTextures[nextTexture]);
		RenderSettings.skybox.SetTexture("_LeftTex2", leftTextures[nextTexture]);
		RenderSettings.skybox.SetTexture("_RightTex2", rightTextures[nextTexture]);
		RenderSettings.skybox.SetTexture("_UpTex2", topTextures[nextTexture]);
	}

    void roundSwitched()
    {
        //LYCANS-STRONG
        if (GameManager.CurrentCycle == GameManager.Cycle.LYCANSTRONG)
        {
            rotateSunMoon.eulerAngles = new Vector3(0, 0, 0);

            StartCoroutine(SetBrightnessOverTime(0, 3));
            // rotate180 overwrites the angle set above each frame, starting near startingX + 180.
            StartCoroutine(rotate180(0));

            // The next step shows texture 0, because 23 wraps round.
            currentTexture = 23;
        }

        //HUMANS-STRONG
        else if (GameManager.CurrentCycle == GameManager.Cycle.HUMANSTRONG)
        {
            rotateSunMoon.eulerAngles = new Vector3(180, 0, 0);
            StartCoroutine(SetBrightnessOverTime(lightStrength, 3));
            StartCoroutine(rotate180(180));

            // The next step shows texture 11.
            currentTexture = 10;    
        }



        // Storing the round stops roundSwitched from running every frame. Other cycles change only
        // this value.
        currentRound = GameManager.CurrentCycle;
    }

    //Lerps the intensity of the light giving a feeling of the sun rising
    IEnumerator SetBrightnessOverTime(float targetBrightness, float duration)
    {
        // The light is found by the hierarchy names "rot" and "Sun", not through sunObject, so
        // both names must exist.
        var sunLight = GameObject.Find("rot").transform.Find("Sun").GetComponent<Light>();
        float currentBrightness = sunLight.GetComponent<Light>().intensity;
        // This is a rate per second. For example, going from 1 to 0 over 3 seconds lowers the
        // intensity by about 0.33 each second. The final assignment removes the last frame's
        // overshoot.
        float change = (currentBrightness - targetBrightness) / duration;

        while (duration > 0)
        {
            duration -= Time.deltaTime;
            sunLight.intensity -= change * Time.deltaTime;
            yield return null;
        }
        sunLight.intensity = targetBrightness;
    }

    /// <summary>
    /// Rotates the sun and moon over 30 seconds from startingX + 180 degrees back to startingX.
    /// </summary>
    IEnumerator rotate180(float startingX)
    {
        float duration = 30;
        float xRot = startingX;

        while (duration > 0)
        {
            duration -= Time.deltaTime;
            // t runs from 1 down to about 0. For example, with startingX 0 and 15 seconds left, X
            // is 90.
            float t = duration / 30;
            rotateSunMoon.eulerAngles = new Vector3(xRot + 180 * t, 0, 0);

            yield return null;
        }
    }
}
