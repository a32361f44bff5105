/*
 * Serves as the base for all tests. It clears the settings file, starts the host only on the first
 * use of Host so a test can write settings before the plug-in reads them, and disposes the host
 * after each test. Its helpers find the exchange panel by name and work its buttons and texts.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using Jotunn.Managers;
using PelnoVik.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelnoVik.Tests;

// Each test starts the world afresh, from the default settings unless it writes its own.
public abstract class TestWorld : IDisposable
{
    protected static readonly string SettingsPath = Path.Combine(Paths.ConfigPath, "syrino.currency.cfg");

    private ValheimHost _host;

    protected TestWorld()
    {
        Directory.CreateDirectory(Paths.ConfigPath);
        File.Delete(SettingsPath);
    }

    protected ValheimHost Host => _host ??= ValheimHost.Start();

    protected static GameObject Panel => GameObject.Find("PelnoVikExchangePanel");

    /// <summary>
    /// Lets a test build its own host in steps; storing it means Dispose still unloads it.
    /// </summary>
    protected ValheimHost StartHost(ValheimHost host)
    {
        _host = host;
        return host;
    }

    protected static void WriteSettings(string text)
    {
        File.WriteAllText(SettingsPath, text);
    }

    protected string[] Errors => Host.Log.Where(entry => entry.Level == LogLevel.Error).Select(entry => entry.Data.ToString()).ToArray();

    protected static string[] PanelTexts => Panel.GetComponentsInChildren<Text>().Select(text => text.text).ToArray();

    /// <summary>
    /// The third text of the panel, after the title and rank lines.
    /// </summary>
    protected static string Status => Panel.GetComponentsInChildren<Text>()[2].text;

    protected static void Click(string labelStart)
    {
        // Single throws unless exactly one button label starts with the text, so labels must
        // differ in their opening words.
        Panel.GetComponentsInChildren<Button>()
            .Single(button => button.GetComponentInChildren<Text>().text.StartsWith(labelStart, StringComparison.Ordinal))
            .onClick.Invoke();
    }

    /// <summary>
    /// Adds up the stack sizes of every item whose drop prefab has that name, giving 0 when there
    /// is none.
    /// </summary>
    protected static int Count(Inventory inventory, string prefabName) =>
        inventory.GetAllItems().Where(item => item.m_dropPrefab.name == prefabName).Sum(item => item.m_stack);

    protected GameObject UseTablePart(Player player, Vector3 position, string part)
    {
        GameObject table = Host.Spawn("RWc_Table", position);
        Assert.True(Host.Use(player, table.transform.Find(part).gameObject));
        return table;
    }

    public void Dispose()
    {
        _host?.Dispose();
    }
}
