using UnityEngine;

public class Listen : MonoBehaviour
{
    // The index into CameraMain's Lights that a tap on this button lights.
    public int ButtonLightId;
}
