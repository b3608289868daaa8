// Stand-in for NGUI's scrolling lists (UIScrollView, UIGrid, UIWidgetContainer, BetterList): plain components holding their values.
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

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }

    public bool canMoveVertically { get { return movement == Movement.Vertical; } }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public BetterList<Transform> GetChildList()
    {
        var list = new BetterList<Transform>();
        foreach (Transform child in transform)
            list.Add(child);
        return list;
    }
}

public class BetterList<T>
{
    private readonly List<T> _items = new List<T>();

    public int size { get { return _items.Count; } }

    public T this[int i] { get { return _items[i]; } }

    public void Add(T item) { _items.Add(item); }
}
