/*
 * Fixed tables for the registrar: six coins, each with its bundle prefab, display name and trader
 * value, and seven statues, each with a tier and a build cost written as [Prefab][Amount] pairs
 * naming coin prefabs.
 */
using System.Collections.Generic;

namespace PelnoVik;

internal sealed class CoinDefinition
{
    internal CoinDefinition(string prefab, string name, int value)
    {
        Prefab = prefab;
        Name = name;
        Value = value;
    }

    internal string Prefab { get; }
    internal string Name { get; }
    internal int Value { get; }
}

internal sealed class StatueDefinition
{
    internal StatueDefinition(string prefab, int tier, string buildCost)
    {
        Prefab = prefab;
        Tier = tier;
        BuildCost = buildCost;
    }

    internal string Prefab { get; }
    internal int Tier { get; }
    internal string BuildCost { get; }
}

internal static class CurrencyDefinitions
{
    /// <summary>
    /// Value becomes the coin's trader price in CurrencyRegistrar.RefreshTraderValues, or 0 when
    /// trader sales are off.
    /// </summary>
    internal static readonly IReadOnlyList<CoinDefinition> Coins = new[]
    {
        new CoinDefinition("RWc_Deer", "Copper Coin", 5),
        new CoinDefinition("RWc_Bear", "Bronze Coin", 10),
        new CoinDefinition("RWc_Snake", "Iron Coin", 20),
        new CoinDefinition("RWc_Wolf", "Silver Coin", 50),
        new CoinDefinition("RWc_Lion", "Gold Coin", 200),
        new CoinDefinition("RWc_Raven", "Mithril Coin", 5000)
    };

    /// <summary>
    /// Costs resolve only once the coin items above are registered; tier 5 asks five RWc_Lion, 5 ×
    /// 200 = 1000 in coin value, and tier 6 asks ten.
    /// </summary>
    internal static readonly IReadOnlyList<StatueDefinition> Statues = new[]
    {
        new StatueDefinition("RWc_Statue1", 1, "[RWc_Deer][10]"),
        new StatueDefinition("RWc_Statue2", 2, "[RWc_Bear][10]"),
        new StatueDefinition("RWc_Statue3", 3, "[RWc_Snake][10]"),
        new StatueDefinition("RWc_Statue4", 4, "[RWc_Wolf][10]"),
        new StatueDefinition("RWc_Statue5", 5, "[RWc_Lion][5]"),
        new StatueDefinition("RWc_Statue6", 6, "[RWc_Lion][10]"),
        new StatueDefinition("RWc_Statue7", 7, "[RWc_Raven][1]")
    };
}
