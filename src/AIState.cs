using UnityEngine;

[RequireComponent(typeof(Character))]
public class AIState:MonoBehaviour
{
	//variable to control AI behaviour.
	private State currentState;
	public StateInfo stateInfo;
	
	public State state
	{
        get {return currentState;}
        set
        {
            // Start assigns the field directly, so the starting state does not go through this
            // initialize call.
            value.initialize();// a state must always be initialized when it's created
            currentState=value;
        }
    }

    void Start()
    {
        // most AI are given a starting waypoint to start wandering toward.
        stateInfo = new StateInfo();
        currentState=new StartingState(gameObject, stateInfo);
        // simple AI, they always face where they want to go.
        GetComponent<Character>().Inputs.AlignToMovement = true;
    }

    void Update()
    {
        // currentState is set in Start, which Unity runs before the first Update.
        currentState.Update();
    }
}
