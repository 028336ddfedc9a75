/*
 * Connects to Photon on start, keeps the local player name and room list current, and switches
 * lobby screens by toggling sibling GUI components when a room is joined or created. The master
 * client's LaunchRoom closes and hides the room, then calls LoadAsyncGameScene on every client by
 * RPC, which hides the room lobby, shows a loading label and loads scene 1 asynchronously. OnGUI
 * uses the Async handle and the failed-creation timer to decide what the shared text object shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyNetworkManager : Photon.MonoBehaviour {
	private const string GAME_TYPE_NAME = "LYCAN_NETWORKED_GAME_GAT380";

	// Count starting clients.
	public int NumClientsStarted = 0; //Old func.
	public bool AllClientsStarted = false; //Old func.

	public bool requestingHostList = false;

	public RoomInfo[] availableRooms = new RoomInfo[0];
	public string PlayerName { get; set; }

	public GameObject background, text;

	public AsyncOperation Async;
	public int loadProgress;

	public float timeSinceFailedRoomCreation;

	// Use this for initialization
	void Start () {
		PlayerName = "Player";
		Application.runInBackground = true;
		// Connects only when no connection is open yet.
		if (!PhotonNetwork.connected) {
			PhotonNetwork.ConnectUsingSettings ("v0.1");
		}

		background.SetActive (false);
		text.SetActive (false);
	}

	void Update(){
		// Pushed every frame, so name edits that MainLobbyGUIManager copies into PlayerName reach
		// the Photon player.
		PhotonNetwork.player.name = PlayerName;
		// Counts down in seconds; a rejected create sets it to 2, and OnGUI shows the error while
		// it stays above zero.
		timeSinceFailedRoomCreation -= Time.deltaTime;
	}

	void OnJoinedLobby(){
	}
	
	void OnReceivedRoomListUpdate(){
		RefreshHostList();
	}

	void OnJoinedRoom(){
		SwitchToRoomLobby(PhotonNetwork.isMasterClient);
	}
	
	void SwitchToRoomLobby (bool isHost){
		((MainLobbyGUIManager)gameObject.GetComponent<MainLobbyGUIManager>()).enabled = false;
		((GameLobbyGUIManager)gameObject.GetComponent<GameLobbyGUIManager>()).enabled = true;
		((GameLobbyGUIManager)gameObject.GetComponent<GameLobbyGUIManager>()).showHostControls = isHost;
	}
	
	void OnCreatedRoom(){
		SwitchToRoomLobby (PhotonNetwork.isMasterClient);
	}

	public void CreateOrJoinGame(string roomName, string password){
		// Joins the room if one with this name exists, otherwise creates it visible and capped at
		// GameManager.MAX_PLAYERS.
		PhotonNetwork.JoinOrCreateRoom (roomName, new RoomOptions () { isVisible = true, maxPlayers = (byte)GameManager.MAX_PLAYERS }, TypedLobby.Default);
	}
	
	// Only the host gets to start the room
	public void LaunchRoom(){
		// Closing and hiding the room first stops others joining while the game loads; the RPC
		// targets All, so it also runs on this client.
		PhotonNetwork.room.visible = false;
		PhotonNetwork.room.open = false;
		photonView.RPC("LoadAsyncGameScene", PhotonTargets.All, 1);
	}

	void OnPhotonJoinRoomFailed(){
	}

	public bool ReadyToLaunch(){
		// True with a single player in the room even when AllClientsStarted was never set.
		return AllClientsStarted || PhotonNetwork.room.playerCount == 1;
	}
	
	public void RefreshHostList(){
		// Replaces the array that both lobby GUIs iterate over on every GUI pass.
		availableRooms = PhotonNetwork.GetRoomList ();
	}

	public bool JoinRoom(int index, string password = ""){
		// Reports failure at once for a room the list shows full (a limit of 0 is none); otherwise
		// the outcome arrives later through OnJoinedRoom or OnPhotonJoinRoomFailed.
		bool hasSpace = availableRooms [index].maxPlayers == 0 || availableRooms [index].playerCount < availableRooms [index].maxPlayers;
		PhotonNetwork.JoinRoom (availableRooms [index].name);
		return hasSpace;
	}

	[RPC]
	public IEnumerator LoadAsyncGameScene(int sceneID){
		((GameLobbyGUIManager)gameObject.GetComponent<GameLobbyGUIManager>()).enabled = false;
		
		background.SetActive (true);
		text.SetActive (true);
		text.transform.position = new Vector3 (0.15f, 0.05f, 0.0f);
		text.guiText.text = "Loading...";
		
		// Async is kept in a field so OnGUI can see that a load is in progress and keep the
		// loading label in place.
		Async = Application.LoadLevelAsync(sceneID);
		yield return Async;
	}
	
	void OnGUI(){
		// While the timer is positive and nothing loads, the error shows; during a load the
		// loading label shows; once the timer is negative with no load, the text hides. At exactly
		// zero neither branch changes it.
		if (timeSinceFailedRoomCreation > 0 && Async == null) {
			text.SetActive (true);
			text.transform.position = new Vector3(0.5f, 0.5f, 0.0f);
			text.guiText.text = "Missing username or room name.";
		} 
		if (Async != null) {
			// progress runs from 0 to 1, so 0.45 gives loadProgress 45.
			loadProgress = (int)(Async.progress * 100);
			text.transform.position = new Vector3 (0.15f, 0.05f, 0.0f);
			text.guiText.text = "Loading...";
		}
		if (Async == null && timeSinceFailedRoomCreation < 0) {
			text.SetActive (false);
		}
	}

	[RPC]
	public void LoadGameScene(int sceneID){
		// Loads the scene synchronously, without the loading label that LoadAsyncGameScene shows.
		Application.LoadLevel (sceneID);
	}
}
