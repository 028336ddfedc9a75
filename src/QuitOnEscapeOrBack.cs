using UnityEngine;

/// <summary>
/// A basic way to provide quit with escape.
/// You would need to expand on this for mobile, etc, where Application.Quit() isn't enough.
/// </summary>
public class QuitOnEscapeOrBack : MonoBehaviour
{
    void Update()
    {
        // GetKeyDown is true only on the frame of the press, not while Escape is held.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
