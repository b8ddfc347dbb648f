using UnityEngine;

/// <summary>
/// The player's ship; the last one to wake becomes Instance.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance = null;

    private void Awake()
    {
        Instance = this;
    }
}
