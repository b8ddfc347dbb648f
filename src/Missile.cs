using UnityEngine;

/// <summary>
/// A live missile; its type's index feeds the collision score.
/// </summary>
public class Missile : MonoBehaviour
{
    public enum MissileType { Plain, Fast1, Fast2 }

    public MissileType missileType;

    /// <summary>
    /// Leaves MissileManager's tracking and live count now, and the scene after delay seconds.
    /// byEvent is set when OnDestroyMissile asks for it; nothing here differs for it.
    /// </summary>
    public void Destroy(float delay, bool byEvent = false)
    {
        MissileManager.Instance.RemoveMissile(gameObject);
        MissileManager.missileTotal--;
        Destroy(gameObject, delay);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Both missiles of a pair report it; MissileCollision scores it once.
        if (other.GetComponent<Missile>() != null)
        {
            MissileManager.Instance.MissileCollision(transform.position, gameObject, other.gameObject);
        }
    }
}
