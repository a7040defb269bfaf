using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Utils
{
    public static int ConvertStringToInt(string value)
    {
        int result;
        int.TryParse(value.Trim(), out result);
        return result;
    }

    public static int CurrentUnixTimestamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Replaces only the first occurrence of search.
    /// </summary>
    public static string ReplaceFirst(string text, string search, string replace)
    {
        int index = text.IndexOf(search, StringComparison.Ordinal);
        if (index < 0)
            return text;
        return text.Substring(0, index) + replace + text.Substring(index + search.Length);
    }

    /// <summary>
    /// "#RRGGBBAA", alpha last; "#RRGGBB" is opaque.
    /// </summary>
    public static Color ConvertStringToColor(string hex)
    {
        hex = hex.TrimStart('#');
        if (hex.Length == 6)
            hex += "FF";
        uint value = Convert.ToUInt32(hex, 16);
        return new Color((value >> 24 & 0xFF) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
    }

    /// <summary>
    /// Puts a space between a lower-case letter and the capital after it, e.g. "SmokeBomb" gives "Smoke Bomb"
    /// and "SMG" stays "SMG".
    /// </summary>
    public static string SplitCamelCase(string text)
    {
        return Regex.Replace(text, "([a-z])([A-Z])", "$1 $2");
    }

    /// <summary>
    /// A random int from min up to, not including, max.
    /// </summary>
    public static int RandomValue(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static int RandomSign()
    {
        return UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
    }

    /// <summary>
    /// Depth-first search of the hierarchy below root by exact name; null when none matches.
    /// </summary>
    public static Transform SearchHierarchyByName(this Transform root, string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child.name == name)
                return child;
            Transform found = SearchHierarchyByName(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The candidate nearest to from; null for an empty list.
    /// </summary>
    public static Transform GetClosestTransform(this Transform from, ArrayList candidates)
    {
        Transform closest = null;
        float closestDistance = float.MaxValue;
        foreach (Transform candidate in candidates)
        {
            float distance = Vector3.Distance(from.position, candidate.position);
            if (distance < closestDistance)
            {
                closest = candidate;
                closestDistance = distance;
            }
        }
        return closest;
    }

    /// <summary>
    /// The sign (1 or -1) of the turn from one vector to the other about the axis.
    /// </summary>
    public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
    {
        return Vector3.Dot(axis, Vector3.Cross(from, to)) < 0f ? -1f : 1f;
    }

    public static bool IsDestroyed(Transform target)
    {
        return target == null;
    }

    public static void EnableAllAnimators(Transform root, bool enable)
    {
        foreach (Animator animator in root.GetComponentsInChildren<Animator>(true))
            animator.enabled = enable;
    }

    /// <summary>
    /// Tags every renderer object below root, so that the exploder breaks them up.
    /// </summary>
    public static void AddTagToRendererTransform(Transform root, string tag)
    {
        foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
            renderer.gameObject.tag = tag;
    }

    /// <summary>
    /// Hands the object to the scene's exploder.
    /// </summary>
    public static void ExplodeObject(GameObject target)
    {
        GameObject exploder = GameObject.Find(Constants.ObjectNames.FX_Exploder.ToString());
        if (exploder != null)
            exploder.GetComponent<ExploderObject>().ExplodeObject(target);
    }

    public static void DisableHierarchyColliders(Transform root)
    {
        foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
            collider.enabled = false;
    }
}
