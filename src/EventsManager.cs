using System;
using UnityEngine;

/// <summary>
/// The game's static events; each Set… method raises its event for whoever listens.
/// </summary>
public class EventsManager
{
    public enum AddPointType { MissileCollision }

    public static bool feverEnabled = false;

    public static event Action OnShowMainMenu;
    public static event Action OnStartGame;
    public static event Action OnRetryGame;
    public static event Action OnGameOver;
    public static event Action<int, Vector3, GameObject, GameObject> OnMissileCollision;
    public static event Action<GameObject> OnDestroyMissile;
    public static event Action OnEndFeverMod;
    public static event Action<float> OnSetFov;

    public static void SetShowMainMenu()
    {
        OnShowMainMenu?.Invoke();
    }

    public static void SetStartGame()
    {
        OnStartGame?.Invoke();
    }

    public static void SetRetryGame()
    {
        OnRetryGame?.Invoke();
    }

    public static void SetGameOver()
    {
        OnGameOver?.Invoke();
    }

    /// <summary>
    /// Raises OnMissileCollision with the points of the pair; the point type names where they came from.
    /// </summary>
    public static void SetMissileCollision(AddPointType type, int points, Vector3 position, GameObject missile1, GameObject missile2)
    {
        OnMissileCollision?.Invoke(points, position, missile1, missile2);
    }

    public static void SetDestroyMissile(GameObject missile)
    {
        OnDestroyMissile?.Invoke(missile);
    }

    public static void SetEndFeverMod()
    {
        OnEndFeverMod?.Invoke();
    }

    public static void SetFov(float scale)
    {
        OnSetFov?.Invoke(scale);
    }
}
