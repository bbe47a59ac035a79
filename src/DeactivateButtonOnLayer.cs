using UnityEngine;

/// <summary>
/// The layer a menu button belongs to.
/// </summary>
public class DeactivateButtonOnLayer : MonoBehaviour
{
    public Layer DeactivateOnLayer;
}
