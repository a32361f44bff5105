// Stand-in for Jotunn, the Valheim modding library: its GUI, prefab, item and piece managers as this plug-in uses
// them. Not the real library.
using System;
using System.Collections.Generic;
using System.Linq;
using Jotunn.Configs;
using Jotunn.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Jotunn
{
    public static class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }
}

namespace Jotunn.Utils
{
    /// <summary>
    /// Only the value the plug-in uses is declared; Jotunn's enum has more, such as NotEnforced.
    /// </summary>
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod = 2
    }

    public enum VersionStrictness
    {
        Minor = 2
    }

    /// <summary>
    /// Only stored here; Jotunn uses it to compare mod and version between client and server on
    /// connecting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetworkCompatibilityAttribute : Attribute
    {
        public NetworkCompatibilityAttribute(CompatibilityLevel enforceMod, VersionStrictness enforceVersion)
        {
            EnforceModOnClients = enforceMod;
            EnforceSameVersion = enforceVersion;
        }

        public CompatibilityLevel EnforceModOnClients { get; }
        public VersionStrictness EnforceSameVersion { get; }
    }
}

namespace Jotunn.Configs
{
    public sealed class RequirementConfig
    {
        public RequirementConfig(string item, int amount)
        {
            Item = item;
            Amount = amount;
        }

        public string Item { get; }
        public int Amount { get; }
    }

    public sealed class PieceConfig
    {
        public string Name { get; set; }
        public string PieceTable { get; set; }
        public RequirementConfig[] Requirements { get; set; } = Array.Empty<RequirementConfig>();
    }
}

namespace Jotunn.Entities
{
    public sealed class CustomItem
    {
        public CustomItem(GameObject itemPrefab, bool fixReference)
        {
            ItemPrefab = itemPrefab;
        }

        public GameObject ItemPrefab { get; }
    }

    public sealed class CustomPiece
    {
        public CustomPiece(GameObject piecePrefab, bool fixReference, PieceConfig pieceConfig)
        {
            PiecePrefab = piecePrefab;
            Piece = piecePrefab.GetComponent<Piece>() ?? piecePrefab.AddComponent<Piece>();
            Piece.m_name = pieceConfig.Name ?? Piece.m_name;
            PieceTable = pieceConfig.PieceTable;
            Requirements = pieceConfig.Requirements;
        }

        public GameObject PiecePrefab { get; }
        public Piece Piece { get; }
        public string PieceTable { get; }
        public RequirementConfig[] Requirements { get; }
    }
}

namespace Jotunn.Managers
{
    public sealed class ItemManager
    {
        public static ItemManager Instance { get; } = new ItemManager();

        internal Dictionary<string, CustomItem> Items { get; } = new Dictionary<string, CustomItem>();

        /// <summary>
        /// A repeated prefab name replaces the earlier item and true is still returned; Jotunn logs
        /// a warning and returns false.
        /// </summary>
        public bool AddItem(CustomItem customItem)
        {
            Items[customItem.ItemPrefab.name] = customItem;
            return true;
        }
    }

    public sealed class PieceManager
    {
        public static PieceManager Instance { get; } = new PieceManager();

        internal Dictionary<string, CustomPiece> Pieces { get; } = new Dictionary<string, CustomPiece>();

        /// <summary>
        /// As with AddItem, a repeated name overwrites here, where Jotunn warns and refuses it with
        /// false.
        /// </summary>
        public bool AddPiece(CustomPiece customPiece)
        {
            Pieces[customPiece.PiecePrefab.name] = customPiece;
            return true;
        }

        public CustomPiece GetPiece(string pieceName) => Pieces.GetValueOrDefault(pieceName);
    }

    public sealed class PrefabManager
    {
        public static PrefabManager Instance { get; } = new PrefabManager();

        public static event Action OnPrefabsRegistered;

        public GameObject GetPrefab(string name)
        {
            if (ItemManager.Instance.Items.TryGetValue(name, out CustomItem item))
            {
                return item.ItemPrefab;
            }
            if (PieceManager.Instance.Pieces.TryGetValue(name, out CustomPiece piece))
            {
                return piece.PiecePrefab;
            }
            return ZNetScene.instance != null ? ZNetScene.instance.GetPrefab(name) : null;
        }

        // What Jotunn does once the game's ZNetScene has woken: the custom prefabs join it, each piece's
        // requirements are resolved to the loaded items, then OnPrefabsRegistered is raised.
        public void RegisterToZNetScene(ZNetScene scene)
        {
            scene.m_prefabs.AddRange(ItemManager.Instance.Items.Values.Select(item => item.ItemPrefab));
            foreach (CustomPiece piece in PieceManager.Instance.Pieces.Values)
            {
                piece.Piece.m_resources = piece.Requirements
                    .Select(requirement => new Piece.Requirement
                    {
                        m_resItem = scene.GetPrefab(requirement.Item)?.GetComponent<ItemDrop>(),
                        m_amount = requirement.Amount
                    })
                    .Where(requirement => requirement.m_resItem != null)
                    .ToArray();
                scene.m_prefabs.Add(piece.PiecePrefab);
            }
            OnPrefabsRegistered?.Invoke();
        }
    }

    public sealed class GUIManager
    {
        public static GUIManager Instance { get; } = new GUIManager();

        public static GameObject CustomGUIFront { get; private set; }

        public static bool InputBlocked { get; private set; }

        public static event Action OnCustomGUIAvailable;

        public Color ValheimOrange { get; } = new Color(1f, 0.631f, 0.235f);
        public Color ValheimBeige { get; } = new Color(0.996f, 0.930f, 0.756f);
        public Font AveriaSerifBold { get; } = new Font { name = "AveriaSerifLibre-Bold" };

        public static void BlockInput(bool block) => InputBlocked = block;

        // What Jotunn does when the game's GUI is (re)built: a new front layer, then OnCustomGUIAvailable.
        public void CreateCustomGUI()
        {
            UnityEngine.Object.Destroy(CustomGUIFront);
            CustomGUIFront = new GameObject("CustomGUIFront");
            OnCustomGUIAvailable?.Invoke();
        }

        /// <summary>
        /// Makes only an empty child at the local position; the anchors, size, wood panel image and
        /// dragging Jotunn sets up are ignored.
        /// </summary>
        public GameObject CreateWoodpanel(Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 position,
            float width = 0f, float height = 0f, bool draggable = true)
        {
            return CreateChild("Woodpanel", parent, position);
        }

        public GameObject CreateText(string text, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 position,
            Font font, int fontSize, Color color, bool outline, Color outlineColor, float width, float height,
            bool addContentSizeFitter)
        {
            // Sets only the string and colour; Jotunn also applies the font, size, outline and
            // layout arguments ignored here.
            GameObject label = CreateChild("Text", parent, position);
            Text component = label.AddComponent<Text>();
            component.text = text;
            component.color = color;
            return label;
        }

        public GameObject CreateButton(string text, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 position,
            float width = 0f, float height = 0f)
        {
            GameObject button = CreateChild("Button", parent, position);
            button.AddComponent<Button>();
            CreateChild("Text", button.transform, Vector2.zero).AddComponent<Text>().text = text;
            return button;
        }

        private static GameObject CreateChild(string name, Transform parent, Vector2 position)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            child.transform.localPosition = new Vector3(position.x, position.y, 0f);
            return child;
        }
    }
}
