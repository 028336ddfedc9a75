using System.Collections.Generic;
using UnityEngine;

public class Human : MonoBehaviour
{
	/// <summary>
	/// Holds root objects of characters currently in human form; OnEnable adds them and OnDisable
	/// removes them.
	/// </summary>
	public static List<GameObject> ActiveHumans = new List<GameObject>();

	/// <summary>
	/// Also set by Character.Start as the default speed.
	/// </summary>
	public static float BaseSpeed = 7.0f;
	public static float StrongSpeed = 6.0f;
    public static float WeakSpeed = 6.0f;

	public Character character;

    public List<Ability> humanAbilities;

    public bool walking;
	public bool sprinting;

    public Shader normalShader;

    public void Start()
    {
		character = transform.root.gameObject.GetComponent<Character>();
        normalShader = Shader.Find("Bumped Specular");

        // OnEnable has already handed its list to the character, so this one replaces it there
        // too, and OnDisable ends the abilities the character really uses.
        humanAbilities = new List<Ability>();

        humanAbilities.Add(new ThrowPotion(character.gameObject));
        humanAbilities.Add(new PlaceTrap(character.gameObject));
        humanAbilities.Add(new Sprint(character.gameObject));
        character.abilities = humanAbilities;

        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            //Everything on Human except the ParticleSystem gets regular shader As shown below
            if (renderer.particleSystem == null)
            {
                foreach(Material mat in renderer.materials)
                {
                    mat.shader = normalShader;
                }              
            }
        }

        // Only the local player's character has an active camera, so the human UI is only turned
        // on for that player.
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {                       
            //On Start Turn on the Player UI
            this.gameObject.GetComponent<InGamePlayerUI_Human>().enabled = true;
        }

    }
    
    public void OnEnable()
    {
        //Turn on the UI if its by this player
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {
            this.gameObject.GetComponent<InGamePlayerUI_Human>().enabled = true;
        }
                
        //Everything on Human except the ParticleSystem gets regular shader As shown below
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            if (renderer.particleSystem == null)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.shader = normalShader;
                }
            }
        }

        // Restores movement that Turning set to zero.
        character.BaseMoveSpeed = BaseSpeed;
		// Also want to set abilities

        //Add abilities used for Human to humanAbilities
        humanAbilities = new List<Ability>();

        humanAbilities.Add(new ThrowPotion(character.gameObject));
        humanAbilities.Add(new PlaceTrap(character.gameObject));
        humanAbilities.Add(new Sprint(character.gameObject));

        // Slot order matters: Character uses 0 as offensive, 1 as utility and casts 2 to Sprint.
        character.abilities = humanAbilities;

		character.Inputs.IsHuman = true;
        ActiveHumans.Add(transform.root.gameObject);

		//Get the animator in the Humangameobject and send it to the parent to update the active component
        SendMessageUpwards("UpdateActiveAnimator", GetComponentInChildren<Animator>(), SendMessageOptions.DontRequireReceiver);
    }

    private void OnDisable()
    {
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {
            this.gameObject.GetComponent<InGamePlayerUI_Human>().enabled = false;
        }

        //If the Human gameobject is no longer active means that player is about to turn to Lycan.
        //Player will no longer be a Human so set IsHuman to false.
        character.Inputs.IsHuman = false;
        ActiveHumans.Remove(transform.root.gameObject);

        // Ends the current abilities so nothing keeps running once the form is hidden.
        foreach (Ability ability in humanAbilities)
        {
            ability.End();
        }

        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            //Everything on Human except the ParticleSystem gets regular shader As shown below
            if (renderer.particleSystem == null)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.shader = normalShader;
                }
            }
        }
    }

}
