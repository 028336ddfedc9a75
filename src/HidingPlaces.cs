/*
 * Fixed table of nine world positions used as hiding spots. Run picks from it, and StateInfo
 * shuffles it into a search order and a hide order.
 */
using UnityEngine;

public class HidingPlaces
{
    public static Vector3[] hidingPlaces =
    {
        new Vector3(85f, 0f, 85f),
        new Vector3(97f, 0f, 50f),
        new Vector3(76f, 0f, 2.5f),
        new Vector3(50f, 0f, 3f),
        new Vector3(8.5f, 0f, 12f),
        new Vector3(8.5f, 0f, 50f),
        new Vector3(24f, 2f, 92f),
        new Vector3(50f, 0f, 96f),
        new Vector3(77f, 6f, 56f)
    };
}
