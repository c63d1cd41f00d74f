using System.Globalization;
using UnityEngine;

/// <summary>
/// Extensions that the scripts share: level strings to numbers, and children by index or name.
/// </summary>
public static class EX
{
    public static int ToInt(this string s)
    {
        return int.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "x,y", with or without brackets.
    /// </summary>
    public static Vector2 ToVec2(this string s)
    {
        string[] xy = s.Trim('(', ')').Split(',');
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    public static GameObject GetChild(this GameObject go, int index)
    {
        return go.transform.GetChild(index).gameObject;
    }

    /// <summary>
    /// The first descendant with that name, active or not, searched depth first; null if none.
    /// </summary>
    public static GameObject FindChild(this GameObject go, string name)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.GetChild(i);
            GameObject found = child.name == name ? child : child.FindChild(name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static T FindChild<T>(this GameObject go, string name)
    {
        return go.FindChild(name).GetComponent<T>();
    }

    public static void AttachTo(this Transform child, Transform parent)
    {
        child.SetParent(parent);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
    }
}
