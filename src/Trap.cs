/*
 * Abstract networked trap base with empty overridable Start, Update and trigger hooks and a shared
 * static LocalTraps list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trap.
/// </summary>
public abstract class Trap : Photon.MonoBehaviour
{
	public static List<GameObject> LocalTraps = new List<GameObject>();
	
	protected virtual void Start()
	{

	}
	
	protected virtual void Update ()
	{
		
	}
	
	public virtual void OnTriggerEnter(Collider c)
	{
		
	}
}
