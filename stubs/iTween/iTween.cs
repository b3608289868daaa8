// Stand-in for the iTween library: a component on the tweened object that sends onupdate and oncomplete (or moves it).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Stepped by its Update, it sends onupdate with a value from "from" to "to" over "time" (or moves the
/// transform) and oncomplete at the end.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeInExpo }

    public enum LoopType { none, pingPong }

    private string _name;
    private float _from;
    private float _to;
    private bool _move;
    private Vector3 _fromPosition;
    private Vector3 _toPosition;
    private float _time;
    private float _delay;
    private EaseType _ease;
    private LoopType _loop;
    private string _onUpdate;
    private GameObject _onUpdateTarget;
    private string _onComplete;
    private GameObject _onCompleteTarget;
    private float _elapsed;
    private bool _paused;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        tween._from = Convert.ToSingle(args["from"]);
        tween._to = Convert.ToSingle(args["to"]);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        tween._move = true;
        tween._fromPosition = target.transform.position;
        // Only a Vector3 "position" is read here. iTween also accepts a Transform or separate x, y
        // and z values, which this cast does not handle.
        tween._toPosition = (Vector3)args["position"];
    }

    /// <summary>Ends every tween on the object; none of them sends anything more.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.End();
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            if (tween._name == name)
                tween.End();
    }

    public static void Pause() { SetPaused(true); }

    public static void Resume() { SetPaused(false); }

    private static void SetPaused(bool paused)
    {
        foreach (iTween tween in FindObjectsOfType(typeof(iTween)))
            tween._paused = paused;
    }

    private static iTween Launch(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._name = args["name"] as string;
        tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        object ease = args["easetype"];
        // A missing easetype gives linear here, whereas iTween defaults to easeOutExpo. A looptype
        // given as a string is not parsed and gives none.
        tween._ease = ease is string s ? (EaseType)Enum.Parse(typeof(EaseType), s) : ease is EaseType e ? e : EaseType.linear;
        tween._loop = args["looptype"] is LoopType l ? l : LoopType.none;
        tween._onUpdate = args["onupdate"] as string;
        tween._onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween._onComplete = args["oncomplete"] as string;
        tween._onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        return tween;
    }

    private void End()
    {
        enabled = false;
        Destroy(this);
    }

    private void Update()
    {
        if (_paused)
            return;
        _elapsed += Time.deltaTime;
        if (_elapsed < _delay)
            return;
        float cycles = _time <= 0f ? 1f : (_elapsed - _delay) / _time;
        bool done = _loop == LoopType.none && cycles >= 1f - 1e-4f;
        float t = done ? 1f : _loop == LoopType.pingPong ? 1f - Math.Abs(cycles % 2f - 1f) : cycles;
        float eased = Ease(t);
        if (_move)
            transform.position = _fromPosition + (_toPosition - _fromPosition) * eased;
        else if (_onUpdate != null && _onUpdateTarget != null)
            _onUpdateTarget.SendMessage(_onUpdate, _from + (_to - _from) * eased, SendMessageOptions.DontRequireReceiver);
        if (!done || !enabled)
            return;
        End();
        if (_onComplete != null && _onCompleteTarget != null)
            _onCompleteTarget.SendMessage(_onComplete, SendMessageOptions.DontRequireReceiver);
    }

    private float Ease(float t)
    {
        switch (_ease)
        {
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            default:
                return t;
        }
    }
}
