/*
 * Checks the coin drops the plug-in adds to a CharacterDrop once a frame has run, for a creature
 * spawned from a world prefab or made as a bare GameObject, whose name picks the settings. Drops
 * renders each entry as "prefab chance min-max", so a chance setting of 60 shows as 0.60.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace PelnoVik.Tests;

public sealed class DropTests : TestWorld
{
    private static string[] Drops(GameObject creature) => creature.GetComponent<CharacterDrop>().m_drops
        .Select(drop => $"{drop.m_prefab.name} {drop.m_chance:0.00} {drop.m_amountMin}-{drop.m_amountMax}").ToArray();

    /// <summary>
    /// A bare object with a CharacterDrop, stepped one frame so the drops are in place before they
    /// are read.
    /// </summary>
    private GameObject StartCreature(string name)
    {
        var creature = new GameObject(name);
        creature.AddComponent<CharacterDrop>();
        Host.Step();
        return creature;
    }

    [Fact]
    public void StartedBossesAndMonstersCarryTheirCoinDropsFromTheSettings()
    {
        WriteSettings("[Boss Drops]\nEikthyr Copper chance = 60\nEikthyr Copper maximum amount = 7\n");
        GameObject eikthyr = Host.Spawn("Eikthyr", Vector3.zero);
        GameObject troll = Host.Spawn("Troll", Vector3.zero);
        Host.Step();

        Assert.Equal(new[] { "RWc_Lion 0.01 1-1", "RWc_Deer 0.60 1-7" }, Drops(eikthyr));
        Assert.Equal(new[] { "RWc_Deer 0.25 1-5", "RWc_Bear 0.05 1-1" }, Drops(troll));
    }

    [Fact]
    public void BossDropsSwitchedOffLeaveBossesBareButNotMonsters()
    {
        WriteSettings("[General]\nEnable boss coin drops = false\n");

        Assert.Empty(Drops(StartCreature("Eikthyr")));
        Assert.Equal(2, Drops(StartCreature("Troll")).Length);
    }

    [Fact]
    public void AChanceOfZeroAddsNothing()
    {
        WriteSettings("[Monster Drops]\nTroll Copper chance = 0\n");

        Assert.Equal(new[] { "RWc_Bear 0.05 1-1" }, Drops(StartCreature("Troll")));
    }

    [Fact]
    public void ACoinIsNeverAddedTwice()
    {
        GameObject troll = StartCreature("Troll");
        // Applying the drops again to the same component leaves it with the two entries it already
        // had.
        BossDropManager.Apply(troll.GetComponent<CharacterDrop>());

        Assert.Equal(2, Drops(troll).Length);
    }

    [Fact]
    public void TheDeepNorthBossSettingNamesThatBoss()
    {
        WriteSettings("[Boss Drops]\nDeep North boss prefab = Ashlord\n");

        Assert.Equal(5, Drops(StartCreature("Ashlord")).Length);
        // Once the setting names another prefab, a creature with the default DeepNorthBoss name
        // gets nothing.
        Assert.Empty(Drops(StartCreature("DeepNorthBoss")));
    }
}
