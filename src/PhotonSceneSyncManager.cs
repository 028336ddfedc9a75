using UnityEngine;

public class PhotonSceneSyncManager : Photon.MonoBehaviour 
{
	public static int NumConnectedPlayers {get;set;}

	// Use this for initialization
	void Start () 
	{
		// Survives scene loads so ready signals received before the game scene are still counted.
		DontDestroyOnLoad(gameObject);
		// The handler is static and taken off first, so a copy made by loading the lobby again
		// does not count each ready event twice.
		PhotonNetwork.OnEventCall -= OnEventHandler;
		PhotonNetwork.OnEventCall += OnEventHandler;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	static void OnEventHandler(byte eventCode, object content, int sender)
	{
		if(eventCode == 0) //ready signal
		{
			OnClientReady(content, sender);
		}
	}

	static void OnClientReady(object content, int sender)
	{
		// Counted per event, so a client sending its signal twice is counted twice.
		PhotonSceneSyncManager.NumConnectedPlayers += 1;
	}
	
	public static bool AllClientsReady()
	{
		// The master never sends a ready signal, hence one less than the player count.
		return PhotonSceneSyncManager.NumConnectedPlayers >= (PhotonNetwork.playerList.Length - 1);
	}
}
