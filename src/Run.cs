/*
 * Flee state for AI. On entry it clears old targets and heads for a random hiding place. Each
 * Update clears a target once it is reached, then checks enemies from the other side. An enemy
 * within panic range triggers panic toward a pathing node; an enemy in the wider band sends the AI
 * to a place chosen by findSafePlace. The AIData keys hidingPlace and panicNode act as locks, so
 * no new target is chosen while one is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Run : PathingState
{
    /// <summary>
    /// All three limits are compared with squared distances: 500 is about 22.4 units, 100 is 10
    /// units and 10 is about 3.2 units.
    /// </summary>
    const float enemyCloseDistance = 500.0f;
    const float panicDistance = 100.0f;
    const float arrived = 10.0f;

    public Run(GameObject gameObject, StateInfo stateInfo) : base(gameObject, stateInfo)
    {
        
    }

    public override void initialize()
    {
        AIData[global::AIData.hidingPlace] = null;
        AIData[global::AIData.isRunning] = true;
        AIData[global::AIData.panicNode] = null;
        AIData[global::AIData.target] = null;
        int rand = UnityEngine.Random.Range(0, int.MaxValue);
        // With int bounds, Random.Range excludes the upper bound, and the modulo maps the result
        // onto the nine hiding places.
        int rand2 = rand % HidingPlaces.hidingPlaces.Length;
        agent.SetDestination(HidingPlaces.hidingPlaces[rand2]);

        AIData[global::AIData.hidingPlace] = HidingPlaces.hidingPlaces[rand2] as object;
    }
    public override void Update()
    {
        //Check if i am close to my target
        if (AIData[global::AIData.hidingPlace] != null)
        {
            float distToTarget = ((Vector3)AIData[global::AIData.hidingPlace] - gameObject.transform.position).sqrMagnitude;
            // Clearing the place on arrival lets findSafePlace choose a new one on a later frame.
            if (((Vector3)AIData[global::AIData.hidingPlace] - gameObject.transform.position).sqrMagnitude < arrived)
            {
                AIData[global::AIData.hidingPlace] = null;
            }
        }

        if (AIData[global::AIData.panicNode] != null)
        {
            float distance = (((GameObject)AIData[global::AIData.panicNode]).transform.position - gameObject.transform.position).sqrMagnitude;
            // Clearing the panic node on arrival lets panic pick a new node if an enemy is still
            // close.
            if ((((GameObject)AIData[global::AIData.panicNode]).transform.position - gameObject.transform.position).sqrMagnitude < arrived)
            {
                FilterLog.Log("AI", "Reached panic point");
                AIData[global::AIData.panicNode] = null;
            }
        }
        //Have we been spotted by an enemy?
        List<GameObject> enemies;
        // The isHuman flag decides the side: humans flee lycans, and lycans flee humans.
        if ((bool)AIData[global::AIData.isHuman] == true)
        {
            enemies = Lycan.ActiveLycans;
        }
        else
        {
            enemies = Human.ActiveHumans;
        }

        for (int i = 0; i < enemies.Count; i++)
        {
            float distance = (enemies[i].transform.position - gameObject.transform.position).sqrMagnitude;
                
            // Only the first enemy within 10 units triggers a panic, and only when no panic node
            // is active. The hiding place is dropped first so the panic target takes over.
            if (distance <= panicDistance && AIData[global::AIData.panicNode] == null)
            {
                FilterLog.Log("AI", "Panicing");
                AIData[global::AIData.hidingPlace] = null;
                panic(gameObject.transform.position, enemies[i].transform.position);
                // A human that isn't turning, and whose ability in slot 1 is ready, presses the
                // utility ability while panicking; otherwise that input is released.
                if ((bool)AIData[global::AIData.isHuman] == true  && 
                    !character.Inputs.IsTurning &&
                    character.abilities[1].CheckCondition())
                {
                    character.Inputs.UtilityAbility = true;
                }
                else
                {
                    character.Inputs.UtilityAbility = false;
                }

                break;
            }

        }
        for (int i = 0; i < enemies.Count; i++)
        {
            float distance = (enemies[i].transform.position - gameObject.transform.position).sqrMagnitude;
            // If an enemy is between 10 and about 22.4 units away and neither a hiding place nor a
            // panic node is set, the AI runs to a safe place. Closer enemies are handled by the
            // panic loop above.
            if (distance <= enemyCloseDistance && distance > panicDistance && AIData[global::AIData.hidingPlace] == null && AIData[global::AIData.panicNode] == null)
            {
                FilterLog.Log("AI", "Running");
                agent.SetDestination(findSafePlace());
                break;
            }
        }
    }

    void getRunAwayPath()
    {

    }

    /// <summary>
    /// Prefers the nearest hiding place within 15 degrees of facing, then within 30, then within
    /// 45; with none in any band it picks one at random. The pick is stored either way.
    /// </summary>
    Vector3 findSafePlace()
    {
        // A stored hiding place is reused, so repeated calls keep the same destination until it is
        // cleared.
        if (AIData[global::AIData.hidingPlace] == null)
        {
            Vector3 forwardDir = gameObject.transform.forward;
            List<Vector3> First25 = new List<Vector3>();
            List<Vector3> Second25 = new List<Vector3>();
            List<Vector3> Third25 = new List<Vector3>();
            for(int i = 0; i < HidingPlaces.hidingPlaces.Length; i ++)
            {
                // Measures the angle from the facing direction to the way to each place, and the
                // else-if chain keeps the bands from overlapping. Facing +z from (50,0,50), the
                // place (50,0,96) is at 0° (first band) and (85,0,85) is at 45° (third band).
                float angle = Vector3.Angle(forwardDir, HidingPlaces.hidingPlaces[i] - gameObject.transform.position);
                if(angle <= 15.0f)
                {
                    First25.Add(HidingPlaces.hidingPlaces[i]);
                }
                else if (angle <= 30.0f)
                {
                    Second25.Add(HidingPlaces.hidingPlaces[i]);
                }
                else if (angle <= 45.0f)
                {
                    Third25.Add(HidingPlaces.hidingPlaces[i]);
                }
            }
            Vector3 bestPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            // While shortestDist is still float.MaxValue, no band has produced a candidate, and
            // only then are the wider bands below searched.
            float shortestDist = float.MaxValue;
            
            if(First25.Count > 0)
            {
                float dist;
                for (int i = 0; i < First25.Count; i++)
                {
                    dist = (First25[i] - gameObject.transform.position).sqrMagnitude;
                    if (dist < shortestDist)
                    {
                        shortestDist = dist;
                        bestPoint = First25[i];
                    }
                }
            }


            if (Second25.Count > 0 && shortestDist == float.MaxValue)
            {
                float dist;
                for (int i = 0; i < Second25.Count; i++)
                {
                    dist = (Second25[i] - gameObject.transform.position).sqrMagnitude;
                    if (dist < shortestDist)
                    {
                        shortestDist = dist;
                        bestPoint = Second25[i];
                    }
                }
            }

            if (Third25.Count > 0 && shortestDist == float.MaxValue)
            {
                float dist;
                for (int i = 0; i < Third25.Count; i++)
                {
                    dist = (Third25[i] - gameObject.transform.position).sqrMagnitude;
                    if (dist < shortestDist)
                    {
                        shortestDist = dist;
                        bestPoint = Third25[i];
                    }
                }
            }

            if (shortestDist == float.MaxValue)
            {
                int rand = UnityEngine.Random.Range(0, int.MaxValue);
                int rand2 = rand % HidingPlaces.hidingPlaces.Length;
                AIData[global::AIData.hidingPlace] = HidingPlaces.hidingPlaces[rand2];
                return HidingPlaces.hidingPlaces[rand2];
            }

            // When a band produced a point, it is set as the destination here and stored; the
            // caller then sets the same destination again.
            if (bestPoint != new Vector3(float.MaxValue, float.MaxValue, float.MaxValue))
            {
                agent.SetDestination(bestPoint);
                AIData[global::AIData.hidingPlace] = bestPoint;
            }
            return bestPoint;
        }
        else
        {
            return (Vector3)AIData[global::AIData.hidingPlace];
        }

    }
}
