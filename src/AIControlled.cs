/*
 * Steers a character with its NavMeshAgent. Start tunes the agent from the capsule and fixed
 * values. Each LateUpdate matches agent speed to the Character's MoveSpeed and passes the
 * resulting motion to the active Animator, which UpdateActiveAnimator can swap.
 */
using UnityEngine;

[RequireComponent(typeof (CharacterController))]
[RequireComponent(typeof (Character))]
[RequireComponent(typeof(DescisionTreeNPC))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AIState))]
public class AIControlled : MonoBehaviour
{
    NavMeshAgent agent;
    Character character;
    public Animator activeAnimator;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.baseOffset = 0.0f;
        // Needs a CapsuleCollider on the same object, since its radius sizes the agent's avoidance
        // radius.
        agent.radius = GetComponent<CapsuleCollider>().radius;
        agent.stoppingDistance = 0.5f;
        character = GetComponent<Character>();
        agent.autoBraking = false;
        agent.acceleration = 100;
        activeAnimator = GetComponentInChildren<Animator>();
    }

    void LateUpdate()
    {
        agent.speed = character.MoveSpeed*1.15f; // 1.15 to account for the AI not always beeing in movement
        UpdateAnimationValues();
    }

    public void UpdateActiveAnimator(Animator animator)
    {
        activeAnimator = animator;
    }

    void UpdateAnimationValues()
    {
        if (activeAnimator != null)
        {
            // Combines the actual velocity with the target speed: moving at 2 with agent.speed 4.6
            // sends 9.2, and standing still sends 0.
            activeAnimator.SetFloat("MovementSpeed",
                agent.velocity.magnitude * agent.speed);
        }
    }

}
