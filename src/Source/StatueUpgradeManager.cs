/*
 * Statues carry a tier marker. A table's active tier is the longest unbroken run of tiers from 1
 * upward found within 10 units of it. That tier raises the output of three material prefabs, and
 * every other prefab yields 1.
 */
using UnityEngine;

namespace PelnoVik;

internal sealed class StatueUpgradeMarker : MonoBehaviour
{
    [SerializeField]
    private int _tier;

    internal int Tier => _tier;

    internal void Configure(int tier)
    {
        _tier = tier;
    }
}

internal static class StatueUpgradeManager
{
    internal const float ExtensionRange = 10f;

    internal static int GetActiveTier(CraftingStation tableStation)
    {
        if (tableStation == null)
        {
            return 0;
        }

        // Indexed by tier, so index 0 is unused and tiers 1 through Statues.Count are valid.
        // Markers outside that range are ignored.
        var installed = new bool[CurrencyDefinitions.Statues.Count + 1];
        // Checks every layer and includes trigger colliders, so a statue with only trigger
        // colliders still counts.
        var colliders = Physics.OverlapSphere(
            tableStation.transform.position,
            ExtensionRange,
            ~0,
            QueryTriggerInteraction.Collide);
        foreach (var collider in colliders)
        {
            var marker = collider != null ? collider.GetComponentInParent<StatueUpgradeMarker>() : null;
            if (marker != null && marker.Tier > 0 && marker.Tier < installed.Length)
            {
                installed[marker.Tier] = true;
            }
        }

        var tier = 0;
        // Stops at the first missing tier. Installed tiers 1, 2 and 4 give 2, and a table with no
        // tier 1 gives 0.
        for (var candidate = 1; candidate < installed.Length && installed[candidate]; candidate++)
        {
            tier = candidate;
        }
        return tier;
    }

    /// <summary>
    /// Thresholds are checked from highest down. For example, RWc_Deer at tier 4 gives 3, RWc_Bear
    /// at tier 1 gives 1, and RWc_Snake at tier 3 or more gives 2.
    /// </summary>
    internal static int GetMaterialOutputAmount(string outputPrefab, int activeTier)
    {
        if (outputPrefab == "RWc_Deer")
        {
            if (activeTier >= 7) return 5;
            if (activeTier >= 5) return 4;
            if (activeTier >= 4) return 3;
            if (activeTier >= 1) return 2;
        }
        else if (outputPrefab == "RWc_Bear")
        {
            if (activeTier >= 6) return 3;
            if (activeTier >= 2) return 2;
        }
        else if (outputPrefab == "RWc_Snake" && activeTier >= 3)
        {
            return 2;
        }

        return 1;
    }
}
