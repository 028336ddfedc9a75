using UnityEngine;
using System;
using System.Linq;

//This is the main engine of the descision tree, I only have one "brain" so if you want an NPC to have special behavior the way to do it is make their special state and figure out where to plug it into 
//createTree
[RequireComponent(typeof(AIState))]
public class DescisionTreeNPC : MonoBehaviour
{
    /// <summary>
    /// Each run is followed by a wait of this plus a random 0 to 0.5 seconds, so runs fall every
    /// 0.5 to 1.0 seconds and NPCs drift out of step.
    /// </summary>
    private const float timeBetweenRuns = .5f;
    [HideInInspector]
    public Node root;
    private string trace;
    private float timeUntilNextRun;
    
    /// <summary>
    /// Rebuilds the trace from scratch each run so the log holds only this evaluation's path, then
    /// writes the chosen state into AIState.
    /// </summary>
    public void runDecisionTree()
    {
        trace = string.Empty;
        GetComponent<AIState>().state = root.evaluateDebug(ref trace, gameObject);
        FilterLog.Log("AI", trace);
        timeUntilNextRun = timeBetweenRuns + UnityEngine.Random.Range(0f,0.5f);
    }

    void Start()
    {
        // The first run waits 5 to 5.5 seconds, giving other characters time to register before
        // the tree reads team lists.
        timeUntilNextRun = 5.0f + UnityEngine.Random.Range(0f, 0.5f);
        createTree();
        // Added after createTree because root only exists once the tree is built; the shared
        // dictionary means every node sees these nodes.
        root.AIData.Add(AIData.pathingNodes, GameObject.FindGameObjectsWithTag("PathingNodes"));
    }

    void Update()
    {
        timeUntilNextRun -= Time.deltaTime;
        if (timeUntilNextRun <= 0)
        {
            runDecisionTree();
        }
    }


    /// <summary>
    /// Built bottom up: each node takes already built children, so a node must be created before
    /// any node that refers to it.
    /// </summary>
    void createTree()
    {
        StateInfo stateInfo = GetComponent<AIState>().stateInfo;

        Node Action1 = new EnemyExists(new Chase(gameObject, stateInfo), new DoNothing(gameObject, stateInfo)); //if an enemy exists chase it otherwise do nothing
        Node Action2 = new ExistsNotBeingChasedAI(new Chase(gameObject, stateInfo),Action1); //if there are enemies to chase and some of them aren't being chased by allies
        Node Action3 = new ExistsNotBeingChasedPlayer(new Chase(gameObject, stateInfo), Action2); //if there are player enemies not being chased by a player ally
        Node Action4 = new IsCloseAIBeingChased(Action3, new Chase(gameObject, stateInfo)); //if an enemy ai is close-ish and it's already being chased then chase it
        Node Action5 = new Chance(Action3, new Search(gameObject, stateInfo), .3f); //30% chance to search for enemies
        Node Action6 = new IsCloseAI(Action4, Action5); //if an enemy ai is close enough chase it
        Node Action7 = new IsClosestPlayerBeingChased(Action6, new Chase(gameObject, stateInfo)); //if the closest enemy player is being chased then chase it
        Node Action8 = new IsClosePlayer(Action7, Action6); //if an enemy player is close chase it otherwise search for it
        Node Action9 = new CycleAboutToSwitch(new Run(gameObject, stateInfo), Action8); //if the cycle is about to switch from upstairs run to downstairs
        Node Action10 = new AmCurrentlyPowerful(Action9, new Run(gameObject, stateInfo)); //if I'm in the state of things where I can do damage return action 9 otherwise run
        // Both branches are the same node; the call still matters because it stores isHuman for
        // every later check.
        Node Action11 = new AmLycan(Action10, Action10); //am I lycan?
		// Root is checked first, and it stores isTurning, which AmCurrentlyPowerful reads further
		// down the same run.
		root = new AmTurning(new DoNothing(gameObject, stateInfo), Action11); //am I turning?

    }
}
