/*
 * Draws an immediate-mode lobby with two panels: the network manager's room list, where each room
 * is a button that joins it by index, and a form whose name and password go to CreateOrJoinGame.
 * Start must run before OnGUI to fetch the network manager and size the panels from the screen
 * height. While the manager reports a refresh in progress, the list shows a placeholder instead of
 * buttons.
 */
using UnityEngine;

public class LobbyGUIManager : MonoBehaviour {
	LobbyNetworkManager networkManager;

	Rect	GameListRect,
			CreateGameRect;

	// Game creation fields
	string newGameName = string.Empty;
	string newGamePassword = string.Empty;

	GUIStyle boundedStyle;

	// Use this for initialization
	void Start () {
		networkManager = gameObject.GetComponent<LobbyNetworkManager>();
		// The list spans the screen height minus 10 pixels top and bottom, so at 720 pixels high
		// it is 700 tall and the creation form below is 350.
		GameListRect = new Rect ((float)10.0, (float)10.0, (float)410.0, (float)(Screen.height - 20));
		CreateGameRect = new Rect ((float)430.0, (float)10.0, (float)300.0, (float)((Screen.height - 20) / 2));

		boundedStyle = new GUIStyle {
			margin = new RectOffset (5, 5, 5, 5),
			padding = new RectOffset (10, 10, 10, 10),
			clipping = TextClipping.Clip,
			stretchWidth = false
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		DisplayGameList();
		DisplayCreateGame();
	}

	void DisplayGameList(){
		GUI.Box (GameListRect, GUIContent.none);
		GUILayout.BeginArea(GameListRect, boundedStyle);
		if(networkManager.requestingHostList){
			GUILayout.Label("Refreshing games...");
		} else {
			GUILayout.Label ("Available Games");
			for (int index = 0; index < networkManager.availableRooms.Length; index ++){
				if(GUILayout.Button(networkManager.availableRooms[index].name)){
					Debug.Log("Connecting to "+networkManager.availableRooms[index].name);
					networkManager.JoinRoom(index);
				}
			}
		}
		GUILayout.EndArea ();
		// Drawn after EndArea, so this button is placed by the surrounding layout rather than
		// inside the bordered list panel.
		if(GUILayout.Button("Refresh list")){
			networkManager.RefreshHostList();
		}
	}

	void DisplayCreateGame(){
		GUI.Box (CreateGameRect, GUIContent.none);
		GUILayout.BeginArea(CreateGameRect, boundedStyle);

		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical ();

		GUILayout.Label ("Name", GUILayout.Width (75));
		GUILayout.Label ("Password", GUILayout.Width (75));

		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();

		// Both fields stop accepting input at 32 characters.
		newGameName = GUILayout.TextField (newGameName, 32, GUILayout.MaxWidth (205));
		newGamePassword = GUILayout.PasswordField (newGamePassword, '*', 32, GUILayout.MaxWidth (205));
		
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		
		if (GUILayout.Button ("Create Game")) {
			Debug.Log ("Creating new game: " + newGameName);
			networkManager.CreateOrJoinGame (newGameName, newGamePassword);
		}

		GUILayout.EndArea ();
	}
}
