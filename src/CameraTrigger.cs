/*
 * Sets the camera's base FOV to 80 whenever an object tagged Ennemy enters this 2D trigger, tracks
 * those objects in ennemyList, and sets it back to 60 once the last one leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public List<GameObject> ennemyList = new List<GameObject>();
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ennemy")
        {
            ennemyList.Add(other.gameObject);
            CameraManager.Instance.ChangeBaseFOV(80);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Ennemy")
        {
            ennemyList.Remove(other.gameObject);
            if (ennemyList.Count == 0)
            {
                CameraManager.Instance.ChangeBaseFOV(60);
            }
        }
    }
}
