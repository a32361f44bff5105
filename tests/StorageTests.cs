/*
 * Checks the plug-in's storage. The table's box part opens that table's own container, and chests
 * take their size from the settings and accept only coins and treasure. It also checks that the
 * chest lid swings with its sounds, that missing prefab children are logged, and that the table's
 * crafting station is hidden from the player.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace PelnoVik.Tests;

public sealed class StorageTests : TestWorld
{
    [Fact]
    public void TheTableBoxOpensTheTablesOwnStorageAndTheChestIsOfThatSize()
    {
        WriteSettings("[Building]\nChest width = 5\nChest height = 3\n");
        Player player = Host.SpawnPlayer(Vector3.zero);
        GameObject table = UseTablePart(player, Vector3.zero, "exchange_box");
        GameObject otherTable = Host.Spawn("RWc_Table", Vector3.zero);
        Inventory chest = Host.Spawn("RWc_Chest", Vector3.zero).GetComponent<Container>().GetInventory();

        Container storage = table.GetComponent<Container>();
        // Only the table that was used has its container in use, and each table has an inventory
        // of its own.
        Assert.True(storage.IsInUse());
        Assert.False(otherTable.GetComponent<Container>().IsInUse());
        Assert.NotSame(storage.GetInventory(), otherTable.GetComponent<Container>().GetInventory());
        Assert.Equal(("PelnoVik Chest", 5, 3), (storage.GetInventory().GetName(), storage.GetInventory().GetWidth(), storage.GetInventory().GetHeight()));
        Assert.Equal(("PelnoVik Chest", 5, 3), (chest.GetName(), chest.GetWidth(), chest.GetHeight()));
    }

    [Fact]
    public void TheLidSwingsOpenWhileInUseAndShutAfterWithItsSounds()
    {
        Player player = Host.SpawnPlayer(Vector3.zero);
        GameObject chest = Host.Spawn("RWc_Chest", new Vector3(2f, 0f, 0f));
        Transform lid = chest.transform.Find("LidPivot");
        Host.Step();

        Host.Use(player, chest);
        Host.Step();
        // Each step is 0.1 seconds: one frame after use the lid is partway open, and two more
        // frames bring it to -20 degrees about x.
        Assert.InRange(Quaternion.Angle(lid.localRotation, Quaternion.identity), 7f, 9f);
        Host.Step(2);
        Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.Euler(new Vector3(-20f, 0f, 0f))) < 0.1f);
        Assert.NotNull(GameObject.Find("sfx_chest_open(Clone)"));
        Assert.Null(GameObject.Find("sfx_chest_close(Clone)"));

        // Ends use directly on the container; three frames later the lid is shut and the close
        // sound has spawned.
        chest.GetComponent<Container>().SetInUse(false);
        Host.Step(3);
        Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.identity) < 0.1f);
        Assert.NotNull(GameObject.Find("sfx_chest_close(Clone)"));
    }

    [Fact]
    public void AMissingChildIsLogged()
    {
        // DestroyImmediate removes the children at once, so the second LoadWorld already sees the
        // prefabs without them.
        Object.DestroyImmediate(Host.Scene.GetPrefab("RWc_Table").transform.Find("exchange_press").gameObject);
        Object.DestroyImmediate(Host.Scene.GetPrefab("RWc_Chest").transform.Find("LidPivot").gameObject);

        Host.LoadWorld();

        Assert.Contains("RWc_Table is missing required child 'exchange_press'.", Errors);
        Assert.Contains("RWc_Chest is missing required child 'LidPivot'.", Errors);
    }

    [Fact]
    public void ACoinChestTakesOnlyCoinsAndTreasure()
    {
        Host.AddItemPrefab("Wood", "Wood", 50);
        Inventory player = Host.SpawnPlayer(Vector3.zero).GetInventory();
        Inventory chest = Host.Spawn("RWc_Chest", Vector3.zero).GetComponent<Container>().GetInventory();
        // An inventory given only the chest's name also refuses Wood, so the filter goes by the
        // inventory's name.
        var named = new Inventory("PelnoVik Chest", 2, 2);
        Assert.True(player.AddItem(Host.Item("Wood", 5)));

        Assert.False(chest.AddItem(Host.Item("Wood", 1)));
        Assert.False(chest.CanAddItem(Host.Item("Wood", 1)));
        // Moving the player's Wood in also fails, and the Wood stays in the player's inventory.
        Assert.False(chest.MoveItemToThis(player, player.GetAllItems()[0]));
        Assert.False(named.AddItem(Host.Item("Wood", 1)));
        Assert.True(chest.AddItem(Host.Item("RWc_Deer", 3)));
        // Coins and treasure such as Ruby are accepted.
        Assert.True(chest.AddItem(Host.Item("Ruby", 1)));
        Assert.Equal((5, 2), (Count(player, "Wood"), chest.GetAllItems().Count));
    }

    [Fact]
    public void SavedContentsLoadWhateverTheyHold()
    {
        Host.AddItemPrefab("Wood", "Wood", 50);
        Inventory chest = Host.Spawn("RWc_Chest", Vector3.zero).GetComponent<Container>().GetInventory();

        // Load bypasses the filter, so saved contents come back whole, while adding more Wood
        // afterwards still fails.
        chest.Load(new List<ItemDrop.ItemData> { Host.Item("Wood", 2) });

        Assert.Equal(2, Count(chest, "Wood"));
        Assert.False(chest.AddItem(Host.Item("Wood", 1)));
    }

    [Fact]
    public void TheTablesCraftingStationIsHiddenAndOthersWork()
    {
        Player player = Host.SpawnPlayer(Vector3.zero);
        CraftingStation table = Host.Spawn("RWc_Table", Vector3.zero).GetComponent<CraftingStation>();
        CraftingStation forge = new GameObject("forge").AddComponent<CraftingStation>();
        forge.m_name = "Forge";

        // The table's station shows no name or hover text and refuses use, leaving the player with
        // no current station.
        Assert.Equal((string.Empty, string.Empty, false), (table.GetHoverName(), table.GetHoverText(), table.Interact(player, false, false)));
        Assert.Null(player.GetCurrentCraftingStation());
        Assert.Equal("Forge", forge.GetHoverName());
        Assert.StartsWith("Forge\n", forge.GetHoverText());
        // An ordinary station keeps its name and hover text and becomes the player's current
        // station on use.
        Assert.True(forge.Interact(player, false, false));
        Assert.Same(forge, player.GetCurrentCraftingStation());
    }
}
