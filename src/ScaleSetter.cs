/*
 * Sets the CanvasScaler to weigh width and height equally on screens with an aspect of 0.75 or
 * wider. Narrower screens keep the inspector value.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class ScaleSetter : MonoBehaviour
{
    CanvasScaler scaler;

    void Start()
    {
        scaler = GetComponent<CanvasScaler>();
        // For example, 1536×2048 gives 0.75 and switches, while 1080×1920 gives 0.5625 and does
        // not.
        float aspect = ((float)(Screen.width) / Screen.height);
        Print.Log("Aspect is: " + aspect);
        if (aspect >= 0.75f)
        {
            scaler.matchWidthOrHeight =  0.5f;
        }
    }
}
