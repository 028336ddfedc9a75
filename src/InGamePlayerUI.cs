/*
 * Base for the in-game HUD: textures set in the inspector become the normal backgrounds of
 * GUIStyles in Start, and subclasses draw empty labels with those styles so only the textures
 * show.
 */
using UnityEngine;

public class InGamePlayerUI : MonoBehaviour
{
	[SerializeField]
	Texture2D mainAbilityIcon;
	[SerializeField]
	Texture2D supportAbilityIcon;
	[SerializeField]
	Texture2D sprintAbilityIcon;
	[SerializeField]
	Texture2D sprintAbilityBar;
	[SerializeField]
	Texture2D teamHub;
	[SerializeField]
	Texture2D cooldown;
	protected const int skillDimension = 25;

	/// <summary>
	/// Each style starts blank and gets only its normal background, so a label drawn with it shows
	/// just that texture over the label's rect.
	/// </summary>
	protected GUIStyle cooldownGUI = new GUIStyle();
	protected GUIStyle mainAbilityGUI = new GUIStyle();
	protected GUIStyle supportAbilityGUI = new GUIStyle();
	protected GUIStyle sprintAbilityGUI = new GUIStyle();
	protected GUIStyle sprintAbilityBarGUI = new GUIStyle();
	protected GUIStyle teamHubGUI = new GUIStyle();

	void Start ()
	{
		this.mainAbilityGUI.normal.background = this.mainAbilityIcon;
		this.supportAbilityGUI.normal.background = this.supportAbilityIcon;
		this.cooldownGUI.normal.background = this.cooldown;
		this.sprintAbilityBarGUI.normal.background = this.sprintAbilityBar;
		this.sprintAbilityGUI.normal.background = this.sprintAbilityIcon;
		this.teamHubGUI.normal.background = this.teamHub;
	}
}
