/*
 * A thrown potion whose collisions are handled only on the client that lists it in
 * MyPotionObjects. Hitting an active lycan sends buffered RPCs that set its IsTurning input, call
 * OnKill on Owner and OnDeath on the target, then destroy the potion. Hitting the world layer only
 * destroys it. On destroy, the master client spawns a networked PotionSplash.
 */
using UnityEngine;
using System.Collections.Generic;

public class Potion : Photon.MonoBehaviour 
{
	public static GameObject PotionSplashPrefab = Resources.Load<GameObject>("PotionSplash");
	
	private const int CHARACTER_LAYER = 10;
	private const int WORLD_LAYER = 8;

	public static List<GameObject> MyPotionObjects = new List<GameObject>(); //Contains all potions instantiated by this client

	private bool isQuitting = false; // For detecting app close

	public Character Owner;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnTriggerEnter(Collider c)
	{
		if (MyPotionObjects.Contains(this.gameObject)) //Check if this potion was instantiated by me
		{
			// Comparing root objects makes a hit on any child collider count for the whole
			// character.
			if((c.transform.root.gameObject.layer == CHARACTER_LAYER) && Lycan.ActiveLycans.Contains(c.transform.root.gameObject))
			{
				(c.transform.root.gameObject.GetComponent<Character>().Inputs as CharacterInputs).photonView.RPC("SetInputBoolean", PhotonTargets.AllBuffered, "IsTurning", true);
				this.Owner.photonView.RPC("OnKill", PhotonTargets.AllBuffered);
				c.transform.root.gameObject.GetComponent<Character>().photonView.RPC("OnDeath", PhotonTargets.AllBuffered);
				MyPotionObjects.Remove(this.gameObject);
				PhotonNetwork.Destroy(this.gameObject);
			}
			// A root has a single layer, so at most one of these two branches runs per contact.
			if(c.transform.root.gameObject.layer == WORLD_LAYER)
			{
				MyPotionObjects.Remove(this.gameObject);
				PhotonNetwork.Destroy(this.gameObject);
			}
		}

	}
	
	// OnApplicationQuit used for detecting app close
	void OnApplicationQuit()
	{
		this.isQuitting = true;
	}
	

	
	void OnDestroy()
	{
		// isQuitting keeps the destruction that happens on app quit from spawning splashes.
		if (!this.isQuitting) 
		{
			if(PhotonNetwork.isMasterClient)
			{
				this.gameObject.transform.Rotate(Vector3.right, -90);
				GameObject splash = PhotonNetwork.Instantiate("PotionSplash", this.gameObject.transform.position, this.gameObject.transform.localRotation, 0);
				SoundManager.playPotionBottleBreaks(this.transform.position);
			}
		}
	}
}
