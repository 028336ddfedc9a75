/*
 * Sets IsTurning on active lycans near it: every frame, each collider within CollisionSphereSize
 * whose root is in Lycan.ActiveLycans sends a buffered RPC. remainingTime counts down from
 * timeLasting, and the master client network-destroys the splash once it drops below zero.
 */
using UnityEngine;

public class PotionSplash : Photon.MonoBehaviour 
{		
	private const int CHARACTER_LAYER = 10;
	private const int WORLD_LAYER = 8;
	
	private float remainingTime;
	private bool isQuitting = false; // For detecting app close
	
	public float timeLasting = 1;
	public float CollisionSphereSize = 1;

	
	// Use this for initialization
	void Start () 
	{
		remainingTime = timeLasting;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Collider[] hitColliders = Physics.OverlapSphere(this.gameObject.transform.position, CollisionSphereSize);
		int i = 0;
		while (i < hitColliders.Length) 
		{
			// A lycan with several colliders in range sends one RPC per collider on every frame it
			// stays inside.
			if(Lycan.ActiveLycans.Contains(hitColliders[i].transform.root.gameObject))
			{
				(hitColliders[i].transform.root.gameObject.GetComponent<Character>().Inputs as CharacterInputs).photonView.RPC("SetInputBoolean", PhotonTargets.AllBuffered, "IsTurning", true);
			}
			i++;
		}
		
		remainingTime -= Time.deltaTime;
		
		if(remainingTime < 0)
		{
			// Non-master clients keep counting down past zero until the master's destroy reaches
			// them.
			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(this.photonView);
			}
		}
	}
	
	// Serialize / Deserialize
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		bool myBool = isQuitting;
		float myTimeLasting = timeLasting;
		float myCollisionSphereSize = CollisionSphereSize;
		float myRemainingTime = remainingTime;
		
		stream.Serialize(ref myBool);		
		stream.Serialize(ref myTimeLasting);
		stream.Serialize(ref myCollisionSphereSize);
		stream.Serialize(ref myRemainingTime);
		
		// Serialize reads and writes the fields in the same order, so both ends line up;
		// non-master readers then take the master's values.
		if (!stream.isWriting && !PhotonNetwork.isMasterClient)
		{
			isQuitting = myBool;
			timeLasting = myTimeLasting;
			CollisionSphereSize = myCollisionSphereSize;
			remainingTime = myRemainingTime;
		}
	}
	
	// OnApplicationQuit used for detecting app close
	void OnApplicationQuit()
	{
		isQuitting = true;
	}
	

	
	void OnDestroy()
	{
	
	}
}
