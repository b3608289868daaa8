// Stand-in for NGUI's UICamera (touches and the fall-through receiver) and NGUITools helpers.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class Touch
    {
        public Vector2 pos;
        public GameObject current;
        public GameObject pressed;
    }

    /// <summary>The object that gets the input no widget caught.</summary>
    public static GameObject fallThrough;

    public static Touch currentTouch = new Touch();

    /// <summary>The live NGUI cameras, each taking the input it is allowed.</summary>
    public static readonly List<UICamera> list = new List<UICamera>();

    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;

    void Awake() { list.Add(this); }

    void OnDestroy() { list.Remove(this); }

    public static bool IsPressed(GameObject go) { return go != null && currentTouch.pressed == go; }
}

public static class NGUITools
{
    /// <summary>The volume of NGUI's interface sounds.</summary>
    public static float soundVolume = 1f;

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }

    /// <summary>Instantiates the prefab under the parent with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
