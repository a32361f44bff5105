// Stand-in for Valheim's game classes that the plug-in uses: the prefab scene, items and inventories, containers,
// players, crafting stations, pieces and creature drops. Not the real game. The methods that the plug-in patches
// with Harmony are kept from inlining so that the patches reach every caller.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public interface Hoverable
{
    string GetHoverText();
    string GetHoverName();
}

public interface Interactable
{
    bool Interact(Humanoid user, bool hold, bool alt);
    bool UseItem(Humanoid user, ItemDrop.ItemData item);
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;

    public List<GameObject> m_prefabs = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetPrefab(string name) => m_prefabs.Find(prefab => prefab.name == name);
}

public class ZNetView : MonoBehaviour
{
    public bool m_persistent;
    public bool m_syncInitialScale;
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    [Serializable]
    public class ItemData
    {
        public int m_stack = 1;
        public int m_quality = 1;
        public int m_variant;
        public SharedData m_shared = new SharedData();

        [NonSerialized]
        public GameObject m_dropPrefab;

        public ItemData Clone() => (ItemData)MemberwiseClone();
    }

    [Serializable]
    public class SharedData
    {
        public string m_name = string.Empty;
        public int m_maxStackSize = 1;
        public int m_value;
    }
}

public class Inventory
{
    private readonly string m_name;
    private readonly int m_width;
    private readonly int m_height;
    private readonly List<ItemDrop.ItemData> m_inventory = new List<ItemDrop.ItemData>();

    public Action m_onChanged;

    public Inventory(string name, int w, int h)
    {
        m_name = name;
        m_width = w;
        m_height = h;
    }

    public string GetName() => m_name;

    public int GetWidth() => m_width;

    public int GetHeight() => m_height;

    public List<ItemDrop.ItemData> GetAllItems() => m_inventory;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanAddItem(ItemDrop.ItemData item, int stack = -1)
    {
        int freeSlots = m_width * m_height - m_inventory.Count;
        int space = freeSlots * item.m_shared.m_maxStackSize +
                    m_inventory.Where(existing => IsSameKind(existing, item))
                        .Sum(existing => Math.Max(0, item.m_shared.m_maxStackSize - existing.m_stack));
        return space >= (stack < 0 ? item.m_stack : stack);
    }

    // Tops up the stacks of the same item, then fills free slots; adds what fits and tells whether all did.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool AddItem(ItemDrop.ItemData item)
    {
        int remaining = item.m_stack;
        foreach (ItemDrop.ItemData existing in m_inventory.Where(existing => IsSameKind(existing, item)))
        {
            int moved = Math.Min(remaining, Math.Max(0, item.m_shared.m_maxStackSize - existing.m_stack));
            existing.m_stack += moved;
            remaining -= moved;
        }

        while (remaining > 0 && m_inventory.Count < m_width * m_height)
        {
            ItemDrop.ItemData part = item.Clone();
            part.m_stack = Math.Min(remaining, item.m_shared.m_maxStackSize);
            m_inventory.Add(part);
            remaining -= part.m_stack;
        }

        Changed();
        return remaining == 0;
    }

    public bool RemoveItem(ItemDrop.ItemData item)
    {
        bool removed = m_inventory.Remove(item);
        Changed();
        return removed;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool MoveItemToThis(Inventory fromInventory, ItemDrop.ItemData item)
    {
        if (!CanAddItem(item))
        {
            return false;
        }

        AddItem(item);
        fromInventory.RemoveItem(item);
        return true;
    }

    // Puts saved items back, as the game does when a world or a container is loaded.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Load(List<ItemDrop.ItemData> savedItems)
    {
        m_inventory.Clear();
        foreach (ItemDrop.ItemData item in savedItems)
        {
            AddItem(item);
        }
    }

    private void Changed()
    {
        m_onChanged?.Invoke();
    }

    private static bool IsSameKind(ItemDrop.ItemData existing, ItemDrop.ItemData item) =>
        existing.m_shared.m_name == item.m_shared.m_name && existing.m_quality == item.m_quality;
}

public class Container : MonoBehaviour, Hoverable, Interactable
{
    public string m_name = "Container";
    public int m_width = 3;
    public int m_height = 2;

    private Inventory m_inventory;
    private bool m_inUse;

    private void Awake()
    {
        m_inventory = new Inventory(m_name, m_width, m_height);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Inventory GetInventory() => m_inventory;

    public bool IsInUse() => m_inUse;

    // The game's inventory window sets this when it shows the container and clears it when it closes.
    public void SetInUse(bool inUse) => m_inUse = inUse;

    public string GetHoverName() => m_name;

    public string GetHoverText() => m_name + "\n[<color=yellow><b>E</b></color>] Open";

    /// <summary>
    /// Opens for any user at once by marking itself in use and ignores alt; the game's container
    /// also checks the user's access before it opens.
    /// </summary>
    public bool Interact(Humanoid character, bool hold, bool alt)
    {
        if (hold)
        {
            return false;
        }

        SetInUse(true);
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item) => false;
}

public class Humanoid : MonoBehaviour
{
    private Inventory m_inventory;

    private void Awake()
    {
        m_inventory = new Inventory("Inventory", 8, 4);
    }

    public Inventory GetInventory() => m_inventory;
}

public class Player : Humanoid
{
    private CraftingStation m_currentStation;

    public string LastMessage { get; private set; }

    /// <summary>
    /// Only records the text for later reading and ignores the message type, whereas in the game
    /// this shows the text on the player's screen.
    /// </summary>
    public void Message(MessageHud.MessageType type, string msg) => LastMessage = msg;

    public void SetCraftingStation(CraftingStation station) => m_currentStation = station;

    public CraftingStation GetCurrentCraftingStation() => m_currentStation;
}

public class MessageHud
{
    public enum MessageType
    {
        Center = 2
    }
}

public class CraftingStation : MonoBehaviour, Hoverable, Interactable
{
    public string m_name = string.Empty;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverText() => m_name + "\n[<color=yellow><b>E</b></color>] Use";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverName() => m_name;

    // Opens the crafting window at this station.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Interact(Humanoid user, bool repeat, bool alt)
    {
        if (repeat || !(user is Player player))
        {
            return false;
        }

        player.SetCraftingStation(this);
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item) => false;
}

[Serializable]
public class EffectList
{
}

public class Piece : MonoBehaviour
{
    public string m_name = string.Empty;
    public Requirement[] m_resources = Array.Empty<Requirement>();
    public EffectList m_placeEffect = new EffectList();

    [Serializable]
    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount = 1;
    }
}

public class CharacterDrop : MonoBehaviour
{
    public List<Drop> m_drops = new List<Drop>();

    internal Humanoid m_character;

    // The game hooks the character's death here; the stand-in only finds the character it belongs to.
    private void Start()
    {
        m_character = GetComponent<Humanoid>();
    }

    [Serializable]
    public class Drop
    {
        public GameObject m_prefab;
        public int m_amountMin = 1;
        public int m_amountMax = 1;
        public float m_chance = 1f;
        public bool m_onePerPlayer;
        public bool m_levelMultiplier = true;
    }
}
