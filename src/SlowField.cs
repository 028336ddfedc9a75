using UnityEngine;

public class SlowField : MonoBehaviour 
{

	/// <summary>
	/// Passed to Slow as PercentSlow.
	/// </summary>
	public float slowFactor = 30f;

	private const float timeBetweenSounds = 1f;
	private float timeSinceLastPlayedSound = 1000.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider other ) {
		Character player = other.gameObject.GetComponent < Character >();
		if ( player != null ) {
			// A new Slow is added each time the trigger is entered; infinite ones are only removed
			// on exit.
			Slow slow = player.gameObject.AddComponent<Slow>();
			slow.Duration = 0f;
			slow.infinite = true;
			slow.PercentSlow = slowFactor;

			if(slow.infinite == true)
				SoundManager.playLandedinWater(this.gameObject.transform.position);			
		}
	}

	void OnTriggerStay( Collider other ) {
		Character player = other.gameObject.GetComponent < Character >();
		if ( player != null ) {
			
			Slow[] slowOrSlows = player.gameObject.GetComponentsInChildren<Slow>();

			// The sound shares one timer, so at most one footstep plays per interval however many
			// Slow components exist.
			foreach(var singleSlow in slowOrSlows) {

			if ( timeSinceLastPlayedSound > timeBetweenSounds ) {
					SoundManager.playFootStepsInTheWater( this.gameObject.transform.position );
					timeSinceLastPlayedSound = 0.0f;
				}
			}
		}
		// Advanced once per trigger callback, so several colliders inside make the timer run
		// faster.
		timeSinceLastPlayedSound += Time.deltaTime;
	}

	void OnTriggerExit( Collider other ) {
		Character player = other.gameObject.GetComponent < Character >();
		if ( player != null ) {
			
			//This should be sent to the node who might be hosting the player playing untill they actually leave the range 
			Slow[] slows = player.gameObject.GetComponentsInChildren<Slow>();
			
			foreach(var s in slows) {
				
				// Only infinite slows are removed, so timed slows from other sources stay in
				// place.
				if(s.infinite == true)
					Destroy(s);
			}
			
		}
	}

}
