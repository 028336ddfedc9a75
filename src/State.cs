/*
 * Base for AI states: it ties a state to its character's root object and Character, and gives each
 * instance its own AIData dictionary for targets and flags, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class State
{
    protected GameObject gameObject;
    protected Character character;
    protected StateInfo stateInfo;

    public abstract void initialize();
    public abstract void Update();

    public Dictionary<AIData, object> AIData = new Dictionary<AIData,object>();

    public State(GameObject gameObject, StateInfo stateInfo)
    {
        this.gameObject = gameObject.transform.root.gameObject;
        // The Character is looked up on the object passed in, not on the root stored above.
        character = gameObject.GetComponent<Character>();
        this.stateInfo = stateInfo;
    }
}
