/*
 * Restricts a chest to a fixed list of item prefabs. An inventory counts as this chest if it was
 * recorded when Container.GetInventory ran on an RWc_Chest object, or if its name is "PelnoVik
 * Chest". A prefix on Inventory's bool-returning CanAddItem, AddItem and MoveItemToThis overloads
 * that take an ItemData refuses disallowed items by returning false. The check is bypassed while
 * any Inventory.Load runs on the thread, tracked by a counter raised in a prefix and lowered in a
 * finalizer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace PelnoVik;

internal static class TreasureChestFilter
{
    private const string InventoryName = "PelnoVik Chest";

    /// <summary>
    /// Holds inventory references and only grows.
    /// </summary>
    private static readonly HashSet<Inventory> RegisteredInventories = new HashSet<Inventory>();
    private static readonly HashSet<string> AllowedPrefabs = new HashSet<string>(StringComparer.Ordinal)
    {
        "RWc_Deer",
        "RWc_Bear",
        "RWc_Snake",
        "RWc_Wolf",
        "RWc_Lion",
        "RWc_Raven",
        "Coins",
        "Ruby",
        "Amber",
        "AmberPearl",
        "SilverNecklace"
    };

    /// <summary>
    /// Each thread has its own counter, starting at 0, so a load on one thread does not disable the
    /// filter on another.
    /// </summary>
    [ThreadStatic]
    private static int InventoryLoadDepth;

    internal static bool IsTreasureChest(Inventory inventory)
    {
        return inventory != null && (RegisteredInventories.Contains(inventory) ||
                                     string.Equals(inventory.GetName(), InventoryName, StringComparison.Ordinal));
    }

    internal static void Register(Container container, Inventory inventory)
    {
        if (container == null || inventory == null)
        {
            return;
        }

        // Strips "(Clone)" and surrounding spaces, so an instance named "RWc_Chest(Clone)" is
        // recorded.
        var name = container.gameObject.name.Replace("(Clone)", string.Empty).Trim();
        if (name.Equals("RWc_Chest", StringComparison.Ordinal))
        {
            RegisteredInventories.Add(inventory);
        }
    }

    internal static bool IsInventoryLoading()
    {
        return InventoryLoadDepth > 0;
    }

    internal static void BeginInventoryLoad()
    {
        InventoryLoadDepth++;
    }

    internal static void EndInventoryLoad()
    {
        // Does not drop below zero, even if End is called without a matching Begin.
        if (InventoryLoadDepth > 0)
        {
            InventoryLoadDepth--;
        }
    }

    internal static bool IsAllowed(ItemDrop.ItemData item)
    {
        // Items that are null or have no drop prefab are refused.
        if (item?.m_dropPrefab == null)
        {
            return false;
        }

        // Compares the prefab name without "(Clone)" against the list, ordinally. Unlike Register,
        // this does not trim spaces.
        var name = item.m_dropPrefab.name.Replace("(Clone)", string.Empty);
        return AllowedPrefabs.Contains(name);
    }
}

[HarmonyPatch(typeof(Container), nameof(Container.GetInventory))]
internal static class TreasureChestInventoryRegistrationPatch
{
    private static void Postfix(Container __instance, Inventory __result)
    {
        TreasureChestFilter.Register(__instance, __result);
    }
}

[HarmonyPatch]
internal static class TreasureChestInventoryLoadPatch
{
    /// <summary>
    /// Targets every overload of Inventory.Load.
    /// </summary>
    private static IEnumerable<MethodBase> TargetMethods()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var method in typeof(Inventory).GetMethods(flags))
        {
            if (method.Name == nameof(Inventory.Load))
            {
                yield return method;
            }
        }
    }

    private static void Prefix()
    {
        TreasureChestFilter.BeginInventoryLoad();
    }

    /// <summary>
    /// A finalizer runs whether Load succeeds or throws, which keeps the depth balanced. Returning
    /// the exception unchanged lets it propagate as before.
    /// </summary>
    private static Exception Finalizer(Exception __exception)
    {
        TreasureChestFilter.EndInventoryLoad();
        return __exception;
    }
}

[HarmonyPatch]
internal static class TreasureChestInventoryMutationPatch
{
    private static IEnumerable<MethodBase> TargetMethods()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var method in typeof(Inventory).GetMethods(flags))
        {
            // Because && binds tighter than ||, a method is skipped when it does not return bool
            // or when its name is none of the three. The survivors must also take an ItemData
            // parameter.
            if (method.ReturnType != typeof(bool) ||
                method.Name != nameof(Inventory.CanAddItem) &&
                method.Name != nameof(Inventory.AddItem) &&
                method.Name != nameof(Inventory.MoveItemToThis))
            {
                continue;
            }

            foreach (var parameter in method.GetParameters())
            {
                if (parameter.ParameterType == typeof(ItemDrop.ItemData))
                {
                    yield return method;
                    break;
                }
            }
        }
    }

    private static bool Prefix(Inventory __instance, object[] __args, ref bool __result)
    {
        // During loads, and for any other inventory, the original method runs untouched. This lets
        // saved chest contents load.
        if (TreasureChestFilter.IsInventoryLoading() || !TreasureChestFilter.IsTreasureChest(__instance))
        {
            return true;
        }

        // The first disallowed ItemData argument skips the original, and the call reports false.
        // If none is found, the original runs.
        foreach (var argument in __args)
        {
            if (argument is ItemDrop.ItemData item && !TreasureChestFilter.IsAllowed(item))
            {
                __result = false;
                return false;
            }
        }

        return true;
    }
}
