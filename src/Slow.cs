/*
 * Slowing effect added to a character. While present, it scales MoveSpeed down every frame and
 * outlines the character's renderers. It removes itself after Duration seconds unless infinite is
 * set, and OnDestroy puts the normal shader back.
 */
using UnityEngine;

public class Slow : MonoBehaviour
{
    public float PercentSlow = 50.0f;
    public float Duration = 5.0f;

    public Shader highlightShader;
    public Shader normalShader;

    public bool infinite;

    void Start()
    {
        highlightShader = Shader.Find("Toon/Basic Outline");
        normalShader = Shader.Find("Bumped Specular");

        // Searches from the root object, so every renderer of the whole character that has no
        // particle system gets the outline shader.
        Renderer[] renderers = gameObject.transform.root.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            if (r.particleSystem == null)
            {
                r.material.shader = highlightShader;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the percentage into a multiplier: 50 gives 0.5, 20 gives 0.8 and 100 gives 0.
        float invPercent = (100.0f - PercentSlow) / 100.0f;
        Duration -= Time.deltaTime;
        GetComponent<Character>().MoveSpeed *= invPercent;
        if (Duration <= 0.0f && !infinite)
        {
            // Destroy takes effect at the end of the frame, so the rest of this block still runs.
            Destroy(this);

            Renderer[] renderers = gameObject.transform.root.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                if (r.particleSystem == null)
                {
                    r.material.shader = highlightShader;
                }
            }
        }
    }

    void OnDestroy()
    {
        Renderer[] renderers = gameObject.transform.root.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            if (r.particleSystem == null)
            {
                r.material.shader = normalShader;
            }
        }
    }


}
