/*
 * Checks the six coin items, the trader value each coin carries, and the table, chest and seven
 * statue pieces, reading them back from the host's scene and from Jotunn's PieceManager. The host
 * starts lazily and the plug-in reads its settings as it loads, so tests that write settings do so
 * before they first touch Host. Piece costs are compared as "prefab amount" strings built by
 * Costs.
 */
using System.Linq;
using Jotunn.Entities;
using Jotunn.Managers;
using UnityEngine;
using Xunit;

namespace PelnoVik.Tests;

public sealed class CoinAndPieceTests : TestWorld
{
    private static readonly (string Prefab, string Name, int Value)[] Coins =
    {
        ("RWc_Deer", "Copper Coin", 5), ("RWc_Bear", "Bronze Coin", 10), ("RWc_Snake", "Iron Coin", 20),
        ("RWc_Wolf", "Silver Coin", 50), ("RWc_Lion", "Gold Coin", 200), ("RWc_Raven", "Mithril Coin", 5000)
    };

    [Fact]
    public void TheSixCoinsAreItemsWithTheirNamesFoundByGetCoinPrefab()
    {
        // Reading Host starts the world; GetCoinPrefab is static and would otherwise run before
        // anything is loaded.
        _ = Host;
        foreach ((string prefab, string name, int _) in Coins)
        {
            GameObject coin = CurrencyRegistrar.GetCoinPrefab(prefab);
            Assert.Same(Host.Scene.GetPrefab(prefab), coin);
            Assert.Equal(name, coin.GetComponent<ItemDrop>().m_itemData.m_shared.m_name);
        }
        // The game's own coin prefab is not one of the six, so it gives null.
        Assert.Null(CurrencyRegistrar.GetCoinPrefab("Coins"));
    }

    [Fact]
    public void TraderValuesFollowTheSettingWhileRunning()
    {
        _ = Host;
        // Reads m_value afresh on every call, so a change to the setting shows without reloading.
        int[] Values() => Coins.Select(coin => Host.Scene.GetPrefab(coin.Prefab).GetComponent<ItemDrop>().m_itemData.m_shared.m_value).ToArray();

        Assert.Equal(Coins.Select(coin => coin.Value), Values());
        // With sales switched off, every coin's value drops to 0; switching them back restores 5,
        // 10, 20, 50, 200 and 5000.
        CurrencyConfig.AllowTraderSales.Value = false;
        Assert.All(Values(), value => Assert.Equal(0, value));
        CurrencyConfig.AllowTraderSales.Value = true;
        Assert.Equal(Coins.Select(coin => coin.Value), Values());
    }

    [Fact]
    public void TableAndChestAreHammerPiecesWithCostsFromTheSettings()
    {
        // The table's second pair, [Iron][x], has no number, so it is logged and dropped, leaving
        // Coins 40 as the only cost.
        WriteSettings("[Building]\nTable build cost = [Coins][40][Iron][x]\n");

        CustomPiece table = PieceManager.Instance.GetPiece(Host.Scene.GetPrefab("RWc_Table").name);
        CustomPiece chest = PieceManager.Instance.GetPiece("RWc_Chest");
        Assert.Equal(("Hammer", "PelnoVik Table"), (table.PieceTable, table.Piece.m_name));
        Assert.Equal(("Hammer", "PelnoVik Chest"), (chest.PieceTable, chest.Piece.m_name));
        Assert.NotNull(table.PiecePrefab.GetComponent<CraftingStation>());
        Assert.Equal(new[] { "Coins 40" }, Costs(table.Piece));
        // No chest cost is written, so the default applies: one each of the four lowest coins.
        Assert.Equal(new[] { "RWc_Deer 1", "RWc_Bear 1", "RWc_Snake 1", "RWc_Wolf 1" }, Costs(chest.Piece));
        Assert.Contains(Host.Log, entry => entry.Data.ToString().Contains("'[Iron][x]' is not in [Prefab][Amount] format"));
    }

    [Fact]
    public void EachStatueCarriesItsTierAndCost()
    {
        // Index is tier - 1: statue 5 costs 5 Gold, statue 6 costs 10 Gold and statue 7 costs one
        // Mithril coin.
        string[] costs = { "RWc_Deer 10", "RWc_Bear 10", "RWc_Snake 10", "RWc_Wolf 10", "RWc_Lion 5", "RWc_Lion 10", "RWc_Raven 1" };
        for (int tier = 1; tier <= 7; tier++)
        {
            CustomPiece statue = PieceManager.Instance.GetPiece(Host.Scene.GetPrefab("RWc_Statue" + tier).name);
            Assert.Equal("Hammer", statue.PieceTable);
            Assert.Equal(tier, statue.PiecePrefab.GetComponent<StatueUpgradeMarker>().Tier);
            Assert.Equal(new[] { costs[tier - 1] }, Costs(statue.Piece));
        }
    }

    [Fact]
    public void EachPieceTakesThePlaceEffectOfTheWoodChest()
    {
        EffectList effect = Host.Scene.GetPrefab("piece_chest_wood").GetComponent<Piece>().m_placeEffect;
        string[] pieces = { "RWc_Table", "RWc_Chest", "RWc_Statue1", "RWc_Statue7" };
        Assert.All(pieces, name => Assert.Same(effect, Host.Scene.GetPrefab(name).GetComponent<Piece>().m_placeEffect));
    }

    private static string[] Costs(Piece piece) =>
        piece.m_resources.Select(resource => resource.m_resItem.name + " " + resource.m_amount).ToArray();
}
