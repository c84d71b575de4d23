/*
 * Depth-first search of p and its descendants for a transform with the given name, returning the
 * first match in child order; with no match, p itself is returned.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform FindChildByName(this Transform p, string name)
    {
        if (p.name.Equals(name))
        {
            return p;
        }
        for (int i = 0; i < p.childCount; i++)
        {
            Transform trans = FindChildByName(p.GetChild(i), name);
            if (trans.name.Equals(name))
            {
                p = trans;
                break;
            }
        }
        return p;
    }
}
