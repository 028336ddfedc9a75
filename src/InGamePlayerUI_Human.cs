/*
 * Draws the human's HUD on each OnGUI pass: icons for abilities 0 and 1 at the bottom centre, a
 * cooldown overlay on either one whose CheckCondition fails, and a sprint icon with a stamina bar
 * at the bottom right.
 */
using UnityEngine;

public class InGamePlayerUI_Human : InGamePlayerUI
{
	void OnGUI()
	{
		int widthScreenSize = Screen.width; //gives back our screen width
		int heightScreenSize= Screen.height; //gives back our screen height
		// The icon side is height/6 (integer division) and the top edge is at height − width/10,
		// so at 1920×1080 the left icon sits at x 850, y 888 with side 180.
		GUI.Label(new Rect(widthScreenSize * 0.5f - 110, heightScreenSize - widthScreenSize/10, heightScreenSize/6, heightScreenSize/6), string.Empty, this.mainAbilityGUI);
		GUI.Label(new Rect(widthScreenSize * 0.5f + 50, heightScreenSize - widthScreenSize/10, heightScreenSize/6, heightScreenSize/6), string.Empty, this.supportAbilityGUI);

		Human human = this.gameObject.GetComponent<Human> ();
		if (!human.character.abilities[0].CheckCondition()) 
		{
			// The overlay height is (1 − Remaining/Cooldown) of the icon, so with 3 of 10 left it
			// covers 70%.
			float percentage = human.character.abilities[0].RemainingCooldown / human.character.abilities[0].Cooldown;
			GUI.Label(new Rect(widthScreenSize * 0.5f - 110, heightScreenSize - widthScreenSize/10, heightScreenSize/6, (1 - percentage) * (heightScreenSize/6)), string.Empty, this.cooldownGUI);
		}

		if (!human.character.abilities[1].CheckCondition()) 
		{
			float percentage = human.character.abilities[1].RemainingCooldown / human.character.abilities[1].Cooldown;
			GUI.Label(new Rect(widthScreenSize * 0.5f + 50, heightScreenSize - widthScreenSize/10, heightScreenSize/6, (1 - percentage) * (heightScreenSize/6)), string.Empty, this.cooldownGUI);
		}

		Sprint Sprint = human.character.abilities.Find (x => x.GetType () == typeof(Sprint)) as Sprint;
		float sprintCooldown = Mathf.Max (0, Sprint.RemainingCooldown / Sprint.Cooldown);
		// Stamina 6 fills the whole width/4.08 bar.
		float sprintStamina = Mathf.Max (0, Sprint.stamina / 6);
		GUI.Label(new Rect(widthScreenSize * 0.75f, heightScreenSize * 0.86f, widthScreenSize/4, heightScreenSize/8), string.Empty, this.sprintAbilityGUI);
		GUI.Label(new Rect(widthScreenSize * 0.753f, heightScreenSize * 0.948f, widthScreenSize/4.08f * sprintStamina, heightScreenSize/30), string.Empty, this.sprintAbilityBarGUI);
	}
}
