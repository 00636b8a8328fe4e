using System.Collections.Generic;
using UnityEngine;

public static class GameTools
{
    // Depth-first search of all children (not the root itself) for the first one with that name.
    public static Transform Find(Transform root, string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == name) return child;
            child = Find(child, name);
            if (child != null) return child;
        }
        return null;
    }

    // Each index repeated by its weight, so a uniform pick from the pool follows the weights.
    public static List<int> GetSamplePoolByWeights(List<int> weights)
    {
        List<int> pool = new List<int>();
        for (int i = 0; i < weights.Count; i++)
        {
            for (int k = 0; k < weights[i]; k++) pool.Add(i);
        }
        return pool;
    }
}
