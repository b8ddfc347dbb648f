using UnityEngine;

/// <summary>
/// Keeps the camera's field of view and tells the game how far it is from the starting one.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance = null;
    private const float startFOV = 60;
    public float baseFOV = startFOV;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Raises OnSetFov with the ratio to the starting field of view, e.g. 80 gives 80/60.
    /// </summary>
    public void ChangeBaseFOV(float fov)
    {
        baseFOV = fov;
        EventsManager.SetFov(fov / startFOV);
    }
}
