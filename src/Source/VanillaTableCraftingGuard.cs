/*
 * Detects the currency table and blocks the vanilla CraftingStation behaviour on it. The hover
 * text and hover name become empty, and Interact reports false without running. Each patch targets
 * every overload of its method that has the matching name and return type. Stations that are not
 * the currency table run the original code unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace PelnoVik;

internal static class CurrencyTableCraftingStationGuard
{
    internal static bool IsCurrencyTable(CraftingStation station)
    {
        if (station == null)
        {
            return false;
        }

        // Walks from the station up to the scene root. It returns true at the first object named
        // "RWc_Table", ignoring "(Clone)", or at the first one holding a Piece whose m_name is
        // "PelnoVik Table".
        for (Transform current = station.transform; current != null; current = current.parent)
        {
            var name = current.gameObject.name.Replace("(Clone)", string.Empty);
            if (name == "RWc_Table")
            {
                return true;
            }

            var piece = current.GetComponent<Piece>();
            if (piece != null && piece.m_name == "PelnoVik Table")
            {
                return true;
            }
        }

        return false;
    }
}

[HarmonyPatch]
internal static class CurrencyTableCraftingStationHoverPatch
{
    private static IEnumerable<MethodBase> TargetMethods()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var method in typeof(CraftingStation).GetMethods(flags))
        {
            if (method.Name == nameof(CraftingStation.GetHoverText) &&
                method.ReturnType == typeof(string))
            {
                yield return method;
            }
        }
    }

    /// <summary>
    /// For the table, returning false skips the original and leaves an empty hover string.
    /// </summary>
    private static bool Prefix(CraftingStation __instance, ref string __result)
    {
        if (!CurrencyTableCraftingStationGuard.IsCurrencyTable(__instance))
        {
            return true;
        }

        __result = string.Empty;
        return false;
    }
}

[HarmonyPatch]
internal static class CurrencyTableCraftingStationHoverNamePatch
{
    private static IEnumerable<MethodBase> TargetMethods()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var method in typeof(CraftingStation).GetMethods(flags))
        {
            if (method.Name == nameof(CraftingStation.GetHoverName) &&
                method.ReturnType == typeof(string))
            {
                yield return method;
            }
        }
    }

    /// <summary>
    /// Blanks the hover name on the table in the same way.
    /// </summary>
    private static bool Prefix(CraftingStation __instance, ref string __result)
    {
        if (!CurrencyTableCraftingStationGuard.IsCurrencyTable(__instance))
        {
            return true;
        }

        __result = string.Empty;
        return false;
    }
}

[HarmonyPatch]
internal static class CurrencyTableCraftingStationInteractPatch
{
    private static IEnumerable<MethodBase> TargetMethods()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var method in typeof(CraftingStation).GetMethods(flags))
        {
            if (method.Name == nameof(CraftingStation.Interact) &&
                method.ReturnType == typeof(bool))
            {
                yield return method;
            }
        }
    }

    /// <summary>
    /// On the table, the original Interact is skipped and the call reports that nothing was
    /// handled.
    /// </summary>
    private static bool Prefix(CraftingStation __instance, ref bool __result)
    {
        if (!CurrencyTableCraftingStationGuard.IsCurrencyTable(__instance))
        {
            return true;
        }

        __result = false;
        return false;
    }
}
