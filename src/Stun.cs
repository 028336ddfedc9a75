/*
 * Stun effect: it raises the Character's StunnedCount on start and lowers it on destroy, so
 * overlapping stuns stack, and it forces MoveSpeed to zero every frame until Duration runs out.
 */
using UnityEngine;

public class Stun : MonoBehaviour
{
    public float Duration = 5.0f;

    public Character TargetCharacter { get; set; }

    void Start()
    {
        TargetCharacter = GetComponent<Character>();
        TargetCharacter.StunnedCount++;
    }


    // Update is called once per frame
    void Update()
    {
        Duration -= Time.deltaTime;
        GetComponent<Character>().MoveSpeed = 0;
        if (Duration <= 0.0f)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        TargetCharacter.StunnedCount--;
    }
}
