/*
 * Small helpers shared by the scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameUtils
{
    /// <summary>
    /// Puts the list in a random order in place.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    /// <summary>
    /// The position moved by the given amounts.
    /// </summary>
    public static Vector3 Translate(this Vector3 position, float x, float y, float z)
    {
        return new Vector3(position.x + x, position.y + y, position.z + z);
    }
}
