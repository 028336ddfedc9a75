using System.Collections.Generic;
using UnityEngine;

//This holds all the data needed to transition states
public class StateInfo {
    //This is the order a Searching NPC checks for new hiding places after it has find a new hiding spot
    List<Vector3> searchPath;
    //This is the order a hiding NPC checks for new hiding places after it has hidden in this spot
    List<Vector3> hidePath;
    //This is the current hiding path for both search and hide states
    int currentIndex;

    /// <summary>
    /// Both orders are shuffled once per StateInfo, so each NPC gets its own sequence.
    /// </summary>
    public StateInfo()
    {
        searchPath = new List<Vector3>();
        hidePath = new List<Vector3>();

        randomSortHidingPlaces(ref searchPath);
        randomSortHidingPlaces(ref hidePath);
    }

    /// <summary>
    /// Rejection shuffle: draws random slots until every hiding place is used exactly once; a
    /// duplicate draw is retried.
    /// </summary>
    void randomSortHidingPlaces(ref List<Vector3> list)
    {
        List<bool> boolList = new List<bool>();
        for (int i = 0; i < HidingPlaces.hidingPlaces.Length; i ++)
        {
            boolList.Add(false);
        }

        //While its not done
        while (list.Count < HidingPlaces.hidingPlaces.Length)
        {
            //Pick Random Slot
            int index = Random.Range(0, HidingPlaces.hidingPlaces.Length);

            //If it is still free grab the spot and fill it
            if (boolList[index] == false)
            {
                boolList[index] = true;
                list.Add(HidingPlaces.hidingPlaces[index]);
            }
            else continue;
        }
    }

    /// <summary>
    /// Modulo wraps the shared index, so with 9 places index 11 reads entry 2.
    /// </summary>
    public Vector3 getCurrentHidePath()
    {
        return hidePath[currentIndex % hidePath.Count];
    }

    public Vector3 getCurrentSearchPath()
    {
        return searchPath[currentIndex % searchPath.Count];
    }

    public Vector3 getnextHidePath()
    {
        // Post-increment returns the current entry, then advances; both paths share one index, so
        // calling one also moves the other.
        return hidePath[(currentIndex++) % hidePath.Count];
    }

    public Vector3 getnextSearchPath()
    {
        return searchPath[(currentIndex++) % searchPath.Count];
    }
}
