/*
 * Keeps the score of the current game by listening to EventsManager. A start or retry resets the
 * score and reports a start, each missile collision adds its points, and game over reports the
 * total. Handlers are added in Awake and removed in OnDestroy, so a destroyed manager stops
 * counting.
 */
using UnityEngine;

/// <summary>
/// Holds the active A/B variant and the score, and reports each game to analytics.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum ABTestType { MissileNoVariation, MissileAndEnnemy }

    public static ABTestType ABTEST = ABTestType.MissileNoVariation;

    public int score = 0;

    private void Awake()
    {
        EventsManager.OnStartGame += OnStartGame;
        // A retry reuses the start handler, so it also zeroes the score and is reported as a new
        // game start.
        EventsManager.OnRetryGame += OnStartGame;
        EventsManager.OnGameOver += OnGameOver;
        EventsManager.OnMissileCollision += OnMissileCollision;
    }

    private void OnDestroy()
    {
        EventsManager.OnStartGame -= OnStartGame;
        EventsManager.OnRetryGame -= OnStartGame;
        EventsManager.OnGameOver -= OnGameOver;
        EventsManager.OnMissileCollision -= OnMissileCollision;
    }

    private void OnStartGame()
    {
        score = 0;
        App.AnalyticsManager.TrackGameStarted();
    }

    private void OnGameOver()
    {
        App.AnalyticsManager.TrackGameCompleted(score);
    }

    private void OnMissileCollision(int points, Vector3 position, GameObject missile1, GameObject missile2)
    {
        score += points;
    }
}
