/*
 * Locks the cursor on any left click or a click on this object, and unlocks it on Escape.
 */
using UnityEngine;

public class MouseCapture : MonoBehaviour 
{
	private bool wasLocked;
	void OnMouseDown()
	{
		Screen.lockCursor = true;
	}
	
	void Update()
	{
		if (Input.GetKeyDown ("escape"))
		{
			Screen.lockCursor = false;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			Screen.lockCursor = true;
		}
	}
}
