using UnityEngine;

/// <summary>
/// The crosshair. It opens wider while the player moves or fires.
/// </summary>
public class FrontSight : MonoBehaviour
{
    [HideInInspector]
    public bool FrontSightState;
    public float WideScale = 1.5f;

    private void Update()
    {
        transform.localScale = FrontSightState ? Vector3.one * WideScale : Vector3.one;
    }
}
