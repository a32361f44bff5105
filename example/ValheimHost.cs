using System;
using System.Collections.Generic;
using BepInEx.Logging;
using Jotunn.Managers;
using UnityEngine;

namespace PelnoVik.Example;

// The host's part, as BepInEx, Valheim and Jotunn do it: loads the plug-in, starts a world holding the game's
// prefabs that the mod names, registers the custom prefabs, builds the GUI and steps frames. Call Start() to play.
public sealed class ValheimHost : IDisposable, ILogListener
{
    private static readonly (string Prefab, string Name, int MaxStackSize)[] GameItems =
    {
        ("Coins", "Coins", 999), ("Copper", "Copper", 30), ("Bronze", "Bronze", 30), ("Iron", "Iron", 30),
        ("Silver", "Silver", 30), ("BlackMetal", "Black metal", 30), ("FlametalNew", "Flametal", 30),
        ("Ruby", "Ruby", 50), ("Amber", "Amber", 50), ("AmberPearl", "Amber pearl", 50),
        ("SilverNecklace", "Silver necklace", 50)
    };

    private static readonly string[] Creatures =
    {
        "Eikthyr", "gd_king", "Bonemass", "Dragon", "GoblinKing", "SeekerQueen", "Fader", "DeepNorthBoss",
        "Greyling", "Greydwarf", "Greydwarf_Shaman", "Greydwarf_Elite", "Skeleton", "Skeleton_Poison", "Troll",
        "Draugr", "Draugr_Elite", "Wraith", "Surtling", "Ulv", "Fenring_Cultist", "Fenring", "StoneGolem",
        "Goblin", "GoblinShaman", "GoblinBrute", "FallenValkyrie", "Dverger", "DvergerAshlands", "DvergerMage",
        "DvergerMageFire", "DvergerMageIce", "DvergerMageSupport", "Charred_Archer", "Charred_Archer_Fader",
        "Charred_Mage", "Charred_Melee", "Charred_Melee_Dyrnwyn", "Charred_Melee_Fader", "Charred_Twitcher",
        "Charred_Twitcher_Summoned"
    };

    private readonly GameObject _prefabs = new GameObject("GamePrefabs");

    public ValheimHost()
    {
        _prefabs.SetActive(false);
        BepInEx.Logging.Logger.Listeners.Add(this);
    }

    public List<LogEventArgs> Log { get; } = new List<LogEventArgs>();

    public GameObject PluginObject { get; private set; }

    public ZNetScene Scene { get; private set; }

    public static ValheimHost Start()
    {
        var host = new ValheimHost();
        host.LoadPlugin();
        host.LoadWorld();
        host.StartGui();
        host.Step();
        return host;
    }

    // BepInEx's chainloader: the plug-in is a component on a GameObject of its own.
    public void LoadPlugin()
    {
        PluginObject = new GameObject("BepInEx_Manager");
        PluginObject.AddComponent<PelnoVikPlugin>();
    }

    // Valheim's ZNetScene with the game's prefabs, then Jotunn's registration of the custom ones.
    public void LoadWorld()
    {
        Scene = new GameObject("_NetScene").AddComponent<ZNetScene>();
        foreach ((string prefabName, string name, int maxStackSize) in GameItems)
        {
            AddItemPrefab(prefabName, name, maxStackSize);
        }

        AddPrefab("sfx_chest_open");
        AddPrefab("sfx_chest_close");
        AddPrefab("piece_chest_wood").AddComponent<Piece>().m_name = "Chest";
        foreach (string creature in Creatures)
        {
            AddPrefab(creature).AddComponent<CharacterDrop>();
        }
        PrefabManager.Instance.RegisterToZNetScene(Scene);
    }

    // Jotunn's GUI layer, (re)built as the game builds its GUI.
    public void StartGui() => GUIManager.Instance.CreateCustomGUI();

    public GameObject AddPrefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.transform.SetParent(_prefabs.transform);
        Scene.m_prefabs.Add(prefab);
        return prefab;
    }

    public GameObject AddItemPrefab(string prefabName, string name, int maxStackSize)
    {
        GameObject prefab = AddPrefab(prefabName);
        ItemDrop.ItemData item = prefab.AddComponent<ItemDrop>().m_itemData;
        item.m_shared.m_name = name;
        item.m_shared.m_maxStackSize = maxStackSize;
        item.m_dropPrefab = prefab;
        return prefab;
    }

    public void Step(int frames = 1, params KeyCode[] keysDown)
    {
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Step(0.1f, keysDown);
        }
    }

    public Player SpawnPlayer(Vector3 position)
    {
        var player = new GameObject("Player").AddComponent<Player>();
        player.transform.position = position;
        return player;
    }

    public GameObject Spawn(string prefabName, Vector3 position) =>
        UnityEngine.Object.Instantiate(Scene.GetPrefab(prefabName), position, Quaternion.identity);

    // An item of the world's prefab, as the game makes one for an inventory.
    public ItemDrop.ItemData Item(string prefabName, int amount)
    {
        ItemDrop.ItemData item = Scene.GetPrefab(prefabName).GetComponent<ItemDrop>().m_itemData.Clone();
        item.m_stack = amount;
        return item;
    }

    // The player presses the use key on the object, as the game finds what is interactable there.
    public bool Use(Player player, GameObject target) => target.GetComponentInParent<Interactable>().Interact(player, false, false);

    public void Dispose()
    {
        BepInEx.Logging.Logger.Listeners.Remove(this);
        Engine.Unload();
    }

    void ILogListener.LogEvent(object sender, LogEventArgs eventArgs) => Log.Add(eventArgs);
}
