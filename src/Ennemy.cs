using UnityEngine;

/// <summary>
/// An enemy that flies along its up; the longer the game has run, the faster it goes.
/// </summary>
public class Ennemy : MonoBehaviour
{
    public float speed = 3;

    /// <summary>
    /// Adds a tenth of the seconds played to the speed, e.g. 3 at the start and 6 after 30 s.
    /// </summary>
    public void Init(float timePlayed)
    {
        speed += timePlayed / 10;
    }

    private void Update()
    {
        transform.position += transform.up * speed * Time.deltaTime;
    }
}
