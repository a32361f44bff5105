/*
 * Sets up the table and chest prefabs after they are loaded. ConfigureBundlePrefabs works on the
 * assets in an AssetBundle and ConfigureRegisteredPrefabs on those registered with Jotunn's
 * PrefabManager, and both run the same steps. The table gets exchange components on named
 * children, a Container on its root, and a box child that forwards to that container; the chest
 * gets only a Container. Both get a lid animation on each child named LidPivot. Existing
 * components are reused, so running the steps twice does not stack them, and missing children are
 * logged as errors.
 */
using System;
using BepInEx.Configuration;
using UnityEngine;

namespace PelnoVik
{
    internal static class CurrencyChestSetup
    {
        private const string ExchangeBoxName = "exchange_box";
        private const string ExchangePressName = "exchange_press";
        private const string LidPivotName = "LidPivot";
        /// <summary>
        /// Passed unchanged to every ChestLidAnimation.Configure call.
        /// </summary>
        private const float OpenAngleX = -20f;

        internal static void ConfigureBundlePrefabs(AssetBundle bundle)
        {
            if (bundle == null)
            {
                return;
            }

            ConfigureTablePrefab(bundle.LoadAsset<GameObject>("RWc_Table"));
            ConfigureChestPrefab(bundle.LoadAsset<GameObject>("RWc_Chest"));
        }

        internal static void ConfigureRegisteredPrefabs()
        {
            ConfigureTablePrefab(Jotunn.Managers.PrefabManager.Instance.GetPrefab("RWc_Table"));
            ConfigureChestPrefab(Jotunn.Managers.PrefabManager.Instance.GetPrefab("RWc_Chest"));
        }

        /// <summary>
        /// A missing exchange_press is logged but the rest still runs. A missing exchange_box ends
        /// the method after the Container is set up, leaving no box interaction and no lid
        /// animation.
        /// </summary>
        private static void ConfigureTablePrefab(GameObject table)
        {
            if (table == null)
            {
                return;
            }

            Transform exchangeBox = PrefabRuntimeUtility.FindChildRecursive(table.transform, ExchangeBoxName);
            Transform exchangePress = PrefabRuntimeUtility.FindChildRecursive(table.transform, ExchangePressName);
            if (exchangePress == null)
            {
                PelnoVikPlugin.Instance.ModLogger.LogError("RWc_Table is missing required child 'exchange_press'.");
            }
            else
            {
                // Removes MaterialExchangeInteract from every other descendant, inactive ones
                // included, so only exchange_press carries it.
                foreach (MaterialExchangeInteract interact in table.GetComponentsInChildren<MaterialExchangeInteract>(true))
                {
                    if (interact.transform != exchangePress)
                    {
                        UnityEngine.Object.DestroyImmediate(interact);
                    }
                }

                PrefabRuntimeUtility.EnsureCollider(exchangePress.gameObject);
                if (exchangePress.GetComponent<MaterialExchangeInteract>() == null)
                {
                    exchangePress.gameObject.AddComponent<MaterialExchangeInteract>();
                }
            }

            ConfigureExchangeChild<CoinExchangeInteract>(table, "exchange_coins");
            ConfigureExchangeChild<VanillaCoinExchangeInteract>(table, "exchange_vanilla");

            // The Container lives on the table root; exchange_box only forwards to it.
            Container container = table.GetComponent<Container>() ?? table.AddComponent<Container>();
            ConfigureContainer(container);

            if (exchangeBox == null)
            {
                PelnoVikPlugin.Instance.ModLogger.LogError("RWc_Table is missing required child 'exchange_box'.");
                return;
            }

            PrefabRuntimeUtility.EnsureCollider(exchangeBox.gameObject);
            TableChestInteract interactBox = exchangeBox.GetComponent<TableChestInteract>() ?? exchangeBox.gameObject.AddComponent<TableChestInteract>();
            // Stores the root's Container on the box, so the box does not need to search the
            // hierarchy for it later.
            interactBox.Configure(container);
            // LidPivot is searched under exchange_box only, so a pivot placed elsewhere on the
            // table is not animated.
            ConfigureLidAnimation(exchangeBox.gameObject, container);
        }

        /// <summary>
        /// Shared step for the coin exchange children: it ensures a collider and adds a T component
        /// only if one is missing.
        /// </summary>
        private static void ConfigureExchangeChild<T>(GameObject table, string childName) where T : MonoBehaviour
        {
            Transform child = PrefabRuntimeUtility.FindChildRecursive(table.transform, childName);
            if (child == null)
            {
                PelnoVikPlugin.Instance.ModLogger.LogError("RWc_Table is missing required child '" + childName + "'.");
                return;
            }

            PrefabRuntimeUtility.EnsureCollider(child.gameObject);
            if (child.GetComponent<T>() == null)
            {
                child.gameObject.AddComponent<T>();
            }
        }

        private static void ConfigureChestPrefab(GameObject chest)
        {
            if (chest == null)
            {
                return;
            }

            Container container = chest.GetComponent<Container>() ?? chest.AddComponent<Container>();
            ConfigureContainer(container);
            ConfigureLidAnimation(chest, container);
        }

        private static void ConfigureContainer(Container container)
        {
            // The size is read from config once, at configuration time.
            container.m_name = "PelnoVik Chest";
            container.m_width = CurrencyConfig.ChestWidth.Value;
            container.m_height = CurrencyConfig.ChestHeight.Value;
        }

        /// <summary>
        /// Configures every transform named exactly LidPivot (ordinal, case-sensitive), including
        /// inactive ones and the root itself. The error is logged only when none is found.
        /// </summary>
        private static void ConfigureLidAnimation(GameObject animationRoot, Container container)
        {
            bool configured = false;
            foreach (Transform child in animationRoot.GetComponentsInChildren<Transform>(true))
            {
                if (!child.name.Equals(LidPivotName, StringComparison.Ordinal))
                {
                    continue;
                }

                ChestLidAnimation lidAnimation = child.GetComponent<ChestLidAnimation>() ?? child.gameObject.AddComponent<ChestLidAnimation>();
                lidAnimation.Configure(container, child, OpenAngleX);
                configured = true;
            }

            if (!configured)
            {
                PelnoVikPlugin.Instance.ModLogger.LogError(animationRoot.name + " is missing required child 'LidPivot'.");
            }
        }
    }

    /// <summary>
    /// Lets a child object act as the chest by passing hover text and interaction on to a Container
    /// elsewhere in the hierarchy.
    /// </summary>
    internal sealed class TableChestInteract : MonoBehaviour, Hoverable, Interactable
    {
        /// <summary>
        /// Serialized so the reference that Configure sets on the prefab stays with the prefab.
        /// </summary>
        [UnityEngine.SerializeField]
        private Container _container;

        internal void Configure(Container container)
        {
            _container = container;
        }

        public string GetHoverName()
        {
            Container container = ResolveContainer();
            // Without a container, fixed text is shown instead.
            return container != null ? container.GetHoverName() : "PelnoVik Chest";
        }

        public string GetHoverText()
        {
            Container container = ResolveContainer();
            return container != null ? container.GetHoverText() : "PelnoVik Chest\n[<color=yellow><b>E</b></color>] Open";
        }

        public float GetHoverOffset()
        {
            return 0f;
        }

        public bool Interact(Humanoid user, bool hold, bool alt)
        {
            Container container = ResolveContainer();
            // Returns false when no container is found.
            return container != null && container.Interact(user, hold, alt);
        }

        public bool UseItem(Humanoid user, ItemDrop.ItemData item)
        {
            Container container = ResolveContainer();
            return container != null && container.UseItem(user, item);
        }

        /// <summary>
        /// Falls back to the nearest Container on this object or its parents and caches it. If none
        /// exists, the search repeats on every call.
        /// </summary>
        private Container ResolveContainer()
        {
            if (_container == null)
            {
                _container = GetComponentInParent<Container>();
            }

            return _container;
        }
    }
}
