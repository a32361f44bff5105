/*
 * This is the BepInEx entry point. Awake binds configuration and loads the embedded "rwc" asset
 * bundle. When the bundle is found, Awake registers currency content and chest prefabs from it. It
 * then applies every Harmony patch in this assembly and subscribes to Jotunn's GUI-ready and
 * prefab-registered events and to the trader-sale setting. Update forwards every frame to
 * ExchangeMenu.Tick. OnDestroy removes the subscriptions, closes the menu and removes this
 * plugin's patches.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using Jotunn.Managers;
using Jotunn.Utils;
using UnityEngine;

namespace PelnoVik;

[BepInPlugin(PluginGuid, PluginName, PluginVersion)]
[BepInDependency(Jotunn.Main.ModGuid)]
[NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.Minor)]
public sealed class PelnoVikPlugin : BaseUnityPlugin
{
    public const string PluginGuid = "syrino.currency";
    public const string PluginName = "PelnoVik";
    public const string PluginVersion = "1.0.3";

    private Harmony _harmony;
    private bool _registrationEventAttached;

    internal static PelnoVikPlugin Instance { get; private set; }
    internal AssetBundle AssetBundle { get; private set; }

    internal BepInEx.Logging.ManualLogSource ModLogger => Logger;

    private void Awake()
    {
        // Set first, because helpers such as PrefabRuntimeUtility log through
        // PelnoVikPlugin.Instance.
        Instance = this;
        CurrencyConfig.Bind(Config);
        AssetBundle = LoadEmbeddedBundle("rwc");
        // A missing bundle only skips content registration. Patches and event handlers are still
        // attached, and the error is logged after them.
        if (AssetBundle != null)
        {
            CurrencyRegistrar.RegisterAll(AssetBundle);
            CurrencyChestSetup.ConfigureBundlePrefabs(AssetBundle);
        }
        _harmony = new Harmony(PluginGuid);
        _harmony.PatchAll(Assembly.GetExecutingAssembly());
        GUIManager.OnCustomGUIAvailable += ExchangeMenu.OnCustomGUIAvailable;
        PrefabManager.OnPrefabsRegistered += OnPrefabsRegistered;
        _registrationEventAttached = true;
        CurrencyConfig.AllowTraderSales.SettingChanged += OnTraderSaleSettingChanged;
        if (AssetBundle == null)
        {
            Logger.LogError("Embedded asset bundle 'rwc' was not found. " +
                            "Add the bundle file named rwc beside the project before building.");
        }
    }

    private void OnDestroy()
    {
        if (_registrationEventAttached)
        {
            // Unsubscribes only if Awake reached the subscription, so a partial Awake does not
            // leave a mismatched removal.
            PrefabManager.OnPrefabsRegistered -= OnPrefabsRegistered;
        }
        GUIManager.OnCustomGUIAvailable -= ExchangeMenu.OnCustomGUIAvailable;
        CurrencyConfig.AllowTraderSales.SettingChanged -= OnTraderSaleSettingChanged;
        ExchangeMenu.Close();
        // Removes only patches registered under this plugin's Harmony id.
        _harmony?.UnpatchAll(PluginGuid);
    }

    private void Update()
    {
        ExchangeMenu.Tick();
    }

    /// <summary>
    /// Runs after Jotunn has registered prefabs. From there it configures chests, refreshes piece
    /// effects and applies boss drops to the loaded boss prefabs.
    /// </summary>
    private void OnPrefabsRegistered()
    {
        CurrencyChestSetup.ConfigureRegisteredPrefabs();
        CurrencyRegistrar.RefreshPieceEffects();
        BossDropManager.ApplyToLoadedBossPrefabs();
    }

    /// <summary>
    /// Recomputes trader values whenever AllowTraderSales changes at runtime, without a restart.
    /// </summary>
    private void OnTraderSaleSettingChanged(object sender, System.EventArgs eventArgs)
    {
        CurrencyRegistrar.RefreshTraderValues();
    }

    private AssetBundle LoadEmbeddedBundle(string expectedName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        // Takes the first resource whose name is exactly "rwc" or ends in ".rwc", ignoring case.
        // For example, a resource named "PelnoVik.rwc" matches.
        var resourceName = assembly.GetManifestResourceNames()
            .FirstOrDefault(name =>
                name.EndsWith("." + expectedName, System.StringComparison.OrdinalIgnoreCase) ||
                name.Equals(expectedName, System.StringComparison.OrdinalIgnoreCase));
        if (resourceName == null)
        {
            return null;
        }

        using var stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
        {
            return null;
        }

        // AssetBundle.LoadFromMemory takes a byte array, so the whole resource stream is copied
        // into memory first.
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        return AssetBundle.LoadFromMemory(memory.ToArray());
    }
}
