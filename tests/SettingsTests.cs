/*
 * Checks the settings file the plug-in writes: every entry appears in its section with its
 * default, saved values are read back from the file, and old default build costs are replaced on
 * load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using Xunit;

namespace PelnoVik.Tests;

public sealed class SettingsTests : TestWorld
{
    [Fact]
    public void TheFileHoldsEveryEntryWithItsDefaultInItsSection()
    {
        _ = Host;
        var saved = new Dictionary<(string, string), string>();
        string section = null;
        foreach (string line in File.ReadAllLines(SettingsPath).Where(line => line.Length > 0 && line[0] != '#'))
        {
            string[] pair = line.Split(" = ");
            if (line.StartsWith("["))
            {
                section = line.Trim('[', ']');
            }
            else
            {
                saved[(section, pair[0])] = pair[1];
            }
        }

        // Each static non-public property of CurrencyConfig is taken as a config entry; adding one
        // changes the count of 205.
        ConfigEntryBase[] entries = typeof(CurrencyConfig).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
            .Select(property => (ConfigEntryBase)property.GetValue(null)).ToArray();
        Assert.Equal(205, entries.Length);
        // Defaults are converted with the invariant culture and compared ignoring case, because a
        // bool default converts to True while BepInEx writes true.
        Assert.All(entries, entry => Assert.Equal(
            Convert.ToString(entry.DefaultValue, CultureInfo.InvariantCulture),
            saved[(entry.Definition.Section, entry.Definition.Key)], ignoreCase: true));
    }

    [Fact]
    public void AValueSavedInTheFileIsReadBack()
    {
        WriteSettings("[Building]\nChest width = 5\n[Boss Drops]\nDeep North boss prefab = Ashlord\n");
        _ = Host;

        Assert.Equal(5, CurrencyConfig.ChestWidth.Value);
        Assert.Equal("Ashlord", CurrencyConfig.DeepNorthBossPrefab.Value);
        // After load, the file still holds the saved value rather than the default.
        Assert.Contains("Chest width = 5", File.ReadAllLines(SettingsPath));
    }

    [Fact]
    public void OldDefaultBuildCostsAreReplacedByTheNewOnes()
    {
        WriteSettings("[Building]\nTable build cost = [RWc_Deer][10][RWc_Bear][5][RWc_Snake][2][RWc_Wolf][1]\n" +
                      "Chest build cost = [FineWood][10][Iron][2]\n");
        _ = Host;

        string[] lines = File.ReadAllLines(SettingsPath);
        // Both old defaults are replaced by the new ones and written back to the file.
        Assert.Contains("Table build cost = [Coins][100]", lines);
        Assert.Contains("Chest build cost = [RWc_Deer][1][RWc_Bear][1][RWc_Snake][1][RWc_Wolf][1]", lines);
    }
}
