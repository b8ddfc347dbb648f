/*
 * Spawns and tracks missiles, or enemies in one A/B-test branch, in response to game events it
 * subscribes to in Awake and drops in OnDestroy. Awake turns each near and far spawn point so its
 * local up faces the world origin. SpawnObjects then picks points, instantiates prefabs and
 * records them in listMissiles and the static missileTotal. Starting or retrying a game launches
 * one coroutine chosen by GameManager.ABTEST, and game over stops it. listMissiles is the shared
 * registry: MissileCollision scores a pair only while both are in it, and removal, destroy events
 * and fever end take entries out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MissileManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is the one reached through
    /// it.
    /// </summary>
    public static MissileManager Instance = null;
    /// <summary>
    /// Handle of the running spawn coroutine, kept so OnGameOver can stop it.
    /// </summary>
    private Coroutine c_autospawn = null;

    public GameObject missilePrefab;
    public GameObject missileFast1Prefab;
    public GameObject missileFast2Prefab;
    public GameObject[] missilePrefabs;
    public Transform spawnPointParent;
    /// <summary>
    /// Children of spawnPointParent, filled and rotated in Awake; used for non-fever spawns, which
    /// must pass the angle test.
    /// </summary>
    private List<Transform> missileSpawnPoints;
    public Transform farSpawnPointParent;
    /// <summary>
    /// Children of farSpawnPointParent; picked at random with no angle test when farSpawn is set.
    /// </summary>
    private List<Transform> farSpawnPoints;
    /// <summary>
    /// Count of objects placed by SpawnObjects since a spawn coroutine last reset it;
    /// AutoSpawnMissiles pauses while it is at or above its cap.
    /// </summary>
    public static int missileTotal = 0;
    /// <summary>
    /// Largest allowed gap in degrees between the player's z rotation and a near spawn point's z
    /// rotation.
    /// </summary>
    private const float decale = 20;
    /// <summary>
    /// Spawn count used for pacing: the first 10 spawns always use missilePrefab, and the value
    /// also sets the missileTotal cap.
    /// </summary>
    private int missileSinceLevelStart = 0;
    private int missileCollisionCount = 0;

    [Header("Ennemies")]
    public GameObject[] ennemiesPrefab;
    public LayerMask ennemySpawnLayerRaycast;

    public List<GameObject> listMissiles = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
        EventsManager.OnShowMainMenu += OnShowMainMenu;
        EventsManager.OnStartGame += OnStartGame;
        EventsManager.OnRetryGame += OnStartGame;
        EventsManager.OnGameOver += OnGameOver;
        EventsManager.OnMissileCollision += OnMissileCollision;
        EventsManager.OnDestroyMissile += OnDestroyMissile;
        EventsManager.OnEndFeverMod += OnEndFeverMod;
        EventsManager.OnSetFov += OnSetFov;

        missileSpawnPoints = new List<Transform>();
        foreach (Transform child in spawnPointParent.transform)
        {
            missileSpawnPoints.Add(child);
            // Vector3.Angle gives an unsigned angle from 0 to 180, so points below the x axis
            // (negative cross z) are mirrored. Both branches end at the point's polar angle plus
            // 90, which turns local up toward the world origin. Example: a point at (0, 5) gets
            // 180, a point at (0, -5) gets -360 (the same as 0), and a point at (-5, 0) gets 270.
            float angle = Vector3.Angle(new Vector3(1, 0, 0), child.transform.position) + 90;
            if (Vector3.Cross(new Vector3(1, 0, 0), child.transform.position).z < 0)
            {
                angle = -angle - 180;
            }
            child.transform.eulerAngles = Vector3.forward * angle;
        }
        farSpawnPoints = new List<Transform>();
        foreach (Transform child in farSpawnPointParent.transform)
        {
            farSpawnPoints.Add(child);
            // Same rotation rule as for the near points.
            float angle = Vector3.Angle(new Vector3(1, 0, 0), child.transform.position) + 90;
            if (Vector3.Cross(new Vector3(1, 0, 0), child.transform.position).z < 0)
            {
                angle = -angle - 180;
            }
            child.transform.eulerAngles = Vector3.forward * angle;
        }
    }

    private void OnDestroy()
    {
        EventsManager.OnShowMainMenu -= OnShowMainMenu;
        EventsManager.OnStartGame -= OnStartGame;
        EventsManager.OnRetryGame -= OnStartGame;
        EventsManager.OnGameOver -= OnGameOver;
        EventsManager.OnMissileCollision -= OnMissileCollision;
        EventsManager.OnDestroyMissile -= OnDestroyMissile;
        EventsManager.OnEndFeverMod -= OnEndFeverMod;
        EventsManager.OnSetFov -= OnSetFov;
    }

    private void OnSetFov(float obj)
    {
        // Killing the running tween first keeps an earlier scale animation from competing with
        // this one. Scaling the parent moves every near spawn point in proportion over one second
        // and leaves the rotations set in Awake unchanged.
        spawnPointParent.transform.DOKill();
        spawnPointParent.transform.DOScale(Vector3.one * obj, 1);
    }

    private void OnEndFeverMod()
    {
        // Forgets every tracked missile without destroying the objects, so MissileCollision no
        // longer scores them.
        listMissiles.Clear();

        // In the missile test, fever ends with one spawn of each of the three missile types from
        // near points, which adds 3 to the pacing count.
        if (GameManager.ABTEST == GameManager.ABTestType.MissileNoVariation)
        {
            missileSinceLevelStart += SpawnObjects(1, missilePrefab, true);
            missileSinceLevelStart += SpawnObjects(1, missileFast1Prefab, true);
            missileSinceLevelStart += SpawnObjects(1, missileFast2Prefab, true);
        }
    }

    private void OnShowMainMenu()
    {

    }

    private void OnStartGame()
    {
        print("startGame " + GameManager.ABTEST);
        // Retry uses this same handler, so both fresh starts and retries reset the counters inside
        // the chosen coroutine.
        if (GameManager.ABTEST == GameManager.ABTestType.MissileNoVariation)
        {
            c_autospawn = StartCoroutine(AutoSpawnMissiles());
        }
        else if (GameManager.ABTEST == GameManager.ABTestType.MissileAndEnnemy)
        {
            c_autospawn = StartCoroutine(AutoSpawnEnnemies());
        }
    }

    private void OnGameOver()
    {
        StopCoroutine(c_autospawn);
    }

    /// <summary>
    /// Spawns randomSpawn copies of prefab and returns how many it placed; that count is also added
    /// to missileTotal. A near point is chosen only if its rotation is within decale of the
    /// player's, while a far point is taken at random. When getRotation is false, the object spawns
    /// with no rotation instead of the point's rotation.
    /// </summary>
    private int SpawnObjects(int randomSpawn, GameObject prefab, bool getRotation, bool farSpawn = false)
    {
        List<Transform> spawnList = new List<Transform>();
        for (int i = 0; i < randomSpawn; i++)
        {
            bool badRotation = true;
            //verification incapacité à tirer vers le joueur
            int randomSpawnId = 0;
            if (!farSpawn)
            {
                randomSpawnId = Random.Range(0, missileSpawnPoints.Count);
                // badRotation is cleared on entry and never set again inside, so this outer loop
                // runs once.
                while (badRotation)
                {
                    badRotation = false;
                    //calcul de l'angle min par rapport au spawnpoint
                    float angle = Player.Instance.transform.eulerAngles.z - missileSpawnPoints[randomSpawnId].transform.eulerAngles.z;
                    if (angle < 0)
                    {
                        angle += 360;
                    }
                    // Caps redraws at about 1000; if no point lines up, it logs an error and keeps
                    // the last point drawn.
                    int c = 1000;
                    while (angle > decale && angle < 360 - decale)
                    {
                        randomSpawnId = Random.Range(0, missileSpawnPoints.Count);
                        angle = Player.Instance.transform.eulerAngles.z - missileSpawnPoints[randomSpawnId].transform.eulerAngles.z;
                        if (angle < 0)
                        {
                            angle += 360;
                        }
                        c--;
                        if (c < 0)
                        {
                            Debug.LogError("error boucle angle = " + angle + " name = " + missileSpawnPoints[randomSpawnId].name);
                            break;
                        }
                    }
                }

                // Redraws if the point was already used in this call, and the redraw skips the
                // angle test. With randomSpawn 1, as in every call here, spawnList is still empty
                // at this point, so nothing happens.
                foreach (var item in spawnList)
                {
                    if (item == missileSpawnPoints[randomSpawnId])
                    {
                        badRotation = true;
                        randomSpawnId = Random.Range(0, missileSpawnPoints.Count);
                        break;
                    }
                }
                spawnList.Add(missileSpawnPoints[randomSpawnId]);
            }
            else
            {
                randomSpawnId = Random.Range(0, farSpawnPoints.Count);
                spawnList.Add(farSpawnPoints[randomSpawnId]);
            }
            GameObject missileObj;

            // Shifts the spawn by up to one unit on x and y around the point just chosen.
            Vector3 randomPos = spawnList[spawnList.Count - 1].position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
            if (getRotation)
            {
                missileObj = Instantiate(prefab, randomPos, spawnList[spawnList.Count - 1].transform.rotation);
            }
            else
            {
                missileObj = Instantiate(prefab, randomPos, Quaternion.identity);
            }
            // The random suffix runs from 0 to 999, so two missiles can share a name.
            missileObj.name = "Missile " + Random.Range(0, 1000);
            listMissiles.Add(missileObj);
        }

        missileTotal += spawnList.Count;
        return spawnList.Count;
    }

    private IEnumerator AutoSpawnMissiles()
    {
        // Resets the pacing counters and the shared missileTotal, then waits 2 seconds before the
        // first spawn.
        missileSinceLevelStart = 0;
        missileCollisionCount = 0;
        missileTotal = 0;
        yield return new WaitForSeconds(2);
        while (true)
        {
            float random = 0;
            // The first 10 spawns force random to 0, so they all use missilePrefab; after that the
            // split is 40% base, 40% fast1 and 20% fast2.
            if (missileSinceLevelStart < 10)
            {
                random = 0;
            }
            else
            {
                random = Random.Range(0f, 1f);
            }

            if (random < 0.4f)
            {
                // During fever, missiles come from the far points.
                missileSinceLevelStart += SpawnObjects(1, missilePrefab, true, EventsManager.feverEnabled);
            }
            else if (random < 0.8f)
            {
                missileSinceLevelStart += SpawnObjects(1, missileFast1Prefab, true, EventsManager.feverEnabled);
            }
            else
            {
                missileSinceLevelStart += SpawnObjects(1, missileFast2Prefab, true, EventsManager.feverEnabled);
            }

            // One second between spawns normally, 0.3 seconds during fever.
            if (!EventsManager.feverEnabled)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
            if (!EventsManager.feverEnabled)
            {
                // Holds further spawns while missileTotal is at or above missileSinceLevelStart +
                // 3, clamped to 3–10, checking once a second; the start of fever also ends the
                // wait. Example: after 5 spawns the cap is 8. Within this file missileTotal is
                // only reset and increased.
                while (missileTotal >= Mathf.Clamp(missileSinceLevelStart + 3, 3, 10) && !EventsManager.feverEnabled)
                {
                    yield return new WaitForSeconds(1);
                }
            }
        }
    }

    private IEnumerator AutoSpawnEnnemies()
    {
        print("MissileAndEnnemy");
        missileSinceLevelStart = 0;
        missileCollisionCount = 0;
        missileTotal = 0;
        // Tries one enemy spawn every 0.5 seconds; timeRound counts elapsed time whether or not a
        // spawn happened.
        float waitTime = 0.5f;
        float timeRound = 0;

        while (true)
        {
            // The candidate spot is 15 units along the player's up.
            Vector3 spawnPosition = Player.Instance.transform.position + Player.Instance.transform.up * 15;
            // A box cast with zero distance works as an overlap test on ennemySpawnLayerRaycast.
            // The box side shrinks from 30 at the start to 3 from 27 seconds on, so enemies may
            // appear closer to colliders on that layer as time passes.
            RaycastHit2D hit = Physics2D.BoxCast(spawnPosition, Vector2.one * Mathf.Clamp(30 - timeRound, 3, 100), 0, Vector2.zero, 0, ennemySpawnLayerRaycast);

            if (hit.collider == null)
            {
                // The base index grows with time and reaches ennemiesPrefab.Length at 30 seconds.
                // The integer Random.Range adds -2 to 1, and the clamp keeps the result in range.
                // Example: with 6 prefabs at 15 seconds the base is 3, giving 1 to 4; from 30
                // seconds on, only the last two prefabs remain.
                int randomEnnemiesIndex = Mathf.RoundToInt((timeRound / 30) * ennemiesPrefab.Length);
                randomEnnemiesIndex += Random.Range(-2, 2);
                randomEnnemiesIndex = Mathf.Clamp(randomEnnemiesIndex, 0, ennemiesPrefab.Length - 1);

                // The integer Random.Range gives a whole-degree z rotation from 0 to 359.
                GameObject ennemy = Instantiate(ennemiesPrefab[randomEnnemiesIndex], spawnPosition, Quaternion.Euler(0, 0, Random.Range(0, 360)));
                ennemy.GetComponent<Ennemy>().Init(timeRound);
            }
            yield return new WaitForSeconds(waitTime);
            timeRound += waitTime;
        }
    }

    /// <summary>
    /// Removes one tracked reference if present and leaves the object itself alone.
    /// </summary>
    public void RemoveMissile(GameObject missile)
    {
        if (listMissiles.Contains(missile))
        {
            listMissiles.Remove(missile);
        }
    }

    public void SpawnMissile(int missileID, Vector3 position, Quaternion rotation)
    {
        // Out-of-range IDs snap to the nearest prefab: with 3 prefabs, 7 becomes 2 and -1 becomes
        // 0. Missiles spawned here are tracked but are not added to missileTotal or the pacing
        // count.
        missileID = Mathf.Clamp(missileID, 0, missilePrefabs.Length - 1);

        GameObject missileObj;
        missileObj = Instantiate(missilePrefabs[missileID], position, rotation);
        listMissiles.Add(missileObj);
    }

    public void MissileCollision(Vector3 position, GameObject missile1, GameObject missile2)
    {
        // Scores only pairs that are still tracked. Both missiles are removed before the event
        // fires, so a second report of the same pair does nothing.
        if (listMissiles.Contains(missile1) && listMissiles.Contains(missile2))
        {
            // Points come from the two missileType values: types 0 and 1 give (0 + 1 + 2) * 4 =
            // 12.
            int points = ((int)missile1.GetComponent<Missile>().missileType + (int)missile2.GetComponent<Missile>().missileType + 2) * 4;
            listMissiles.Remove(missile1);
            listMissiles.Remove(missile2);

            EventsManager.SetMissileCollision(EventsManager.AddPointType.MissileCollision, points, position, missile1, missile2);
        }
    }

    private void OnMissileCollision(int points, Vector3 position, GameObject missile1, GameObject missile2)
    {
        // Running collision count for this game, reset by either spawn coroutine and passed to
        // Features for the best score and for feature unlocks.
        missileCollisionCount++;
        Features.SetMaxMissileCollision(missileCollisionCount);
        Features.CheckUnlockFeature(missileCollisionCount, Features.FeatureType.MissileCollision);

        missile1.GetComponent<Missile>().Destroy(0);
        missile2.GetComponent<Missile>().Destroy(0);
    }

    private void OnDestroyMissile(GameObject missile)
    {
        // Untracks the missile before its Missile component destroys it; unlike the collision
        // path, this call passes the extra true flag.
        RemoveMissile(missile);
        Missile m = missile.GetComponent<Missile>();
        m.Destroy(0, true);
    }
}
