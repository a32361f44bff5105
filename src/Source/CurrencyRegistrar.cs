/*
 * Turns prefabs from the mod's asset bundle into Jotunn items and Hammer pieces: coins become
 * 999-stack ItemDrops, the table gains a CraftingStation, and table, chest and statues become
 * pieces with costs parsed from [Prefab][Amount] strings. Registered prefabs sit in two name-keyed
 * dictionaries, which RefreshTraderValues uses to reprice coins from AllowTraderSales and
 * RefreshPieceEffects uses to give every piece the wooden chest's place effect. RegisterAll has to
 * run first; before it, neither refresh finds anything to change.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Managers;
using UnityEngine;

namespace PelnoVik;

internal static class CurrencyRegistrar
{
    private const string PieceTable = "Hammer";

    private static readonly Dictionary<string, GameObject> CoinPrefabs = new Dictionary<string, GameObject>();
    private static readonly Dictionary<string, GameObject> PiecePrefabs = new Dictionary<string, GameObject>();

    internal static void RegisterAll(AssetBundle bundle)
    {
        foreach (CoinDefinition coin in CurrencyDefinitions.Coins)
        {
            GameObject prefab = bundle.LoadAsset<GameObject>(coin.Prefab);
            PrefabRuntimeUtility.PrepareNetworkedPrefab(prefab, true);
            PrefabRuntimeUtility.SetLayer(prefab, "item");
            // An ItemDrop already on the bundle prefab is reused, so only its name, stack size and
            // drop prefab are overwritten.
            ItemDrop itemDrop = prefab.GetComponent<ItemDrop>() ?? prefab.AddComponent<ItemDrop>();
            itemDrop.m_itemData.m_shared.m_name = coin.Name;
            itemDrop.m_itemData.m_shared.m_maxStackSize = 999;
            itemDrop.m_itemData.m_dropPrefab = prefab;
            ItemManager.Instance.AddItem(new CustomItem(prefab, false));
            CoinPrefabs[coin.Prefab] = prefab;
        }

        GameObject table = bundle.LoadAsset<GameObject>("RWc_Table");
        if (table.GetComponent<CraftingStation>() == null)
        {
            table.AddComponent<CraftingStation>();
        }
        // Table and chest costs are read from the config once, here; changing those settings later
        // does not re-register the pieces.
        RegisterPiece(table, "PelnoVik Table", CurrencyConfig.TableBuildCost.Value);
        RegisterPiece(bundle.LoadAsset<GameObject>("RWc_Chest"), "PelnoVik Chest", CurrencyConfig.ChestBuildCost.Value);

        foreach (StatueDefinition statue in CurrencyDefinitions.Statues)
        {
            GameObject prefab = bundle.LoadAsset<GameObject>(statue.Prefab);
            PrefabRuntimeUtility.EnsureCollider(prefab);
            StatueUpgradeMarker marker = prefab.GetComponent<StatueUpgradeMarker>() ?? prefab.AddComponent<StatueUpgradeMarker>();
            marker.Configure(statue.Tier);
            // Statues get no display name from here; a null Name is passed through to Jotunn.
            RegisterPiece(prefab, null, statue.BuildCost);
        }

        RefreshTraderValues();
    }

    internal static GameObject GetCoinPrefab(string name)
    {
        return CoinPrefabs.TryGetValue(name, out GameObject prefab) ? prefab : null;
    }

    internal static void RefreshTraderValues()
    {
        foreach (CoinDefinition coin in CurrencyDefinitions.Coins)
        {
            GameObject prefab = GetCoinPrefab(coin.Prefab);
            if (prefab != null)
            {
                // E.g. RWc_Lion is worth 200 with AllowTraderSales on; with it off every coin is
                // worth 0.
                prefab.GetComponent<ItemDrop>().m_itemData.m_shared.m_value =
                    CurrencyConfig.AllowTraderSales.Value ? coin.Value : 0;
            }
        }
    }

    internal static void RefreshPieceEffects()
    {
        // Returns quietly until a ZNetScene holding a wooden chest with a Piece exists, so it can
        // be called again later.
        GameObject chest = ZNetScene.instance != null ? ZNetScene.instance.GetPrefab("piece_chest_wood") : null;
        Piece source = chest != null ? chest.GetComponent<Piece>() : null;
        if (source == null)
        {
            return;
        }

        foreach (GameObject prefab in PiecePrefabs.Values)
        {
            prefab.GetComponent<Piece>().m_placeEffect = source.m_placeEffect;
        }
    }

    private static void RegisterPiece(GameObject prefab, string name, string buildCost)
    {
        PrefabRuntimeUtility.PrepareNetworkedPrefab(prefab, true);
        PrefabRuntimeUtility.SetLayerRecursively(prefab, "piece");
        PrefabRuntimeUtility.PrepareStaticPiecePhysics(prefab);
        PieceManager.Instance.AddPiece(new CustomPiece(prefab, false, new PieceConfig
        {
            Name = name,
            PieceTable = PieceTable,
            Requirements = ParseRequirements(buildCost)
        }));
        PiecePrefabs[prefab.name] = prefab;
    }

    private static RequirementConfig[] ParseRequirements(string buildCost)
    {
        var requirements = new List<RequirementConfig>();
        // Each [name][number] pair is taken wherever it appears and other text is ignored;
        // "[RWc_Lion][5]" gives RWc_Lion × 5, and a string with no pairs gives an empty array.
        foreach (Match pair in Regex.Matches(buildCost, @"\[([^\]]*)\]\[([^\]]*)\]"))
        {
            string prefabName = pair.Groups[1].Value.Trim();
            // int.TryParse already accepts surrounding spaces, so only the name is trimmed;
            // "[RWc_Deer][0]" or "[][3]" is logged and skipped.
            if (prefabName.Length == 0 || !int.TryParse(pair.Groups[2].Value, out int amount) || amount <= 0)
            {
                PelnoVikPlugin.Instance.ModLogger.LogWarning(
                    $"Build requirement '{pair.Value}' is not in [Prefab][Amount] format; skipping it.");
                continue;
            }

            requirements.Add(new RequirementConfig(prefabName, amount));
        }
        return requirements.ToArray();
    }
}
