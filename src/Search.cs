/*
 * Search state: on entry it heads for a random pathing node from AIData. Once within the arrival
 * threshold, it reruns the decision tree on every frame it stays close.
 */
using UnityEngine;

public class Search : PathingState
{
    public Search(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo)
    {
    }

    public override void initialize()
    {
        GameObject[] pathingNodes = AIData[global::AIData.pathingNodes] as GameObject[];
        pathTarget = pathingNodes[UnityEngine.Random.Range(0, pathingNodes.Length)];
        agent.SetDestination(pathTarget.transform.position);
    }

    public override void Update()
    {
        // Compares a squared distance with arriveDistance, so a threshold of 1.0 means within 1
        // unit.
        if ((gameObject.transform.position - pathTarget.transform.position).sqrMagnitude < arriveDistance)
        {
            DescisionTreeNPC DT = gameObject.GetComponent<DescisionTreeNPC>();
            DT.runDecisionTree();
        }
    }
}
