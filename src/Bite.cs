/*
 * Kills a human by a bite. Use checks the cooldown, then HumanInRange picks a target. It scans
 * Human.ActiveHumans for someone who is close, in front of the camera and in line of sight. It
 * then sends buffered RPCs that start the victim turning, run OnKill on the biter and OnDeath on
 * the victim, and restart the one-second cooldown.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Bite : Ability {
    private const float RAY_CAST_EPSILON = 100.0f;
    private const int CHARACTER_LAYER = 10;
	private float timeSinceLastPlayedSound = 100.0f;
    public static float BiteRangeSquared = 3f;
    private static float ConeTolerance = 0.45f;
	private static float BiteCooldown = 1.0f;
	private const float BITE_EPSILON = 7.0f;
	private const float timeBetweenSounds = 1.0f;
	

	public Bite(GameObject gameObject) : base(gameObject)
	{
		Cooldown = Bite.BiteCooldown;
	}

    public override bool Use()
    {
        FilterLog.Log("Biting", "Biting");
		// The bite sound plays at most once per second. The timer only advances on frames where
		// Use is called, and the sound plays even when the bite then fails.
		if (timeSinceLastPlayedSound > timeBetweenSounds)
		{
			SoundManager.playLycanBite(gameObject.transform.position);
			timeSinceLastPlayedSound = 0.0f;
		}
		timeSinceLastPlayedSound += Time.deltaTime;
	
        if (CheckCondition() == false)
            return false;

        GameObject closestHuman = HumanInRange();

        if (closestHuman == null) { return false;}

        //biting has succeed at this point.
        Character closestCharacter = closestHuman.GetComponent<Character>();
        // These RPCs are buffered, so clients that join later also receive the turning input and
        // the kill and death events.
        closestCharacter.Inputs.photonView.RPC("SetInputBoolean", PhotonTargets.AllBuffered, "IsTurning", true);
		
		Character character = gameObject.GetComponent<Character>();
		
		character.photonView.RPC("OnKill", PhotonTargets.AllBuffered);
		closestCharacter.photonView.RPC("OnDeath", PhotonTargets.AllBuffered);

        RemainingCooldown = Cooldown;
        return true;
    }

	public GameObject HumanInRange()
    {
        // Candidates are keyed by how closely they face the camera's forward direction. The
        // largest key is the winner.
        Dictionary<float, GameObject> possibleHuman = new Dictionary<float, GameObject>();
        Camera cam = gameObject.GetComponentInChildren<Camera>();

        for (int i = 0; i < Human.ActiveHumans.Count; i++)
        {
            GameObject obj = Human.ActiveHumans[i];
            Vector3 v = obj.transform.position - gameObject.transform.position;
            float sqrMag = v.sqrMagnitude;
            // The range test uses squared distance: below 7 means closer than about 2.65 units.
            if (sqrMag < Bite.BITE_EPSILON)
            {
                float f;
                if(cam != null)
                {
                    // This is the cosine between the camera's forward direction and the unit
                    // direction to the human. Above 0.45 means within roughly 63 degrees of
                    // straight ahead.
                    f = Vector3.Dot(cam.transform.forward, v / Mathf.Sqrt(sqrMag));
                }
                else
                {
                    // Without a camera, every candidate passes the cone test, and the human with
                    // the highest list index wins.
                    f = 1+ i;
                }
                if (f > Bite.ConeTolerance)
                {

                    Vector3 a = obj.transform.position - gameObject.transform.position;
                    a.Normalize();
                    Ray r = new Ray(gameObject.transform.position, a);
                    RaycastHit rayHit;
                    rayHit = new RaycastHit();
                    // The first collider hit along the ray, within 100 units, must be on character
                    // layer 10. Any other object in between blocks the bite.
                    if (Physics.Raycast(r, out rayHit, Bite.RAY_CAST_EPSILON))
                        if (rayHit.collider.gameObject.layer == Bite.CHARACTER_LAYER)
                            possibleHuman.Add(f, obj);
                }
            }
        }

        if (possibleHuman.Count > 0)
        {
            return possibleHuman[possibleHuman.Keys.Max()];
        }

        return null;
    }
}
