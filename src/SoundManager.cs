using UnityEngine;
/// <summary>
/// This class plays the specified sounds and contains all sounds as static references
/// </summary>

public class SoundManager : MonoBehaviour
{
	// audio sources
	private static AudioSource ambiance;
	/// <summary>
	/// Loops the lowVoices clip alongside the ambience from Start, separate from the looped copy
	/// playLowVoices spawns.
	/// </summary>
	private static AudioSource ambientlowVoices;
	/// <summary>
	/// Shared by every instance; each Start replaces it, so Update polls whichever source was
	/// assigned last.
	/// </summary>
	private static AudioSource source;

	// different sounds as static references
	private static AudioClip ambient, humanHeartbeat, lycanHeartbeat, humanScream, activateBearTrap, armSwing, wolfTransformation,
		trapSet, wolfHitByBearTrap, jumpScare, lowVoices, potionBottleBreaks, roundChangeSignal, humanTransformation, wolfGettingCloserToHuman, humanGettingCloserToWolf, 
		footStepsOnGround, footStepsInTheWater, humanJumpGrunt, lycanBiteSound, lycanJumpGrunt, lycanBloodlustAbility, landInWater, landOnGround, 
		humanSprint, lycanSprint;

	// static references for the position where to play  a sound
	public static Vector3 lowVoicesPosition;
	/// <summary>
	/// Set by outside code before playRoundChangeSignal; until then it is the zero vector.
	/// </summary>
	public static Vector3 roundChangeSignalPosition;

	// sound level for different sounds
	public static float ambientVolume = 0.2f,
		humanHeartbeatVolume = 0.05f,
		lycanHeartbeatVolume = 0.05f,
		humanScreamVolume = 0.4f,
		activateBearTrapVolume = 0.1f,
		armSwingVolume = 0.4f,
		wolfTransformationVolume = 0.4f,
		trapSetVolume = 0.3f,
		wolfHitByBearTrapVolume = 0.3f,
		jumpScareVolume = 0.5f,
		lowVoicesVolume = 1f,
		potionBottleBreaksVolume = 0.4f,
		roundChangeSignalVolume = 0.5f,
		humanTransformationVolume = 0.4f,
		wolfGettingCloserToHumanVolume = 0.3f,
		humanGettingCloserToWolfVolume = 0.3f,
		footStepsOnGroundVolume = 0.2f,
		footStepsInTheWaterVolume = 1f,
		humanJumpGruntVolume = 0.5f,
		lycanBiteSoundVolume = 0.5f,
		lycanJumpGruntVolume = 0.5f,
		lycanBloodlustAbilityVolume = 1f,
		landInWaterVolume = 1f,
		landOnGroundVolume = 0.3f;
	/// <summary>
	/// Private, unlike the other volumes, so the sprint levels can only be changed here.
	/// </summary>
	private static float humanSprintVolume = 1f,
		lycanSprintVolume = 1f;

	/// <summary>
	/// This function initializes all audio sources and references all sounds
	/// </summary>
	void Start ()
	{
		// Start runs again for every SoundManager added, so each one adds three sources and
		// reloads every clip into the shared statics.
		source = gameObject.AddComponent<AudioSource> ();
		ambiance = gameObject.AddComponent<AudioSource> ();
		ambientlowVoices = gameObject.AddComponent<AudioSource> ();

		// references all sounds
		ambient = Resources.Load<AudioClip>("TownBackground");
		// Resources.Load returns null when no asset has that name; PlayClipAt would then throw
		// when it reads clip.name.
		humanHeartbeat = Resources.Load<AudioClip>("humanHeartbeat");
		lycanHeartbeat = Resources.Load<AudioClip>("lycanHeartbeat");
		armSwing = Resources.Load<AudioClip>("armSwing");
		wolfTransformation = Resources.Load<AudioClip>("HumanToLycanTransformation");
		trapSet = Resources.Load<AudioClip>("trapSet");
		wolfHitByBearTrap = Resources.Load<AudioClip>("wolfHitByBearTrap");
		humanScream = Resources.Load<AudioClip>("humanScream");
		roundChangeSignal = Resources.Load<AudioClip>("GothicChurchBell");
		jumpScare = Resources.Load<AudioClip>("SuddenJumpscare");
		lowVoices = Resources.Load<AudioClip>("ScaryHarbor");
		potionBottleBreaks = Resources.Load<AudioClip>("GlassBreaks");
		humanTransformation = Resources.Load<AudioClip>("HumanTransformation");
		wolfGettingCloserToHuman = Resources.Load<AudioClip>("BlackAsylum");
		humanGettingCloserToWolf = Resources.Load<AudioClip>("ItsOutThere");
		footStepsOnGround = Resources.Load<AudioClip>("FootstepsOnStoneBridge");
		footStepsInTheWater = Resources.Load<AudioClip>("WadingThroughWater");
		humanJumpGrunt = Resources.Load<AudioClip>("HumanJumpGrunt");
		lycanBiteSound = Resources.Load<AudioClip>("LycanBite");
		lycanJumpGrunt = Resources.Load<AudioClip>("LycanJumpGrunt");
		lycanBloodlustAbility = Resources.Load<AudioClip>("LycanSmellsBlood");
		landInWater = Resources.Load<AudioClip>("JumpAndLandInWater");
		landOnGround = Resources.Load<AudioClip>("JumpAndLandOnGround");
		lycanSprint = Resources.Load<AudioClip>("LycanSprint");
		humanSprint = Resources.Load<AudioClip> ("HumanSprint");

		// configures the audio sources and plays the ambient sound 

		ambiance.clip = ambient;
		// Ambience loops for the whole lifetime of this object and is never stopped here.
		ambiance.loop = true;
		ambiance.volume = ambientVolume;
		// panLevel 0 makes the source 2D, so the listener's position does not affect it.
		ambiance.panLevel = 0;
		// A minDistance of 10000 keeps the volume from fading with distance anywhere in a normal
		// map.
		ambiance.minDistance = 10000f;
		ambiance.Play ();

		// Same setup as the ambience: a looped, unpanned, non-fading bed of lowVoices.
		ambientlowVoices.clip = lowVoices;
		ambientlowVoices.loop = true;
		ambientlowVoices.volume = lowVoicesVolume;
		ambientlowVoices.panLevel = 0;
		ambientlowVoices.minDistance = 10000f;
		ambientlowVoices.Play ();
	}

	/// <summary>
	/// This function observes the source.isPlaying. If this is check is false, a new sound is played. (Heartbeat)
	/// </summary>
	void Update ()
	{
		// sets the right heartbeat sound for the lycan or the human

		if (!source.isPlaying) 
		{
			// A Lycan component selects the humanHeartbeat clip and its absence selects
			// lycanHeartbeat, so each side hears the other's heartbeat.
			if(gameObject.GetComponent<Lycan>() != null)
			{
				// The source does not loop; Update restarts it on the first frame after the clip
				// ends.
				source.clip = humanHeartbeat;
				source.volume = humanHeartbeatVolume;
				source.Play ();
			}
			else
			{
				source.clip = lycanHeartbeat;
				source.volume = lycanHeartbeatVolume;
				source.Play ();
			}
		}
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the humanScream sound
	/// </summary>
	/// <param name="position">
	/// Where the scream comes from
	/// </param>
	public void playHumanScream(Vector3 position)
	{
	    // The only instance method in this group; every other play method is static.
	    PlayClipAt(humanScream, position, humanScreamVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the arm Swing sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playArmSwing(Vector3 position)
	{
		PlayClipAt(armSwing, position, armSwingVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the wold Transformation sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playTransformation(Vector3 position)
	{
		PlayClipAt(wolfTransformation, position, wolfTransformationVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the trap set sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playTrapSet(Vector3 position)
	{
		PlayClipAt(trapSet, position, trapSetVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the wolf get hit by bear trap sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playWolfHitByBearTrap(Vector3 position)
	{
		PlayClipAt(wolfHitByBearTrap, position, wolfHitByBearTrapVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the lycan smells blood sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLycanSmellsBloodSound(Vector3 position)
	{
		PlayClipAt(lycanBloodlustAbility, position, lycanBloodlustAbilityVolume);
	}

	/// <summary>
	/// This function creates  a one-shot 2d audio source at roundChangeSignalPosition and plays the round change signal
	/// </summary>
	public static void playRoundChangeSignal()
	{
		// twoD is true, so the bell is heard the same from anywhere; the position only places the
		// temporary object.
		PlayClipAt(roundChangeSignal, roundChangeSignalPosition, roundChangeSignalVolume, false, true);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the potion bottles break sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playPotionBottleBreaks(Vector3 position)
	{
		PlayClipAt(potionBottleBreaks, position, potionBottleBreaksVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the human transformation sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playHumanTransformation(Vector3 position)
	{
		PlayClipAt(humanTransformation, position, humanTransformationVolume);
	}

	// INGAME ONLY (Lycan Events)

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the lycan bite sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLycanBite(Vector3 position)
	{
		PlayClipAt(lycanBiteSound, position, lycanBiteSoundVolume);
	}

	/// <summary>
	/// This function creates  a looped audio source at lowVoicesPosition and plays the lowVoices sound
	/// </summary>
	public static void playLowVoices()
	{
		// Looped, so the object is never destroyed; each call adds one more source that plays
		// forever.
		PlayClipAt(lowVoices, lowVoicesPosition, lowVoicesVolume, true);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the human Jump Grunt sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playHumanJumpGrunt(Vector3 position)
	{
		PlayClipAt(humanJumpGrunt, position, humanJumpGruntVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the lycan Jump Grunt sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLycanJumpGrunt(Vector3 position)
	{
		PlayClipAt(lycanJumpGrunt, position, lycanJumpGruntVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the foot Steps On Ground sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playFootStepsOnGround(Vector3 position)
	{
		PlayClipAt(footStepsOnGround, position, footStepsOnGroundVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the footStepsInTheWater sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playFootStepsInTheWater(Vector3 position)
	{
		PlayClipAt(footStepsInTheWater, position, footStepsInTheWaterVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the landInWater sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLandedinWater(Vector3 position)
	{
		PlayClipAt(landInWater, position, landInWaterVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the lycanSprint sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLycanSprint(Vector3 position)
	{
		PlayClipAt(lycanSprint, position, lycanSprintVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the humanSprint sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playHumanSprint(Vector3 position)
	{
		PlayClipAt (humanSprint, position, humanSprintVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the landed On The Ground sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playLandedOnTheGround(Vector3 position)
	{
		PlayClipAt(landOnGround, position, landOnGroundVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the human Jumpscare sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playJumpScare(Vector3 position)
	{
		PlayClipAt(jumpScare, position, jumpScareVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays the Wolf getting closer to human but he dont see him sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playWolfGettingCloserToHuman(Vector3 position)
	{
		PlayClipAt(wolfGettingCloserToHuman, position, wolfGettingCloserToHumanVolume);
	}

	/// <summary>
	/// This function creates  a one-shot audio source in the position where this function is called and plays 
	/// Human realizes a wolf is close by but cant see him sound
	/// </summary>
	/// <param name="position">
	/// Where the sound comes from
	/// </param>
	public static void playHumanGettingCloserToWolf(Vector3 position)
	{
		PlayClipAt(humanGettingCloserToWolf, position, humanGettingCloserToWolfVolume);
	}

	/// <summary>
	/// This function plays a given sound on a certain position
	/// </summary>
	/// <returns>
	/// The clip.
	/// </returns>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	/// <param name='looped'>
	/// Looped.
	/// </param>
	/// <param name='twoD'>
	/// If true the source is 2d
	/// </param>
	private static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume = 1.0f, bool looped = false, bool twoD = false)
	{
		// The object is named after the clip, which makes clip.name throw when the clip failed to
		// load.
		GameObject soundGameObject = new GameObject(clip.name);
		soundGameObject.transform.position = pos;
		AudioSource source = soundGameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		// 2D sources ignore where the object is placed.
		if(twoD) { source.panLevel = 0; }

		source.Play();

		if (looped) 
		{
			// Setting loop after Play still takes effect for the clip already playing.
			source.loop = true;
		}
		else
		{
			// Removed after exactly one clip length; a changed pitch would cut the sound short or
			// leave silence before removal.
			Destroy(soundGameObject, clip.length);
		}
		// Callers here ignore the return value; holding it is the only way to stop a looped
		// source.
		return source;
	}
}
