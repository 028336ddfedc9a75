/*
 * Drives the main menu: the room and player name input fields are copied every frame into local
 * state and the network manager, while OnGUI draws one styled button per available room. Clicking
 * a room joins it and, if the list showed space, hands over to GameLobbyGUIManager; creating a
 * game first checks both names are non-empty. Enabling the component plays its audio and shows its
 * canvas, and disabling it hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainLobbyGUIManager : MonoBehaviour {
	private LobbyNetworkManager networkManager;

	[SerializeField] private InputField roomName;
	[SerializeField] private InputField playerName;
	[SerializeField] private Texture2D roomButtonTexture;
	[SerializeField] private Font roomButtonFont;
	[SerializeField] private Canvas canvas;
	
	GUIStyle buttonStyle;

	List<Button> rooms;
	
	int numberOfRooms;

	// Game creation fields
	string newGameName = string.Empty;
	string newGamePassword = string.Empty;
	string hostPassword = string.Empty;

	// Use this for initialization
	void Start () {
		networkManager = gameObject.GetComponent<LobbyNetworkManager>();
		rooms = new List<Button> ();
		
		// Matches the default PlayerName set in LobbyNetworkManager.Start; Update copies this
		// field into it every frame.
		playerName.value = "Player";

		buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = roomButtonTexture;
		buttonStyle.font = roomButtonFont;
		buttonStyle.alignment = TextAnchor.MiddleCenter;
	}

	void OnEnable(){
		audio.Play ();
		if (canvas != null) {
			canvas.enabled = true;
		}
	}


	void OnDisable(){
		if (canvas != null) {
			canvas.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {
		newGameName = roomName.value;
		networkManager.PlayerName = playerName.value;
	}
	
	void OnGUI(){
		GUILayout.BeginArea (new Rect (Screen.width * 0.1f, Screen.height * 0.17f, Screen.width * 0.19f, Screen.height * 0.6f));
		for(int index = 0; index < networkManager.availableRooms.Length; index ++){
			// Width and font size follow the screen on each pass, so a 1080-pixel-high screen
			// gives font size 54.
			buttonStyle.fixedWidth = Screen.width * 0.19f;
			buttonStyle.fontSize = (int)(Screen.height * 0.05f);
			if(GUILayout.Button(networkManager.availableRooms[index].name, buttonStyle)){
				ConnectToGame(index);
			}
		}
		GUILayout.EndArea ();
	}

	public void ConnectToGame(int index){
		// Screens switch only when JoinRoom reports space; the join itself completes later, and
		// OnJoinedRoom switches again.
		if (networkManager.JoinRoom (index, hostPassword)) {
			enabled = false;
			
			((MainLobbyGUIManager)gameObject.GetComponent<MainLobbyGUIManager>()).enabled = false;
			((GameLobbyGUIManager)gameObject.GetComponent<GameLobbyGUIManager>()).enabled = true;
		}
	}

	public void CreateOrJoinGame(){
		// Check that room name is a valid string
		if (newGameName != string.Empty && networkManager.PlayerName != string.Empty) {
			networkManager.CreateOrJoinGame (newGameName, newGamePassword);
		} else {
			// Starts the two-second error message that LobbyNetworkManager.OnGUI shows while the
			// timer stays positive.
			networkManager.timeSinceFailedRoomCreation = 2;
		}
	}
	
	public void ViewCredits(){
		Application.LoadLevel ("Credits");
	}
	
	public void CloseGame(){
		Application.Quit ();
	}
}
