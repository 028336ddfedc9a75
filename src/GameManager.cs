/*
 * Runs the match on every client, with the Photon master client deciding round outcomes. Start
 * fixes the player count and builds the spawn circle. The master then waits for the other clients'
 * ready events, creates one character per player plus CPU fillers, and starts a round. Each frame,
 * Update moves points between the shared Bloodlust and Resolve by team balance and counts down the
 * cycle timer. On the master it also detects a one-sided win, which leads through the countdown to
 * roundEnded and startNewRound. Round time and both resources reach other clients through
 * OnPhotonSerializeView, while the cycle and round flags travel as RPCs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof (SoundManager))]
public class GameManager : Photon.MonoBehaviour
{
	/// <summary>
	/// roundEnded casts this value to byte, so LYCANSTRONG counts as 0 and HUMANSTRONG as 1 there.
	/// </summary>
	public enum Cycle : byte
	{
		LYCANSTRONG,
		HUMANSTRONG,
		DEFAULT
	}

	public delegate UnityEngine.Object InstantiateMode(UnityEngine.Object prefab, Vector3 pos, Quaternion rot);

	/// <summary>
	/// Both start at 12. calculateNumberOfPlayers may raise MAX_PLAYERS, which then sizes the spawn
	/// circle, the team split and the win checks.
	/// </summary>
	public static int MAX_PLAYERS = 12;
	public static int MIN_PLAYERS = 12;
	public static Cycle CurrentCycle { get; set;}
    public static float Bloodlust { get; set;}
    public static float Resolve { get; set;}
    public bool networked
    {
        get
        {
            return !PhotonNetwork.offlineMode;
        }
    }

	public const float initialTeamResource = 600.0f;
	public const float roundTime = 30.0f;
	public const float resourceChangeMultiplier = 0.5f;

	public const int TimeBeforeRoundStarts = 5;
	
	public GameObject characterPrefab;

	public GameObject roundCounter;
	public Transform[] humanSpawns;
	public Transform[] lycanSpawns;
	public bool roundStarted;

	public static float currentRoundTime;
	private static List<Vector3> circlePosition;
	public AnalyticsManager Analytics;
	
	public string winnerTeam;

	[SerializeField]
	private GameObject resume;
	[SerializeField]
	private GameObject exit;
	[SerializeField]
	private GameObject menu;

	private bool buttonPressed;

	//Start -- sets up connection between other classes, calls networked initialisation, initialises necessary variables.
	void Start()
	{
		roundCounter.SetActive(false);
		Analytics = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
		Bloodlust = initialTeamResource;
		Resolve = initialTeamResource;
		currentRoundTime = roundTime;
				CurrentCycle = Cycle.LYCANSTRONG;
		// The master chooses with even odds whether to flip to HUMANSTRONG. The RPC runs on every
		// client, including this one.
		if (UnityEngine.Random.Range(0, 2) == 0 && PhotonNetwork.isMasterClient)
		{
			photonView.RPC("switchCycle", PhotonTargets.All, CurrentCycle == Cycle.LYCANSTRONG);
		}
		
		// Must run after MAX_PLAYERS is final for circle size to match.
		calculateNumberOfPlayers(PhotonNetwork.playerList.Length);
		createSpawnCircle();

		if (PhotonNetwork.isMasterClient)
		{
			FilterLog.Log("General", "Making Networked Game");
			StartCoroutine(InitializeNetworkedGame());
		}
		
		// Event code 0 is the ready signal that PhotonSceneSyncManager counts. The master's
		// InitializeNetworkedGame waits on that count.
		if (!PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.RaiseEvent((byte)0, null, true, RaiseEventOptions.Default);
		}
	}

	/// <summary>
	/// Below MIN_PLAYERS, the game is padded up to MIN_PLAYERS. Otherwise an odd count is rounded
	/// up to even so the teams split in half: 13 players gives 14, and 14 stays 14.
	/// </summary>
	private void calculateNumberOfPlayers(int numberOfHumanPlayers)
	{
		if (numberOfHumanPlayers < MIN_PLAYERS)
		{
			MAX_PLAYERS = MIN_PLAYERS;	
		}
		else
		{
			MAX_PLAYERS = numberOfHumanPlayers + (numberOfHumanPlayers % 2);
		}
	}

	//Called if game is networked
	IEnumerator InitializeNetworkedGame()
	{
		// Polls every 0.1 s until the ready count reaches one less than the number of players, the
		// master not counting itself.
		while (PhotonSceneSyncManager.AllClientsReady() == false)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Transform spawnLocation = humanSpawns[0];
		List<string> CurrentNames = new List<string>();
		int cpuID = 1;
		// The master creates its own character directly. Every other player gets a CreateCharacter
		// RPC, so that client runs PhotonNetwork.Instantiate and owns its character.
		CreateCharacter(spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude,true,PhotonNetwork.player.name);
		CurrentNames.Add (PhotonNetwork.player.name);
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			if (PhotonNetwork.player.Equals(PhotonNetwork.playerList[i]) == false)
			{
				string playerName = PhotonNetwork.playerList[i].name;
				// A repeated name gets the first free suffix: a second "Sam" becomes "Sam [1]" and
				// a third becomes "Sam [2]".
				if (CurrentNames.Contains(playerName))
				{
					int playerID = 1;
					while (CurrentNames.Contains(playerName + " [" + playerID +"]"))
					{
						playerID++;
					}
					playerName = playerName + " [" + playerID + "]";
				}
				photonView.RPC("CreateCharacter", PhotonNetwork.playerList[i], spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude, true, playerName);
				CurrentNames.Add (playerName);
			}
		}
		// The remaining slots up to MAX_PLAYERS are filled with CPU characters using the lowest
		// unused number, such as "CPU 1" and "CPU 2".
		for (int i = 0; i < MAX_PLAYERS-PhotonNetwork.playerList.Length; i++)
		{
			string playerName = "CPU ";
			while (CurrentNames.Contains(playerName + cpuID))
			{
				cpuID++;
			}
			playerName = playerName + cpuID++;
			CreateCharacter(spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude,false,playerName);
			CurrentNames.Add (playerName);
		}
		StartCoroutine(startNewRound());
	}
	
	//Called if game is local
	void InitializeLocalGame()
	{
		// In the offline counterpart, one player character and MAX_PLAYERS-1 CPU characters are
		// created. cpuID is not advanced after use; the while loop skips numbers already taken
		// instead.
		Transform spawnLocation = humanSpawns[0];
		List<string> CurrentNames = new List<string>();
		int cpuID = 1;
		CreateCharacter(spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude,true,PhotonNetwork.playerName);
		CurrentNames.Add (PhotonNetwork.player.name);
		for (int i = 0; i < MAX_PLAYERS-1; i++)
		{
			string playerName = "CPU ";
			while (CurrentNames.Contains(playerName + cpuID))
			{
				cpuID++;
			}
			playerName = playerName + cpuID;
			CreateCharacter(spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude,false,playerName);
			CurrentNames.Add (playerName);
		}
		FilterLog.Log("Network", "Local");
		StartCoroutine(startNewRound());
	}

	[RPC]
	private void CreateCharacter(Vector3 pos, bool humanControlled, string playerName)
	{
		GameObject newCharacterObj;
		if (networked)
		{
			newCharacterObj = PhotonNetwork.Instantiate("PlayerCharacter", pos, Quaternion.identity, 0);
		}
		else
		{
			newCharacterObj = UnityEngine.Object.Instantiate(characterPrefab, pos, Quaternion.identity) as GameObject;
		}
		Character newChar = newCharacterObj.GetComponent<Character>();
		// Only the master's own player character starts with its lycan model. Every other
		// character starts with the human model until startNewRound assigns the sides.
		if (PhotonNetwork.isMasterClient && humanControlled)
		{
			newChar.LycanGameObject.SetActive(true);
		}
		else
		{
			newChar.HumanGameObject.SetActive(true);
		}
		newChar.photonView.RPC("SetName", PhotonTargets.All, playerName);
		
		if (humanControlled)
		{
			newCharacterObj.AddComponent<PlayerControlled>();
			newCharacterObj.transform.FindChild("PlayerCamera").gameObject.SetActive(true);
		}
		else
		{
			NavMeshHit closestHit;
			// CPU characters are moved to the nearest NavMesh point within 500 units using area
			// mask 1. If none is found, they stay at pos.
			if(NavMesh.SamplePosition(pos, out closestHit, 500f, 1))
			{
				newCharacterObj.transform.position = closestHit.position;
			}
			newCharacterObj.AddComponent<AIControlled>();
		}
		newChar.OnRoundStart();
	}

	[RPC]
	void CountdownDisplay()
	{
		StartCoroutine(DisplayCountdown());
	}
	
	IEnumerator DisplayCountdown()
	{
		FilterLog.Log("", "countdown");
		roundStarted = false;
		roundCounter.SetActive(true);
		int counter = TimeBeforeRoundStarts;
		roundCounter.guiText.text = "" + counter;
		// Counts from 5 down to 0, one second per step, so the text shows 4 through 0 after the
		// winner. Only then does the master reset the round.
		while (counter > 0)
		{
			counter--;
			roundCounter.guiText.text = winnerTeam + ". Match Starts in " + counter;
			yield return new WaitForSeconds(1.0f);
		}
		roundCounter.SetActive(false);
		if (PhotonNetwork.isMasterClient == true)
		{
			roundEnded();	
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			buttonPressed = false;
			menu.SetActive(true);
		}
		
		// buttonPressed lets the menu accept a single click until Escape opens it again.
		if(resume.guiTexture.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && !buttonPressed)
		{
			buttonPressed = true;
			menu.SetActive(false);
			
		}
		
		if(exit.guiTexture.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0) && !buttonPressed)
		{
			buttonPressed = true;
			menu.SetActive(false);
			Application.Quit();
		}

		// Nothing below runs until every character exists, so resources and the cycle timer stand
		// still during spawning.
		if (Character.ActiveCharacters.Count != MAX_PLAYERS)
		{
			FilterLog.Log("General", "ActiveCharacters != MAX_PLAYERS");
			return;
		}
		
		if (roundStarted)
		{
			if (PhotonNetwork.isMasterClient == true	|| !networked)
			{
				// A win means one side holds every character. Only the master, or an offline game,
				// decides this, and then every client shows the countdown.
				if (Human.ActiveHumans.Count == MAX_PLAYERS)
				{
					FilterLog.Log("General", "Humans turned all the lycans.");
					winnerTeam = "Humans Won";
					photonView.RPC("CountdownDisplay", PhotonTargets.All);
				}
				else if (Lycan.ActiveLycans.Count == MAX_PLAYERS)
				{
					FilterLog.Log("General", "Lycans turned all the humans.");	
					winnerTeam = "Lycans Won";
					photonView.RPC("CountdownDisplay", PhotonTargets.All);
				}
			}
		}
		
		//Resource Management
		int teamDiff = Lycan.ActiveLycans.Count - Human.ActiveHumans.Count;
		// With 8 lycans and 4 humans, teamDiff is 4, so each second 2 points move from Resolve to
		// Bloodlust. Equal teams leave both unchanged, and a human majority moves points the other
		// way.
		float quantity = Time.deltaTime * (float)teamDiff *resourceChangeMultiplier;
		Resolve -= quantity;
		Bloodlust += quantity;
		
		currentRoundTime -= Time.deltaTime;
		// Every client counts down, but only the master restarts the 30 s timer. Passing whether
		// the cycle is LYCANSTRONG makes switchCycle pick the other cycle.
		if (currentRoundTime <= 0)
		{
			if (PhotonNetwork.isMasterClient == true	|| !networked)
			{
				currentRoundTime = roundTime;
				photonView.RPC("switchCycle", PhotonTargets.AllBuffered, CurrentCycle == Cycle.LYCANSTRONG);
			}
		}	

	}

	/// <summary>
	/// The master writes round time, Bloodlust and Resolve, and other clients read the same three
	/// floats in the same order, so both branches must keep that order. The cycle is not sent in
	/// this stream.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		float time = 0.0f;
		float blood = 0.0f;
		float resolve = 0.0f;
		GameManager.Cycle cycle = Cycle.DEFAULT;
		if (stream.isWriting == true && PhotonNetwork.isMasterClient == true)
		{
			time = currentRoundTime;
			blood = Bloodlust;
			resolve = Resolve;
			cycle = CurrentCycle;
			stream.Serialize(ref time);
			stream.Serialize(ref blood);
			stream.Serialize(ref resolve);
		}
		else if (stream.isWriting == false && PhotonNetwork.isMasterClient == false)
		{
			stream.Serialize(ref time);
			stream.Serialize(ref blood);
			stream.Serialize(ref resolve);
			
			currentRoundTime = time;
			Resolve = resolve;
			Bloodlust = blood;
		}
	}
	
	[RPC]
	void switchCycle(bool c)
	{
		SoundManager.playRoundChangeSignal();
		// True selects HUMANSTRONG and false selects LYCANSTRONG. Both teams' base speeds are set
		// to match before each character reacts through CycleSwitch.
		if (c)
		{
			GameManager.CurrentCycle = GameManager.Cycle.HUMANSTRONG;
			Lycan.BaseSpeed = Lycan.WeakSpeed;
			Human.BaseSpeed = Human.StrongSpeed;
		}
		else
		{
			GameManager.CurrentCycle = GameManager.Cycle.LYCANSTRONG;
			Human.BaseSpeed = Human.WeakSpeed;
			Lycan.BaseSpeed = Lycan.StrongSpeed;
		}
		foreach (GameObject obj in Character.ActiveCharacters)
		{
			obj.GetComponent<Character>().CycleSwitch();
		}
	}
	
	void roundEnded()
	{
		currentRoundTime = 0.0f;
		// The cycle is flipped only when it differs from a random 0 or 1, so it ends on either
		// cycle with even odds.
		if ((byte)UnityEngine.Random.Range(0, 2) != (byte)CurrentCycle && PhotonNetwork.isMasterClient)
		{
			photonView.RPC("switchCycle", PhotonTargets.All, CurrentCycle == Cycle.LYCANSTRONG);
		}
		roundStarted = false;
		FilterLog.Log("SuperVerbose", "roundEnded()");
		// Each trap is taken out of Trap.LocalTraps before it is destroyed, so the loop ends once
		// the list is empty.
		while (Trap.LocalTraps.Count > 0)
		{
			GameObject trap = Trap.LocalTraps[0].gameObject;
			Trap.LocalTraps.Remove(trap);
			PhotonNetwork.Destroy(trap);
		}
		roundCounter.SetActive(false);
		if (PhotonNetwork.isMasterClient == true)
		{
			Transform spawnLocation = humanSpawns[0];
			// Each character gets a buffered Reset to a random point around the first human spawn.
			// The new round then redistributes them.
			for (int i = 0; i < MAX_PLAYERS; i++)
			{
				Vector3 position = spawnLocation.position + UnityEngine.Random.insideUnitSphere*spawnLocation.localScale.magnitude;
				Character.ActiveCharacters[i].GetComponent<Character>()
					.photonView.RPC("Reset", PhotonTargets.AllBuffered, position);
			}
			StartCoroutine(startNewRound());
		}
	}
	
	IEnumerator startNewRound()
	{
		FilterLog.Log("Network", "Start new round");
		// Polls every 0.2 s until all MAX_PLAYERS characters are registered, since the loops below
		// index ActiveCharacters up to MAX_PLAYERS.
		while (Character.ActiveCharacters.Count < MAX_PLAYERS)
		{
			yield return new WaitForSeconds(0.2f);
		}
		Bloodlust = initialTeamResource;
		Resolve = initialTeamResource;
		
		//Select which Character will be human
		bool[] startsHuman = new bool[MAX_PLAYERS];
		// The first half is marked human, then a Fisher-Yates shuffle spreads the marks. Exactly
		// MAX_PLAYERS/2 characters start human, 6 of 12, which matches the MAX_PLAYERS/2 circle
		// slots indexed by humanCount and lycanCount.
		for (int i = 0; i < MAX_PLAYERS/2; i++)
		{
			startsHuman[i] = true;
		}
		for (int i = 0; i < MAX_PLAYERS; i++)
		{
			int randomIndex = UnityEngine.Random.Range(i, MAX_PLAYERS);
			bool temp = startsHuman[i];
			startsHuman[i] = startsHuman[randomIndex];
			startsHuman[randomIndex] = temp;				
		}
		
		//Select the spawn point
		int humanSpawnPoint = UnityEngine.Random.Range(0, humanSpawns.Length);
		int lycanSpawnPoint = UnityEngine.Random.Range(0, lycanSpawns.Length);

		int humanCount = 0;
		int lycanCount = 0;
		FilterLog.Log("spawnPoints", "Starting to spawn peoples");
		//Spawn 'em at the spawnpoint
		for (int i = 0; i < MAX_PLAYERS; i++)
		{
			Character character = Character.ActiveCharacters[i].GetComponent<Character>();

			// OnRoundFinish is only sent while a round is still marked as started.
			if (roundStarted)
			{
				character.photonView.RPC("OnRoundFinish", PhotonTargets.AllBuffered);
			}

			
			if (startsHuman[i])
			{
				character.photonView.RPC("SetToHuman", PhotonTargets.AllBuffered);
				// Each team member stands on its own circle slot around the chosen spawn center.
				// The center is also passed to SetPosition.
				Vector3 position = humanSpawns[humanSpawnPoint].position + circlePosition[humanCount];
				character.photonView.RPC("SetPosition", PhotonTargets.AllBuffered, position, humanSpawns[humanSpawnPoint].position);
				FilterLog.Log("spawnPoints", "Human \"" + character.name + "\"" + "spawned at: " + position + ", spawn center: " + humanSpawns[humanSpawnPoint].position);
				humanCount++;
			}
			else
			{
				character.photonView.RPC("SetToLycan", PhotonTargets.AllBuffered);
				Vector3 position = lycanSpawns[lycanSpawnPoint].position + circlePosition[lycanCount];
				character.photonView.RPC("SetPosition", PhotonTargets.AllBuffered, position, lycanSpawns[lycanSpawnPoint].position);
				FilterLog.Log("spawnPoints", "Lycan \"" + character.name + "\"" + "spawned at: " + position + ", spawn center: " + lycanSpawns[lycanSpawnPoint].position);
				lycanCount++;
			}
			character.OnRoundStart();
		}
		
		Resolve = initialTeamResource;
		Bloodlust = initialTeamResource;
		
		
		// The master always resends the cycle: the first branch flips it, and the second keeps it.
		// Each round therefore starts in either cycle with even odds, and every character gets
		// CycleSwitch either way.
		if (UnityEngine.Random.Range(0, 2) == 0 && PhotonNetwork.isMasterClient)
		{
			photonView.RPC("switchCycle", PhotonTargets.All, CurrentCycle == Cycle.LYCANSTRONG);
		}
		else if (PhotonNetwork.isMasterClient)
		{
			photonView.RPC("switchCycle", PhotonTargets.All, CurrentCycle != Cycle.LYCANSTRONG);
		}
		// This is buffered so clients joining later also see the round as started. It re-enables
		// the win checks in Update.
		photonView.RPC("SetRoundStarted", PhotonTargets.AllBuffered, true);
	}
	
	[RPC]
	private void SetRoundStarted(bool value)
	{
		roundStarted = value;
	}

	/// <summary>
	/// With 12 players, the angle step is 360/12*2 = 60 degrees. That gives 6 offsets at 0, 60,
	/// ..., 300 degrees, each 2 units from the spawn center on the horizontal plane.
	/// </summary>
	private static void createSpawnCircle()
	{
		circlePosition = new List<Vector3>();
		Vector3 startingPoint = new Vector3(2.0f, 0 ,0);
		// One slot per team member on a radius-2 circle, evenly spaced in degrees.
		for (int i = 0; i < MAX_PLAYERS/2; i++)
		{
			circlePosition.Add(
				Matrix4x4.TRS(
					Vector3.zero, 
					Quaternion.Euler(0, (360f/MAX_PLAYERS*2)*i, 0),
					new Vector3(1, 1, 1)
					).MultiplyVector(startingPoint));
		}
	}
}
