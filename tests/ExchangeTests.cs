/*
 * Works the three exchange windows on a table spawned at the origin. Using a table part opens the
 * panel, buttons are clicked by the start of their label, and the results are read from the status
 * line and the player's inventory. The panel's texts begin with the title, the rank line and the
 * status, and each panel has one button more than its trades: the X that closes it.
 */
using Jotunn.Managers;
using PelnoVik.Example;
using UnityEngine;
using Xunit;

namespace PelnoVik.Tests;

public sealed class ExchangeTests : TestWorld
{
    private Player _player;

    private Player Player => _player ??= Host.SpawnPlayer(new Vector3(1f, 0f, 0f));

    private Inventory Inventory => Player.GetInventory();

    private void Give(string prefab, int amount) => Inventory.AddItem(Host.Item(prefab, amount));

    [Fact]
    public void TheMaterialExchangeTradesABarForACoin()
    {
        Give("Copper", 3);
        Give("Iron", 2);
        UseTablePart(Player, Vector3.zero, "exchange_press");
        Assert.Equal("Syrino Material Exchange", PanelTexts[0]);
        Assert.Equal(4 + 1, Panel.GetComponentsInChildren<UnityEngine.UI.Button>().Length);

        Click("1 Copper Bar");

        Assert.Equal("Trade complete: received 1 Copper Coin.", Status);
        // One of the three Copper bars became one Copper Coin; the Iron was not touched.
        Assert.Equal((1, 2, 2), (Count(Inventory, "RWc_Deer"), Count(Inventory, "Copper"), Count(Inventory, "Iron")));
    }

    [Fact]
    public void ConsecutiveStatuesNearTheTableRaiseTheRankAndTheCoinsPerBar()
    {
        // Statue 1, three units from the table, and statue 2, nine units away, form an unbroken
        // run, so the rank is 1 + 2 = 3 and each bar then gives two coins.
        Host.Spawn("RWc_Statue1", new Vector3(3f, 0f, 0f));
        Host.Spawn("RWc_Statue2", new Vector3(0f, 0f, -9f));
        Give("Copper", 1);
        Give("Bronze", 1);
        UseTablePart(Player, Vector3.zero, "exchange_press");
        Assert.Equal("★ Rank 3", PanelTexts[1]);

        Click("1 Copper Bar  →  2 Copper Coins");
        Click("1 Bronze Bar  →  2 Bronze Coins");

        Assert.Equal((2, 2), (Count(Inventory, "RWc_Deer"), Count(Inventory, "RWc_Bear")));
    }

    [Fact]
    public void AStatueOutOfOrderOrOutOfRangeRaisesNothing()
    {
        // Statue 3 is in range but has no statue 1 and 2 before it, and statue 1 at eleven units
        // is too far, so the rank stays at 1.
        Host.Spawn("RWc_Statue3", new Vector3(2f, 0f, 0f));
        Host.Spawn("RWc_Statue1", new Vector3(0f, 0f, 11f));
        UseTablePart(Player, Vector3.zero, "exchange_press");

        Assert.Equal("★ Rank 1", PanelTexts[1]);
    }

    [Fact]
    public void ShortOfBarsNothingChanges()
    {
        Give("Copper", 1);
        UseTablePart(Player, Vector3.zero, "exchange_press");

        Click("1 Silver Bar");

        // A failed trade only sets the status; the Copper stack remains the single item.
        Assert.Equal("Need 1 Silver Bar; you have 0.", Status);
        Assert.Equal("Copper", Assert.Single(Inventory.GetAllItems()).m_dropPrefab.name);
        Assert.Equal(1, Count(Inventory, "Copper"));
    }

    [Fact]
    public void WithAFullInventoryTheCoinsArePlacedAtThePlayersFeet()
    {
        Give("Copper", 2);
        // Adds enough Iron, at thirty to a stack, that no slot is left for a new coin stack.
        Give("Iron", 31 * 30);
        UseTablePart(Player, Vector3.zero, "exchange_press");

        Click("1 Copper Bar");

        Assert.Equal("Trade complete. Your inventory was full, so the coins were placed at your feet.", Status);
        GameObject coin = GameObject.Find("RWc_Deer(Clone)");
        Assert.True(Vector3.Distance(coin.transform.position, Player.transform.position) < 1.5f);
        Assert.Equal((0, 1), (Count(Inventory, "RWc_Deer"), Count(Inventory, "Copper")));
    }

    [Fact]
    public void TheCoinExchangeUpgradesWithABarAndDowngrades()
    {
        Give("RWc_Wolf", 4);
        Give("BlackMetal", 1);
        UseTablePart(Player, Vector3.zero, "exchange_coins");
        Assert.Equal("Syrino Coin Exchange", PanelTexts[0]);
        Assert.Equal(ExchangeCatalog.CoinTrades.Count + 1, Panel.GetComponentsInChildren<UnityEngine.UI.Button>().Length);

        // Upgrading takes all four Silver coins and the Black Metal bar for one Gold coin;
        // downgrading then gives back only the coins.
        Click("4 Silver + 1 Black Metal Bar");
        Assert.Equal((1, 0, 0), (Count(Inventory, "RWc_Lion"), Count(Inventory, "RWc_Wolf"), Count(Inventory, "BlackMetal")));

        Click("1 Gold  →  4 Silver");
        Assert.Equal((0, 4), (Count(Inventory, "RWc_Lion"), Count(Inventory, "RWc_Wolf")));
    }

    [Fact]
    public void TheVanillaExchangeBuysCoinsWithTheGamesCoins()
    {
        Give("Coins", 49);
        UseTablePart(Player, Vector3.zero, "exchange_vanilla");
        Assert.Equal("Vanilla Coin Exchange", PanelTexts[0]);
        Assert.Equal(ExchangeCatalog.VanillaCoinTrades.Count + 1, Panel.GetComponentsInChildren<UnityEngine.UI.Button>().Length);

        Click("Purchase 10 Copper Coins");
        // Ten Copper coins cost 50 of the game's coins, so 49 fails: the shortfall is shown and
        // nothing is taken.
        Assert.Equal("Need 50 Vanilla Coins; you have 49.", Status);
        Assert.Equal((49, 0), (Count(Inventory, "Coins"), Count(Inventory, "RWc_Deer")));

        Give("Coins", 1);
        Click("Purchase 10 Copper Coins");
        Assert.Equal((0, 10), (Count(Inventory, "Coins"), Count(Inventory, "RWc_Deer")));

        Give("Coins", 125);
        // 125 more buy 25 Copper coins at the same five to one, making 35 in all.
        Click("Purchase 25 Copper Coins");
        Assert.Equal((0, 35), (Count(Inventory, "Coins"), Count(Inventory, "RWc_Deer")));
    }

    [Fact]
    public void TheWindowClosesWithItsXWithEscapeAndWhenThePlayerIsGone()
    {
        GameObject coins = UseTablePart(Player, Vector3.zero, "exchange_coins").transform.Find("exchange_coins").gameObject;
        Assert.True(GUIManager.InputBlocked);
        Click("X");
        Assert.Null(Panel);
        Assert.False(GUIManager.InputBlocked);

        Host.Use(Player, coins);
        // The panel reopened by Use closes on the frame that sees Escape held.
        Host.Step(1, KeyCode.Escape);
        Assert.Null(Panel);

        Host.Use(Player, coins);
        Host.Step();
        Assert.NotNull(Panel);
        Object.Destroy(Player.gameObject);
        // With the player destroyed, the next frame closes the panel and lifts the input block.
        Host.Step();
        Assert.Null(Panel);
        Assert.False(GUIManager.InputBlocked);
    }

    [Fact]
    public void TheWindowIsBuiltAgainWithTheGui()
    {
        GameObject coins = UseTablePart(Player, Vector3.zero, "exchange_coins").transform.Find("exchange_coins").gameObject;

        // Rebuilding the GUI drops the open panel and its input block; the next use builds a new
        // panel at once, without a frame step.
        Host.StartGui();
        Assert.Null(Panel);
        Assert.False(GUIManager.InputBlocked);

        Host.Use(Player, coins);
        Assert.Equal("Syrino Coin Exchange", PanelTexts[0]);
        Assert.True(GUIManager.InputBlocked);
    }

    [Fact]
    public void UsedBeforeTheGuiExistsThePlayerIsTold()
    {
        // A host that skips StartGui and stepping, handed to StartHost so Dispose still unloads
        // it.
        ValheimHost host = StartHost(new ValheimHost());
        host.LoadPlugin();
        host.LoadWorld();
        Player player = host.SpawnPlayer(Vector3.zero);

        host.Use(player, host.Spawn("RWc_Table", Vector3.zero).transform.Find("exchange_press").gameObject);

        Assert.Equal("Syrino exchange menu is not available yet.", player.LastMessage);
        Assert.Null(Panel);
    }
}
