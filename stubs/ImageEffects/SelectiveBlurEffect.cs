// Stand-in for the selective blur image effect on the story's camera: nothing is rendered headless, it holds its power.
using UnityEngine;

public class SelectiveBlurEffect : MonoBehaviour
{
    public float blurPower;
}
