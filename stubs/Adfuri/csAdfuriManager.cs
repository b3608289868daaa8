// Stand-in for the movie-ad service (Adfurikun): no ad is loaded or shown, so no movie is ready or watched.
using System;
using UnityEngine;

public class csAdfuriManager : MonoBehaviour
{
    public bool IsReadyMovie { get { return false; } }

    /// <summary>Plays the movie: none is shown, and the answer, not watched, comes on the next frame.</summary>
    public void playMovie(Action<bool> onFinished)
    {
        Debug.Log("Movie ad not watched");
        Host.Post(() => onFinished(false));
    }
}
