// Stand-in for NGUI's UIPanel and UIDrawCall.Clipping: a clip region (centre and size) shifted by clipOffset.
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    public delegate void OnClippingMoved(UIPanel panel);

    public float alpha = 1f;
    /// <summary>Panels draw in depth order, the highest on top.</summary>
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion;

    /// <summary>The clip area's width.</summary>
    public float width { get { return baseClipRegion.z; } }
    public OnClippingMoved onClipMove;

    private Vector2 _clipOffset = Vector2.zero;

    /// <summary>Where a dragged scroll view has moved the clip; moving it tells onClipMove.</summary>
    public Vector2 clipOffset
    {
        get { return _clipOffset; }
        set
        {
            if (_clipOffset == value)
                return;
            _clipOffset = value;
            if (onClipMove != null)
                onClipMove(this);
        }
    }

    /// <summary>The clip area's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = baseClipRegion.x + _clipOffset.x - baseClipRegion.z * 0.5f;
            float y0 = baseClipRegion.y + _clipOffset.y - baseClipRegion.w * 0.5f;
            float x1 = x0 + baseClipRegion.z;
            float y1 = y0 + baseClipRegion.w;
            return new[]
            {
                transform.TransformPoint(new Vector3(x0, y0)),
                transform.TransformPoint(new Vector3(x0, y1)),
                transform.TransformPoint(new Vector3(x1, y1)),
                transform.TransformPoint(new Vector3(x1, y0)),
            };
        }
    }

    /// <summary>The shift that brings content spanning min..max back inside the clip area (panel space).</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 center = new Vector2(baseClipRegion.x, baseClipRegion.y) + _clipOffset;
        Vector2 half = new Vector2(baseClipRegion.z, baseClipRegion.w) * 0.5f;
        return new Vector3(Constrain(min.x, max.x, center.x - half.x, center.x + half.x),
            Constrain(min.y, max.y, center.y - half.y, center.y + half.y), 0f);
    }

    private static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (min > areaMin)
            return areaMin - min;
        if (max < areaMax)
            return areaMax - max;
        return 0f;
    }
}
