/*
 * Builds each scene the example can load and hands it to the engine. Load maps a scene name and
 * optional argument to one builder. Each builder sets any static state first, then passes a build
 * function to Engine.Load, which clones the returned root into the scene. Inside the builders,
 * Child makes parented objects, and Set fills non-public serialised fields by reflection, so the
 * scripts see the same references a scene file would give them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene in code, as its scene file would, and loads it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The layer of every enemy prefab, and the one bit of the manager's raycast mask: 8 gives 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    public const int EnnemyLayer = 8;

    /// <summary>
    /// An unknown name gives null, which Program reports as usage. For missiles, the argument must
    /// spell an ABTestType member exactly, or Enum.Parse throws. Sauce passes a null argument on as
    /// no cohort, while ads and mixpanel turn it into an empty string.
    /// </summary>
    public static GameObject Load(string scene, string arg) => scene switch
    {
        "missiles" => Missiles(arg == null ? GameManager.ABTestType.MissileNoVariation : System.Enum.Parse<GameManager.ABTestType>(arg)),
        "ads" => Ads(arg ?? ""),
        "sauce" => Sauce(arg),
        "crosspromo" => CrossPromo(),
        "mixpanel" => Mixpanel(arg ?? ""),
        _ => null,
    };

    public static GameObject Missiles(GameManager.ABTestType abTest)
    {
        // Set before Engine.Load so the variant is already in place when the loaded scene's
        // scripts run.
        GameManager.ABTEST = abTest;
        return Engine.Load(() =>
        {
            var root = new GameObject("Missiles");
            var player = Child("Player", root);
            player.AddComponent<Player>();
            player.AddComponent<Collider2D>();
            player.AddComponent<CameraTrigger>();
            Child("GameManager", root).AddComponent<GameManager>();
            Child("CameraManager", root).AddComponent<CameraManager>();
            var manager = Child("MissileManager", root).AddComponent<MissileManager>();
            // Two rings of 12 points each, at radius 10 and 20 around the root.
            manager.spawnPointParent = Ring("SpawnPoints", 10, root);
            manager.farSpawnPointParent = Ring("FarSpawnPoints", 20, root);
            manager.missilePrefab = MissilePrefab(Missile.MissileType.Plain);
            manager.missileFast1Prefab = MissilePrefab(Missile.MissileType.Fast1);
            manager.missileFast2Prefab = MissilePrefab(Missile.MissileType.Fast2);
            // Lists the same three prefabs in MissileType order: Plain, Fast1, Fast2.
            manager.missilePrefabs = new[] { manager.missilePrefab, manager.missileFast1Prefab, manager.missileFast2Prefab };
            manager.ennemiesPrefab = new[] { EnnemyPrefab(1), EnnemyPrefab(2), EnnemyPrefab(3) };
            manager.ennemySpawnLayerRaycast = 1 << EnnemyLayer;
            return root;
        });
    }

    private static Transform Ring(string name, float radius, GameObject root)
    {
        var ring = Child(name, root);
        for (int i = 0; i < 12; i++)
        {
            // Steps of 30 degrees start on +x. For radius 10, i = 3 gives 90 degrees and a point
            // near (0, 10, 0), not exact, since the cosine is a tiny non-zero value.
            double angle = i * System.Math.PI / 6;
            Child(name + " " + i, ring).transform.localPosition =
                new Vector3((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)), 0);
        }
        return ring.transform;
    }

    private static GameObject MissilePrefab(Missile.MissileType type)
    {
        var prefab = new GameObject("Missile " + type);
        prefab.AddComponent<Missile>().missileType = type;
        prefab.AddComponent<Collider2D>();
        return prefab;
    }

    private static GameObject EnnemyPrefab(int n)
    {
        // The tag and layer are what the raycast mask and tag checks match, so they must agree
        // with EnnemyLayer.
        var prefab = new GameObject("Ennemy " + n) { tag = "Ennemy", layer = EnnemyLayer };
        prefab.AddComponent<Ennemy>();
        prefab.AddComponent<Collider2D>();
        return prefab;
    }

    /// <summary>The tester with a container, and a row prefab: a Text and three Buttons, each with an Image.</summary>
    public static GameObject Ads(string filter)
    {
        return Engine.Load(() =>
        {
            var root = new GameObject("AdsTester");
            var row = new GameObject("NetworkAdsButtons");
            var buttons = row.AddComponent<NetworkAdsButtons>();
            // The field names passed to Set must match the private fields of NetworkAdsButtons and
            // DalmevanAdsTester exactly, or Set throws.
            Set(buttons, "networkName", Child("Name", row).AddComponent<Text>());
            Set(buttons, "bannerBtn", AdButton("banner", row));
            Set(buttons, "fsBtn", AdButton("fs", row));
            Set(buttons, "rvBtn", AdButton("rv", row));
            var tester = root.AddComponent<DalmevanAdsTester>();
            Set(tester, "_adsContainer", Child("Container", root).transform);
            // The row object is never parented under root, so it stays a prefab the tester copies
            // rather than part of the scene.
            Set(tester, "_adsPrefab", buttons);
            Set(tester, "adNetworkDebugFilter", filter);
            return root;
        });
    }

    private static Button AdButton(string name, GameObject row)
    {
        var button = Child(name, row);
        button.AddComponent<Image>();
        return button.AddComponent<Button>();
    }

    /// <summary>The SDK tester; the SDK stand-in answers the given cohort (null for none).</summary>
    public static GameObject Sauce(string cohort)
    {
        // Static and set before loading, so DalmevanSauceTester reads this cohort, or null for
        // none, from GetPlayerCohort.
        DalmevanSauce.cohort = cohort;
        return Engine.Load(() =>
        {
            var root = new GameObject("SauceTester");
            Set(root.AddComponent<DalmevanSauceTester>(), "_cohortText", Child("Cohort", root).AddComponent<Text>());
            return root;
        });
    }

    public static GameObject CrossPromo()
    {
        return Engine.Load(() =>
        {
            var root = new GameObject("CrossPromo");
            root.AddComponent<ExampleCrossPromoScript>();
            Child("Container", root).AddComponent<CrossPromo.Unity.ResizeCrossPromo>();
            return root;
        });
    }

    public static GameObject Mixpanel(string token)
    {
        return Engine.Load(() =>
        {
            var root = new GameObject("Mixpanel");
            // Gets an empty string when the command line gave no token.
            root.AddComponent<mixpanel.IntegrationReporter>().token = token;
            return root;
        });
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as set, rather than
        // adjusting them to hold its world placement.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>Sets a serialised field, as the scene file does.</summary>
    private static void Set(Object target, string field, object value)
    {
        // Only instance non-public fields are looked up. A public or misspelt field makes GetField
        // return null, so the call throws, and a value of the wrong type makes SetValue throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
