/*
 * Base for AI states that move with a NavMeshAgent. The constructor throws if there is no agent
 * and sets the arrival threshold. initialize loads pathing nodes from AIData and heads for
 * pathTarget, or switches to DoNothing if there is none. Derived states call avoidance or panic to
 * send the agent away from an enemy, and onPathComplete to clear the running flags.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PathingState : State
{
    protected const float jumpEpsilon = 0.3f;
    protected const float jumpCheckDistanceEpsilon = 12.0f;
    protected const int pathPenalty = 100;

    protected int currentWaypoint;
    public GameObject pathTarget;
    protected NavMeshAgent agent;
    GameObject[] pathingNodes;
    GameObject lastNode;
    

    protected float arriveDistance;

    public PathingState(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo)
    {
        agent = gameObject.GetComponent<NavMeshAgent>();
        if (!agent)
        {
            throw new UnityException("AI must have a NavMeshAgent attached");
        }
        // Derived states compare this with squared distances; a stopping distance of 0.5 gives
        // 1.0, which means within 1 unit.
        arriveDistance = agent.stoppingDistance * 2.0f;
    }

    public override void initialize()
    {
        currentWaypoint = 0;
        pathingNodes = AIData[global::AIData.pathingNodes] as GameObject[];
        // Without a target there is nowhere to path, so the AIState component is switched to idle
        // and SetDestination is skipped.
        if (pathTarget == null)
        {
            gameObject.GetComponent<AIState>().state = new DoNothing(gameObject, stateInfo);
            return;
        }

        agent.SetDestination(pathTarget.transform.position);
    }

    public override void Update()
    {
  
    }

    protected void checkWayPointReached()
    {
    }

    protected void setMovementDirection()
    {
    }

    protected void avoidance(Vector3 AIPosition, Vector3 nearByEnemy)
    {
        if (pathingNodes != null)
        {
            List<GameObject> list = (bool)AIData[global::AIData.isHuman] == true ? Lycan.ActiveLycans : Human.ActiveHumans;
            
            float dist;
            float shortestDist = float.MaxValue;
            int ownNode = 0;
            // Finds the pathing node nearest the AI, comparing squared distances.
            for (int i = 0; i < pathingNodes.Length; i++)
            {
                dist = (pathingNodes[i].transform.position - AIPosition).sqrMagnitude;
                if (dist < shortestDist)
                {
                    shortestDist = dist;
                    ownNode = i;
                }

            }

            shortestDist = float.MaxValue;
            int enemyNode = 0;
            for (int i = 0; i < pathingNodes.Length; i++)
            {
                dist = (pathingNodes[i].transform.position - nearByEnemy).sqrMagnitude;
                // Skips the AI's own node, so with at least two nodes the direction below runs
                // between two different nodes.
                if (dist < shortestDist && i != ownNode)
                {
                    shortestDist = dist;
                    enemyNode = i;
                }

            }
            Vector3 dir = pathingNodes[enemyNode].transform.position - pathingNodes[ownNode].transform.position;
            RaycastHit hit;
            // Only colliders on layer 13 stop the ray. The first one hit along the
            // own-node-to-enemy-node direction becomes the new destination; with no hit the
            // destination stays as it was.
            int layermask = 1 << 13; //walldetect
            if (Physics.Raycast(AIPosition, dir, out hit, Mathf.Infinity, layermask))
            {
                agent.SetDestination(hit.point);
            }

        }
    }
    protected void panic(Vector3 PlayerPos, Vector3 EnemyPos)
    {
        // Reloads the nodes by tag on every call, replacing the array that initialize read from
        // AIData.
        pathingNodes = GameObject.FindGameObjectsWithTag("PathingNodes");
        // A stored panicNode blocks a new pick until it is cleared, which Run does once the node
        // is reached.
        if (pathingNodes != null && AIData[global::AIData.panicNode] == null)
        {
            //I want positions to panic towards


            //if the close range nodes don't work then try the mid range ones
            //if the mid range ones doesn't work try the longer ones
            if(lastNode == null)
            {
                // Sets lastNode to the first node, so on the first panic that node is skipped in
                // the angle bands.
                lastNode = pathingNodes[0];
            }
            Vector3 dir = (PlayerPos - EnemyPos).normalized;
            List<GameObject> CloseRange = new List<GameObject>();
            List<GameObject> MidRange = new List<GameObject>();
            List<GameObject> FarRange = new List<GameObject>();
            for (int i = 0; i < pathingNodes.Length; i++)
            {
                // Sorts nodes into bands by the angle between the flee direction (enemy to AI) and
                // the way to the node: up to 30° is close, up to 45° is mid and up to 80° is far;
                // wider angles are ignored. For an enemy at the origin and the AI at (10,0,0), a
                // node at (20,0,5) is about 26.6° off (close), and a node at (20,0,10) is exactly
                // 45° (mid).
                if(Vector3.Angle(dir, pathingNodes[i].transform.position-PlayerPos) <= 30.0f)
                {
                    CloseRange.Add(pathingNodes[i]);
                    continue;
                }
                else if (Vector3.Angle(dir, pathingNodes[i].transform.position - PlayerPos) <= 45.0f)
                {
                    MidRange.Add(pathingNodes[i]);
                    continue;
                }
                 if (Vector3.Angle(dir, pathingNodes[i].transform.position - PlayerPos) <= 80.0f)
                {
                    FarRange.Add(pathingNodes[i]);
                }
            }

            GameObject closestNode = null;
            // float.MaxValue means no node has been chosen yet. Each wider band is searched only
            // while this is still set, so the nearest node in the narrowest non-empty band wins.
            float dist = float.MaxValue;
            if (CloseRange.Count > 0)
            {
                float dist2;
                for (int i = 0; i < CloseRange.Count; i++)
                {
                    dist2 = (CloseRange[i].transform.position - PlayerPos).sqrMagnitude;
                    // Skips any node at the same position as the last panic target, so two panics
                    // in a row don't pick the same node.
                    if (dist2 < dist && CloseRange[i].transform.position != lastNode.transform.position)
                    {
                        dist = dist2;
                        closestNode = CloseRange[i];
                    }
                }

            }
            if(MidRange.Count >0 && dist == float.MaxValue)
            {
                float dist2;
                for (int i = 0; i < MidRange.Count; i++)
                {
                    dist2 = (MidRange[i].transform.position - PlayerPos).sqrMagnitude;
                    if (dist2 < dist && MidRange[i].transform.position != lastNode.transform.position)
                    {
                        dist = dist2;
                        closestNode = MidRange[i];
                    }
                }
            }
            if (FarRange.Count >0 && dist == float.MaxValue)
            {
                float dist2;
                for (int i = 0; i < FarRange.Count; i++)
                {
                    dist2 = (FarRange[i].transform.position - PlayerPos).sqrMagnitude;
                    if (dist2 < dist && FarRange[i].transform.position != lastNode.transform.position)
                    {
                        dist = dist2;
                        closestNode = FarRange[i];
                    }
                }
            }

            if(dist == float.MaxValue)
            {
                // If no band gives a usable node, a node is picked at random from all of them, and
                // this pick may be lastNode.
                int rand = UnityEngine.Random.Range(0, int.MaxValue);
                int rand2 = rand % pathingNodes.Length;
                closestNode = pathingNodes[rand2];
            }

            if (closestNode != null)
            {
                pathTarget = closestNode;
                agent.SetDestination(pathTarget.transform.position);
                AIData[global::AIData.panicNode] = closestNode;
                lastNode = closestNode;
                FilterLog.Log("AIPath", "Going to panic point: " + closestNode.transform.position.ToString());
            }


        }
        

    }

    protected void addHumanAvoidance()
    {

    }

    protected void addLycanAvoidance()
    {
     
    }

    /// <summary>
    /// Resets the keys that Run sets on entry, marking the AI as no longer fleeing.
    /// </summary>
    protected void onPathComplete()
    {
        AIData[global::AIData.hidingPlace] = null;
        AIData[global::AIData.isRunning] = false;
    }
}
