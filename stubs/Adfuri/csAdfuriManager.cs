// Stand-in for the movie-ad service (Adfurikun): no ad is loaded or shown; a movie counts as watched only when a test's own call says so.
using System;
using UnityEngine;

public class csAdfuriManager : MonoBehaviour
{
    private static bool _ready;
    private static bool _watched;

    /// <summary>For a test only: a movie is ready, and whether the next one is watched to its end.</summary>
    public static void AnswerNextMovie(bool watched)
    {
        _ready = true;
        _watched = watched;
    }

    public bool IsReadyMovie { get { return _ready; } }

    /// <summary>Plays the movie; the answer comes on the next frame, and the next movie is not ready again.</summary>
    public void playMovie(Action<bool> onFinished)
    {
        bool watched = _watched;
        _ready = _watched = false;
        Debug.Log("Movie ad " + (watched ? "watched" : "not watched"));
        Host.Post(() => onFinished(watched));
    }
}
