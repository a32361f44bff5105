/*
 * Checks loading and unloading of the plug-in: a clean load with all its prefabs, a load whose
 * embedded bundle is missing, and an unload that must undo its Harmony patches, hooks and open
 * window.
 */
using System.Reflection;
using HarmonyLib;
using Jotunn.Managers;
using PelnoVik.Example;
using UnityEngine;
using Xunit;

namespace PelnoVik.Tests;

public sealed class PluginTests : TestWorld
{
    [Fact]
    public void LoadsWithNoErrorAndItsPrefabsAreInTheWorld()
    {
        Assert.Empty(Errors);
        string[] names = { "RWc_Deer", "RWc_Bear", "RWc_Snake", "RWc_Wolf", "RWc_Lion", "RWc_Raven", "RWc_Table", "RWc_Chest",
            "RWc_Statue1", "RWc_Statue2", "RWc_Statue3", "RWc_Statue4", "RWc_Statue5", "RWc_Statue6", "RWc_Statue7" };
        Assert.All(names, name => Assert.NotNull(Host.Scene.GetPrefab(name)));
    }

    [Fact]
    public void WithoutTheBundleItLogsTheErrorAndStillBindsItsSettingsAndPatches()
    {
        // A Harmony prefix that returns false skips LoadFromMemory and makes it return null. It is
        // removed in finally, so no later test is left without the bundle.
        var harmony = new Harmony("tests.no-bundle");
        harmony.Patch(typeof(AssetBundle).GetMethod(nameof(AssetBundle.LoadFromMemory)),
            prefix: new HarmonyMethod(typeof(PluginTests).GetMethod(nameof(NoBundle), BindingFlags.Static | BindingFlags.NonPublic)));
        try
        {
            // Only the plug-in is loaded; no world or GUI is needed to see what it does without
            // the bundle.
            StartHost(new ValheimHost()).LoadPlugin();
        }
        finally
        {
            harmony.UnpatchAll("tests.no-bundle");
        }

        Assert.StartsWith("Embedded asset bundle 'rwc' was not found.", Assert.Single(Errors));
        Assert.Contains("Chest build cost = [RWc_Deer][1][RWc_Bear][1][RWc_Snake][1][RWc_Wolf][1]", System.IO.File.ReadAllLines(SettingsPath));
        // Even without the bundle, the settings and the patch on Inventory.AddItem, owned by the
        // plug-in's GUID, are in place.
        Assert.Contains(PelnoVikPlugin.PluginGuid, Harmony.GetPatchInfo(typeof(Inventory).GetMethod(nameof(Inventory.AddItem))).Owners);
    }

    [Fact]
    public void UnloadingRemovesThePatchesAndHooksAndClosesTheWindow()
    {
        Player player = Host.SpawnPlayer(Vector3.zero);
        Inventory chest = Host.Spawn("RWc_Chest", Vector3.zero).GetComponent<Container>().GetInventory();
        Host.AddItemPrefab("Wood", "Wood", 50);
        UseTablePart(player, Vector3.zero, "exchange_coins");

        // Destroying the plug-in's object unloads it, so the setting changed afterwards must no
        // longer reach the coin values.
        Object.Destroy(Host.PluginObject);
        CurrencyConfig.AllowTraderSales.Value = false;

        Assert.Null(Panel);
        Assert.False(GUIManager.InputBlocked);
        // Wood now fits in the coin chest, so the chest's item filter is gone along with the
        // patches.
        Assert.True(chest.AddItem(Host.Item("Wood", 1)));
        Assert.Equal(5, CurrencyRegistrar.GetCoinPrefab("RWc_Deer").GetComponent<ItemDrop>().m_itemData.m_shared.m_value);
        Assert.DoesNotContain(Harmony.GetAllPatchedMethods(), method => Harmony.GetPatchInfo(method).Owners.Contains(PelnoVikPlugin.PluginGuid));
    }

    private static bool NoBundle(ref AssetBundle __result)
    {
        __result = null;
        return false;
    }
}
