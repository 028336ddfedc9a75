/*
 * Runs the in-room lobby screen: enabling it shows the backdrop objects, and each GUI pass
 * rebuilds one name label per room player when the count changes and polls the Start and Go Back
 * buttons. Only the master client can start, which waits in a coroutine, hides everything through
 * Clean and asks the network manager to launch the room. Go Back re-enables the main lobby
 * component, clears this screen and leaves the room. The buttonPressed flag, reset in OnEnable,
 * lets only one of these actions fire per visit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLobbyGUIManager : Photon.MonoBehaviour {
	private LobbyNetworkManager networkManager;

	GUIStyle guiGuide = new GUIStyle ();

	[SerializeField] private GameObject background, map, text, title, playerLabel, button;

	private float TagSpacing;
	private float numberOfPlayers;
	private List<GameObject> playertags;
	Rect ConnectedPlayersRect, ChatBoxRect, HostControlsRect;

	public bool showHostControls;
	private GameObject startButton, goBackButton;

	bool buttonPressed;

	GUIStyle boundedStyle;

	// Use this for initialization
	void Start () {
		networkManager = gameObject.GetComponent<LobbyNetworkManager>();
		ConnectedPlayersRect = new Rect ((float)10.0, (float)10.0, (float)200.0, (float)(Screen.height / 2 - 20));
		ChatBoxRect = new Rect ((float)10.0, (float)(Screen.height / 2 + 40), (float)420.0, (float)(Screen.height / 32));
		HostControlsRect = new Rect ((float)230.0, (float)10.0, (float)200.0, (float)(Screen.height / 2 - 20));

		boundedStyle = new GUIStyle {
			margin = new RectOffset (5, 5, 5, 5),
			padding = new RectOffset (10, 10, 10, 10),
			clipping = TextClipping.Clip,
			stretchWidth = false
		};
		boundedStyle.normal.textColor = Color.white;

		guiGuide.alignment = TextAnchor.MiddleCenter;
		guiGuide.normal.textColor = Color.white;
		
		
		
		startButton = (GameObject)Instantiate (button);
		startButton.transform.FindChild("text").guiText.text = "Start";

		if (PhotonNetwork.isMasterClient) {
			startButton.SetActive(true);
		}
		
		goBackButton = (GameObject)Instantiate (button, new Vector3(button.transform.position.x+0.2f, button.transform.position.y, button.transform.position.z), button.transform.rotation);
		goBackButton.transform.FindChild("text").guiText.text = "Go Back";
		goBackButton.SetActive(true);
	}

	void OnEnable(){
		buttonPressed = false;
		numberOfPlayers = 0;
		playertags = new List<GameObject>();
		
		background.SetActive (true);
		map.SetActive (true);
		text.SetActive (true);
		title.SetActive (true);
		
		// OnEnable runs before Start on the first activation, when the buttons have not been
		// cloned yet, hence the null checks.
		if (PhotonNetwork.isMasterClient && startButton != null) {
			startButton.SetActive(true);
		}
		if(goBackButton != null){
			goBackButton.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void OnMasterClientSwitched (PhotonPlayer newMasterClient)
	{
		if (newMasterClient == PhotonNetwork.player) {
			startButton.SetActive(true);
		}
	}

	void OnGUI(){
		DisplayConnectPlayers ();
		DisplayHostControls ();
	}

	void DisplayConnectPlayers(){
		// Labels are rebuilt from scratch whenever the player count changes, each placed 0.06
		// below the previous one; the third player's label sits at the template's y minus 0.12.
		if (PhotonNetwork.playerList.Length != numberOfPlayers) {
			// Remove and respawn.
			foreach(GameObject tag in playertags){
				GameObject.Destroy(tag);
			}
			playertags.Clear();
			TagSpacing = 0;
			
			foreach(PhotonPlayer player in PhotonNetwork.playerList){
				GameObject clone = (GameObject)Instantiate (playerLabel, new Vector3(playerLabel.transform.position.x, playerLabel.transform.position.y - TagSpacing, playerLabel.transform.position.z), playerLabel.transform.rotation);
				clone.transform.FindChild("text").guiText.text = player.name;
				clone.SetActive(true);
				
				TagSpacing += 0.06f;
				playertags.Add(clone);
			}
		}
		numberOfPlayers = PhotonNetwork.playerList.Length;
		
	}

	void Clean(){
		background.SetActive (false);
		map.SetActive (false);
		text.SetActive (false);
		title.SetActive (false);
		
		startButton.SetActive (false);
		goBackButton.SetActive (false);
		
		foreach (GameObject tag in playertags) {
			GameObject.Destroy (tag);
		}
		playertags.Clear ();
	}

	void DisplayHostControls(){
		if (PhotonNetwork.isMasterClient) {
			// GetMouseButtonDown stays true for the whole frame while OnGUI can run several times
			// in it, so buttonPressed keeps the coroutine from starting twice.
			if(startButton.guiTexture.HitTest(Input.mousePosition)){
				if(Input.GetMouseButtonDown(0)){
					if(!buttonPressed){
						buttonPressed = true;
						StartCoroutine("LaunchGame");
					}
				}
			}
		}
		
		if(goBackButton.guiTexture.HitTest(Input.mousePosition)){
			if(Input.GetMouseButtonDown(0)){
				if(!buttonPressed){
					buttonPressed = true;
					((MainLobbyGUIManager)gameObject.GetComponent<MainLobbyGUIManager>()).enabled = true;
					gameObject.GetComponent<GameLobbyGUIManager>().enabled = false;
					Clean();
					PhotonNetwork.LeaveRoom();
					enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Countdown starts at 0, so the loop runs once: one log line under "General", which FilterLog
	/// does not print since only "AI" is allowed, then a one-second wait before Clean and the
	/// launch.
	/// </summary>
	public IEnumerator LaunchGame(){
		float countdown = 0;
		while(countdown >= 0){
			FilterLog.Log("General", "Countdown: "+ countdown);
			yield return new WaitForSeconds(1);
			countdown --;
		}
		Clean ();
		networkManager.LaunchRoom (); 
	}
}
