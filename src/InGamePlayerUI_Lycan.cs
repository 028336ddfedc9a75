/*
 * Draws the same HUD layout as the human version on each OnGUI pass, taking abilities from the
 * Lycan component's character: two ability icons, a cooldown overlay while either fails
 * CheckCondition, and the sprint icon with its stamina bar.
 */
using UnityEngine;

public class InGamePlayerUI_Lycan : InGamePlayerUI
{
	public Texture2D cameraScreen;
	
	void OnGUI()
	{
		int widthScreenSize = Screen.width; //gives back our screen width
		int heightScreenSize= Screen.height; //gives back our screen height
		// Ability 0 starts 110 px left of centre and ability 1 starts 50 px right of it, so the
		// gap between them is 160 px minus the icon side of height/6.
		GUI.Label(new Rect(widthScreenSize * 0.5f - 110, heightScreenSize - widthScreenSize/10, heightScreenSize/6, heightScreenSize/6), string.Empty, this.mainAbilityGUI);
		GUI.Label(new Rect(widthScreenSize * 0.5f + 50, heightScreenSize - widthScreenSize/10, heightScreenSize/6, heightScreenSize/6), string.Empty, this.supportAbilityGUI);
		
		Lycan lycan = this.gameObject.GetComponent<Lycan> ();
		if (!lycan.character.abilities[0].CheckCondition()) 
		{
			// percentage is the share of the cooldown still left, so the overlay shows the elapsed
			// share and grows from nothing to the full icon as the cooldown runs down.
			float percentage = lycan.character.abilities[0].RemainingCooldown / lycan.character.abilities[0].Cooldown;
			GUI.Label(new Rect(widthScreenSize * 0.5f - 110, heightScreenSize - widthScreenSize/10, heightScreenSize/6, (1 - percentage) * (heightScreenSize/6)), string.Empty, this.cooldownGUI);
		}
		
		if (!lycan.character.abilities[1].CheckCondition()) 
		{
			float percentage = lycan.character.abilities[1].RemainingCooldown / lycan.character.abilities[1].Cooldown;
			GUI.Label(new Rect(widthScreenSize * 0.5f + 50, heightScreenSize - widthScreenSize/10, heightScreenSize/6, (1 - percentage) * (heightScreenSize/6)), string.Empty, this.cooldownGUI);
		}
		
		Sprint Sprint = lycan.character.abilities.Find (x => x.GetType () == typeof(Sprint)) as Sprint;
		float sprintCooldown = Mathf.Max (0, Sprint.RemainingCooldown / Sprint.Cooldown);
		// Stamina divided by 6 gives the bar's fill fraction, clamped below at zero.
		float sprintStamina = Mathf.Max (0, Sprint.stamina / 6);
		GUI.Label(new Rect(widthScreenSize * 0.75f, heightScreenSize * 0.86f, widthScreenSize/4, heightScreenSize/8), string.Empty, this.sprintAbilityGUI);
		GUI.Label(new Rect(widthScreenSize * 0.753f, heightScreenSize * 0.948f, widthScreenSize/4.08f * sprintStamina, heightScreenSize/30), string.Empty, this.sprintAbilityBarGUI);
	}
}
