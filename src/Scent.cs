using UnityEngine;

public class Scent : Ability
{
    public static float Duration = 4.0f;
	public float remainingDuration {get; set;}
	public bool ScentParticlesActive { get; protected set;}

	public Shader highlightShader;
	public Shader normalShader;
	
	public Scent(GameObject gameObject) : base (gameObject)
	{
		Cooldown = 20.0f;
		remainingDuration = Scent.Duration;
		highlightShader = Shader.Find("Toon/Basic Outline");
		normalShader = Shader.Find("Bumped Specular");
	}


	/// <summary>
	/// Layer 12 bit mask; not read in this class.
	/// </summary>
	private const int ScentCullingMask = (1 << 12);

	public override void Update()
	{
		base.Update();
		remainingDuration -= Time.deltaTime;
		remainingDuration = Mathf.Max(remainingDuration, 0.0f);
		// Shaders are restored once, when the 4 second duration runs out after a use.
		if (ScentParticlesActive == true && remainingDuration <= 0)
		{
			ScentParticlesActive = false;
			EndHighlightHumans();
		}
	}
	
    public override bool Use()
    {
        if (CheckCondition() == false)
            return false;

		HightlightHumans();

        return true;
    }

    private void HightlightHumans()
    {
		ScentParticlesActive = true;
		remainingDuration = Duration;
		SoundManager.playLycanSmellsBloodSound(gameObject.transform.position);
				

		RemainingCooldown = Cooldown;
		
		//get the camera component from the children of this gameobject
		//(which should be the lycan model)
		Camera cam = gameObject.GetComponentInChildren<Camera>();
		//then change all the humans shaders
		if (cam != null && cam.gameObject.activeInHierarchy == true)
		{

			foreach (GameObject obj in Human.ActiveHumans)
			{
				foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>())
				{
					// Renderer.materials yields per-renderer material instances, so shared
					// materials on other objects are unaffected.
					foreach (Material material in renderer.materials)
					{
						material.shader = highlightShader;
					}
				}
			}
		}
    }

	private void EndHighlightHumans()
	{
		//get the camera component from the root of this gameobject
		//(which should be the lycan model)
		Camera cam = gameObject.transform.root.gameObject.GetComponentInChildren<Camera>();
		//then change all the humans shaders
		if (cam != null && cam.gameObject.activeInHierarchy == true)
		{
			
			foreach (GameObject obj in Human.ActiveHumans)
			{
				foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>())
				{
					foreach (Material material in renderer.materials)
					{
						material.shader = normalShader;
					}
				}
			}
		}
		
	}

	public override void End ()
	{
		base.End();
		EndHighlightHumans();
	}
}
