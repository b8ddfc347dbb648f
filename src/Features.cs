/*
 * Tracks the largest missile-collision count seen and unlocks each threshold feature once, logging
 * it. All state is static, so the best count and the unlocked flags last for the whole process,
 * across games and scene loads.
 */
using UnityEngine;

/// <summary>
/// Features unlocked by reaching a count, once each, and the largest counts reached.
/// </summary>
public class Features
{
    public enum FeatureType { MissileCollision }

    private class Feature
    {
        public string name;
        public FeatureType type;
        public int threshold;
        public bool unlocked;
    }

    private static readonly Feature[] features =
    {
        new Feature { name = "5 missile collisions", type = FeatureType.MissileCollision, threshold = 5 },
        new Feature { name = "10 missile collisions", type = FeatureType.MissileCollision, threshold = 10 },
        new Feature { name = "25 missile collisions", type = FeatureType.MissileCollision, threshold = 25 },
    };

    public static int maxMissileCollision = 0;

    public static void SetMaxMissileCollision(int count)
    {
        // Only a strictly larger count replaces the stored one. Starting from 0, zero and negative
        // counts never change it.
        if (count > maxMissileCollision)
        {
            maxMissileCollision = count;
        }
    }

    public static void CheckUnlockFeature(int value, FeatureType type)
    {
        foreach (var feature in features)
        {
            // One call can unlock several entries: a first value of 12 unlocks the 5 and 10
            // features together and leaves 25. Unlocked entries are skipped after that, so each
            // one logs only once.
            if (feature.type == type && !feature.unlocked && value >= feature.threshold)
            {
                feature.unlocked = true;
                Debug.Log("Feature unlocked: " + feature.name);
            }
        }
    }
}
