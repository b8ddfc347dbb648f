/*
 * Each test loads the missile scene for one A/B variant, drives it with console commands and
 * simulated time, and checks MissileManager's list and static counters, scene objects and captured
 * logs. Run fails the test whenever Commands.Run returns false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissileGameTests : SceneTest
{
    private GameObject root;
    /// <summary>
    /// Read through the static Instance on each use, so it is whichever manager
    /// MissileManager.Instance holds at that moment.
    /// </summary>
    private MissileManager manager => MissileManager.Instance;

    private void Load(GameManager.ABTestType abTest) => root = Scenes.Missiles(abTest);

    private void Run(string command) => Assert.True(Commands.Run("missiles", root, command));

    private static float Heading(Transform t) => t.eulerAngles.z;

    [Fact]
    public void Spawn_points_face_the_origin()
    {
        Load(GameManager.ABTestType.MissileNoVariation);
        foreach (var ring in new[] { manager.spawnPointParent, manager.farSpawnPointParent })
            foreach (Transform point in ring)
            {
                var toOrigin = Vector3.zero - point.position;
                // Passing point.name as the message names the spawn point that fails the 0.01
                // degree check.
                Assert.True(Vector3.Angle(point.up, toOrigin) < 0.01f, point.name);
            }
    }

    [Fact]
    public void Waves_come_one_a_second_near_the_heading_up_to_the_cap_until_game_over()
    {
        Load(GameManager.ABTestType.MissileNoVariation);
        Run("start");
        // First wave is due at 2 s: none after 1.98 s, one at 2.00 s, then one per second.
        Engine.Play(1.98f);
        Assert.Empty(manager.listMissiles);
        Engine.Play(0.02f);
        Assert.Single(manager.listMissiles);
        Engine.Play(1);
        Assert.Equal(2, manager.listMissiles.Count);
        foreach (var missile in manager.listMissiles)
        {
            // Adding 360 before the modulo keeps the gap in 0..360, so 340 and up means within 20
            // degrees the other way: heading 10 against a missile at 350 gives (10 - 350 + 360) %
            // 360 = 20, which passes.
            float angle = (Heading(Player.Instance.transform) - Heading(missile.transform) + 360) % 360;
            Assert.True(angle <= 20 || angle >= 340, "angle " + angle);
        }

        // Twenty more seconds would allow far more waves, so both counters stopping at 10 shows
        // the cap.
        Engine.Play(20);
        Assert.Equal(10, MissileManager.missileTotal);
        Assert.Equal(10, manager.listMissiles.Count);

        Run("over");
        Run("destroy");
        // Still 9 five seconds after game over, so no wave refills the list then; retry restores
        // 10 within 2 s.
        Engine.Play(5);
        Assert.Equal(9, manager.listMissiles.Count);

        Run("retry");
        Engine.Play(2);
        Assert.Equal(10, manager.listMissiles.Count);
    }

    [Fact]
    public void A_collision_scores_once_destroys_both_and_goes_to_the_end_report()
    {
        Load(GameManager.ABTestType.MissileNoVariation);
        Run("start");
        Assert.Contains("GameAnalytics progression Start game", logs);
        Run("fever off");
        var pair = manager.listMissiles.Take(2).ToArray();
        Assert.Equal(new[] { Missile.MissileType.Plain, Missile.MissileType.Fast1 }, pair.Select(m => m.GetComponent<Missile>().missileType));

        Run("collide");
        Assert.Equal(12, root.GetComponentInChildren<GameManager>().score);
        Assert.All(pair, m => Assert.False(m.inScene));
        Assert.Equal(1, MissileManager.missileTotal);
        Assert.Equal(1, Features.maxMissileCollision);

        Run("over");
        Assert.Contains("GameAnalytics progression Complete game score 12", logs);
        // Cleared so the Start check after retry cannot match the line logged by the first start.
        logs.Clear();
        Run("retry");
        Assert.Contains("GameAnalytics progression Start game", logs);
        Assert.Equal(0, root.GetComponentInChildren<GameManager>().score);
    }

    [Fact]
    public void Fever_spawns_far_every_0_3_s_and_its_end_spawns_one_of_each_kind()
    {
        Load(GameManager.ABTestType.MissileNoVariation);
        Run("start");
        Engine.Play(2.5f);
        Run("fever on");
        Engine.Play(1.45f);
        // Skip(1) drops the missile of the 2 s wave before fever; 1.45 s of fever holds four 0.3 s
        // steps (0.3, 0.6, 0.9, 1.2), whose missiles must lie 18 to 22 units out.
        var far = manager.listMissiles.Skip(1).ToArray();
        Assert.Equal(4, far.Length);
        Assert.All(far, m => Assert.InRange(m.transform.position.magnitude, 18, 22));

        Run("fever off");
        Assert.Equal(new[] { Missile.MissileType.Plain, Missile.MissileType.Fast1, Missile.MissileType.Fast2 },
            manager.listMissiles.Select(m => m.GetComponent<Missile>().missileType));
    }

    [Fact]
    public void Public_calls_clamp_the_id_remove_and_destroy()
    {
        Load(GameManager.ABTestType.MissileNoVariation);
        // Out-of-range ids are expected to clamp: 7 becomes Fast2 and -1 becomes Plain.
        manager.SpawnMissile(7, Vector3.zero, Quaternion.identity);
        manager.SpawnMissile(-1, Vector3.zero, Quaternion.identity);
        Assert.Equal(new[] { Missile.MissileType.Fast2, Missile.MissileType.Plain },
            manager.listMissiles.Select(m => m.GetComponent<Missile>().missileType));

        var removed = manager.listMissiles[1];
        manager.RemoveMissile(removed);
        // RemoveMissile only drops it from the list; the object stays in the scene.
        Assert.True(removed.inScene);

        var destroyed = manager.listMissiles[0];
        Run("destroy");
        Assert.Empty(manager.listMissiles);
        Assert.False(destroyed.inScene);
    }

    [Fact]
    public void Enemies_spawn_ahead_of_the_player_when_the_box_is_clear_faster_with_time()
    {
        Load(GameManager.ABTestType.MissileAndEnnemy);
        // Transform.up at 90 degrees is (-sin 90, cos 90) = (-1, 0, 0), so the expected first
        // enemy at (-15, 0, 0) is 15 units along the player's heading.
        Player.Instance.transform.eulerAngles = Vector3.forward * 90;
        Run("start");
        var first = Object.FindObjectsOfType<Ennemy>().Single();
        Assert.True((first.transform.position - new Vector3(-15, 0, 0)).magnitude < 0.001f);

        Engine.Play(2);
        Assert.Single(Object.FindObjectsOfType<Ennemy>());
        Engine.Play(20);
        var ennemies = Object.FindObjectsOfType<Ennemy>();
        Assert.True(ennemies.Length > 1);
        Assert.True(ennemies[1].speed > first.speed);
    }

    [Fact]
    public void An_enemy_in_the_camera_trigger_widens_the_spawn_ring_until_the_last_leaves()
    {
        Load(GameManager.ABTestType.MissileAndEnnemy);
        Run("start");
        Run("enter");
        Engine.Play(1);
        Assert.Equal(80f / 60, manager.spawnPointParent.localScale.x, 3);

        Run("exit");
        Engine.Play(1);
        Assert.Equal(1, manager.spawnPointParent.localScale.x, 3);
    }
}
