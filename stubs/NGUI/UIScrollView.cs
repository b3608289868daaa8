// Stand-in for NGUI's scrolling lists (UIScrollView, UIGrid, UICenterOnChild, UIWidgetContainer, BetterList): plain components holding their values.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    /// <summary>The bounds of the content, in the panel's space.</summary>
    public Bounds bounds;

    /// <summary>The panel that clips the scroll view, on the same object.</summary>
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }

    public bool canMoveVertically { get { return movement == Movement.Vertical; } }

    /// <summary>Back to the start of the content; nothing is dragged headless, so it is there already.</summary>
    public void ResetPosition() { }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void AddChild(Transform child)
    {
        child.parent = transform;
        Reposition();
    }

    /// <summary>The same; the grid keeps the children in the order they come.</summary>
    public void AddChild(Transform child, bool sort) { AddChild(child); }

    /// <summary>Lays the active children out in a row, one cell apart.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }

    public BetterList<Transform> GetChildList()
    {
        var list = new BetterList<Transform>();
        foreach (Transform child in transform)
            list.Add(child);
        return list;
    }
}

/// <summary>Centres the scroll on one of its children; nothing scrolls headless, so the first stays centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get { return transform.childCount > 0 ? transform.GetChild(0).gameObject : null; } }
}

public class BetterList<T>
{
    private readonly List<T> _items = new List<T>();

    public int size { get { return _items.Count; } }

    public T this[int i] { get { return _items[i]; } }

    public void Add(T item) { _items.Add(item); }
}
