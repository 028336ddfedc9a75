using UnityEngine;
using System.Collections.Generic;

public class Lycan : MonoBehaviour
{
	/// <summary>
	/// Holds root objects of characters currently in wolf form, kept in step by OnEnable and
	/// OnDisable.
	/// </summary>
	public static List<GameObject> ActiveLycans = new List<GameObject>();

	public static float BaseSpeed = 7.0f;
	public static float StrongSpeed = 6.0f;
    public static float WeakSpeed = 6.0f;

	public Character character;
	bool moving;

    public List<Ability> lycanAbilities;

    public Shader normalShader;

    public void Start()
	{
		moving = false;
		character = transform.root.gameObject.GetComponent<Character>();

        normalShader = Shader.Find("Bumped Specular");

        // OnEnable has already handed its list to the character, so this one replaces it there
        // too, and OnDisable ends the abilities the character really uses.
        lycanAbilities = new List<Ability>();

        lycanAbilities.Add(new Bite(character.gameObject));
        lycanAbilities.Add(new Scent(character.gameObject));
        lycanAbilities.Add(new Sprint(character.gameObject));
        character.abilities = lycanAbilities;

        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            //Everything on Lycan except the ParticleSystem gets regular shader As shown below
            if (renderer.particleSystem == null)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.shader = normalShader;
                }
            }
        }

        // Only the local player's camera is active, so only that player gets the lycan UI.
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {    
            //On Start Turn on the Player UI
            this.gameObject.GetComponent<InGamePlayerUI_Lycan>().enabled = true;
        }
    }
	
    public void OnEnable()
    {
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {
            this.gameObject.GetComponent<InGamePlayerUI_Lycan>().enabled = true;
        }

        // Restores movement that Turning set to zero.
        character.BaseMoveSpeed = BaseSpeed;
		// Also want to set abilities

        //Add abilities used for Lycan to lycanAbilities list
        lycanAbilities = new List<Ability>();

        lycanAbilities.Add(new Bite(character.gameObject));
        lycanAbilities.Add(new Scent(character.gameObject));
        lycanAbilities.Add(new Sprint(character.gameObject));

        // Same slot order as Human: 0 offensive, 1 utility, 2 Sprint, which Character depends on.
        character.abilities = lycanAbilities; 
        
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
           //Everything on Lycan except the ParticleSystem gets regular shader As shown below
            if (renderer.particleSystem == null)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.shader = normalShader;
                }
            }
        }

		// Set after the abilities so Character sees a full ability list once the form is reported.
		character.Inputs.IsLycan = true;
        ActiveLycans.Add(transform.root.gameObject);

		//Get the animator in the Lycangameobject and send it to the parent setting the active animator to that component
		SendMessageUpwards("UpdateActiveAnimator", GetComponentInChildren<Animator>(), SendMessageOptions.DontRequireReceiver);
    }

    private void OnDisable()
    {
        if (character.transform.FindChild("PlayerCamera").gameObject.activeSelf == true)
        {
            this.gameObject.GetComponent<InGamePlayerUI_Lycan>().enabled = false;
        }

        //Everything on Lycan except the ParticleSystem gets regular shader As shown below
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

        //If the Lycan gameobject is no longer active means that the player is about to turn to Human.
        //Player is no longer a Lycan so set IsLycan to false.
        character.Inputs.IsLycan = false;
        ActiveLycans.Remove(transform.root.gameObject);

        // Ends the current abilities so none stay active after the form is hidden.
        foreach (Ability ability in lycanAbilities)
        {
            ability.End();
        }
        
    }
}
