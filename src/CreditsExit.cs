/*
 * Credits screen actions: a click loads the first scene in the build list, and OpenWebsite opens
 * an external page in the browser.
 */
using UnityEngine;
using Application = UnityEngine.Application;

public class CreditsExit : MonoBehaviour {

	public void OnMouseDown()
	{
		Application.LoadLevel(0);
	}

    public void OpenWebsite()
    {
        Application.OpenURL("http://lycan-game.example/lycan");
    }
}
