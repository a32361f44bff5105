/*
 * Defines trades as data and carries them out against a player's inventory. ExchangeOption pairs
 * an output coin prefab and amount with ingredients, and ExchangeCatalog holds the three fixed
 * trade lists that the menu shows. ExchangeService.TryExecute checks its inputs and plans which
 * stacks to take from without changing anything. Only when every ingredient is covered does it
 * take the items, then add the output through Inventory methods found by reflection. Output that
 * does not fit is spawned as world objects in front of the player. Reflection is used because the
 * AddItem, RemoveItem and Changed overloads are looked up by signature, not called directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace PelnoVik
{
    /// <summary>
    /// One required input. Amount is checked against the combined stacks of every item whose prefab
    /// name appears in PrefabNames, so listing several names lets different prefabs count toward
    /// the same requirement.
    /// </summary>
    internal sealed class ExchangeIngredient
    {
        internal ExchangeIngredient(string displayName, int amount, params string[] prefabNames)
        {
            DisplayName = displayName;
            Amount = amount;
            PrefabNames = prefabNames;
        }

        internal string DisplayName { get; }
        internal int Amount { get; }
        internal IReadOnlyList<string> PrefabNames { get; }
    }

    /// <summary>
    /// One trade. OutputAmount is used directly for coin and vanilla trades, while the menu
    /// replaces it with a tier-based amount in material mode. In that mode the menu also builds the
    /// button text itself instead of using Label.
    /// </summary>
    internal sealed class ExchangeOption
    {
        internal ExchangeOption(string label, string outputPrefab, int outputAmount, params ExchangeIngredient[] ingredients)
        {
            Label = label;
            OutputPrefab = outputPrefab;
            OutputAmount = outputAmount;
            Ingredients = ingredients;
        }

        internal string Label { get; }
        internal string OutputPrefab { get; }
        internal int OutputAmount { get; }
        internal IReadOnlyList<ExchangeIngredient> Ingredients { get; }
    }

    internal static class ExchangeCatalog
    {
        /// <summary>
        /// Accepts several prefab names; Coin below is the single-prefab form.
        /// </summary>
        private static ExchangeIngredient Ingredient(string displayName, int amount, params string[] prefabNames)
        {
            return new ExchangeIngredient(displayName, amount, prefabNames);
        }

        private static ExchangeIngredient Coin(string displayName, int amount, string prefabName)
        {
            return new ExchangeIngredient(displayName, amount, prefabName);
        }

        /// <summary>
        /// Each of these trades takes one bar. The catalog's output amount of 1 is not what gets
        /// paid in material mode, because the menu replaces it with the tier amount.
        /// </summary>
        internal static readonly IReadOnlyList<ExchangeOption> MaterialTrades = new[]
        {
            new ExchangeOption("1 Copper Bar  →  1 Copper Coin", "RWc_Deer", 1, Ingredient("Copper Bar", 1, "Copper")),
            new ExchangeOption("1 Bronze Bar  →  1 Bronze Coin", "RWc_Bear", 1, Ingredient("Bronze Bar", 1, "Bronze")),
            new ExchangeOption("1 Iron Bar  →  1 Iron Coin", "RWc_Snake", 1, Ingredient("Iron Bar", 1, "Iron")),
            new ExchangeOption("1 Silver Bar  →  1 Silver Coin", "RWc_Wolf", 1, Ingredient("Silver Bar", 1, "Silver"))
        };

        /// <summary>
        /// The list order is the order of the button grid. Upgrades to the RWc_Lion and RWc_Raven
        /// outputs also need a bar as a second ingredient. Some pairs undo each other exactly, such
        /// as 5 Iron → 2 Silver and 2 Silver → 5 Iron.
        /// </summary>
        internal static readonly IReadOnlyList<ExchangeOption> CoinTrades = new[]
        {
            // Upgrades
            new ExchangeOption("5 Copper  →  1 Bronze", "RWc_Bear", 1,
                Coin("Copper Coins", 5, "RWc_Deer")),
            new ExchangeOption("10 Copper  →  1 Iron", "RWc_Snake", 1,
                Coin("Copper Coins", 10, "RWc_Deer")),
            new ExchangeOption("25 Copper  →  1 Silver", "RWc_Wolf", 1,
                Coin("Copper Coins", 25, "RWc_Deer")),
            new ExchangeOption("100 Copper + 1 Black Metal Bar  →  1 Gold", "RWc_Lion", 1,
                Coin("Copper Coins", 100, "RWc_Deer"), Ingredient("Black Metal Bar", 1, "BlackMetal")),
            new ExchangeOption("1000 Copper + 1 Flametal Bar  →  1 Mithril", "RWc_Raven", 1,
                Coin("Copper Coins", 1000, "RWc_Deer"), Ingredient("Flametal Bar", 1, "FlametalNew", "Flametal")),

            new ExchangeOption("2 Bronze  →  1 Iron", "RWc_Snake", 1,
                Coin("Bronze Coins", 2, "RWc_Bear")),
            new ExchangeOption("5 Bronze  →  1 Silver", "RWc_Wolf", 1,
                Coin("Bronze Coins", 5, "RWc_Bear")),
            new ExchangeOption("20 Bronze + 1 Black Metal Bar  →  1 Gold", "RWc_Lion", 1,
                Coin("Bronze Coins", 20, "RWc_Bear"), Ingredient("Black Metal Bar", 1, "BlackMetal")),
            new ExchangeOption("200 Bronze + 1 Flametal Bar  →  1 Mithril", "RWc_Raven", 1,
                Coin("Bronze Coins", 200, "RWc_Bear"), Ingredient("Flametal Bar", 1, "FlametalNew", "Flametal")),

            new ExchangeOption("5 Iron  →  2 Silver", "RWc_Wolf", 2,
                Coin("Iron Coins", 5, "RWc_Snake")),
            new ExchangeOption("10 Iron + 1 Black Metal Bar  →  1 Gold", "RWc_Lion", 1,
                Coin("Iron Coins", 10, "RWc_Snake"), Ingredient("Black Metal Bar", 1, "BlackMetal")),
            new ExchangeOption("100 Iron + 1 Flametal Bar  →  1 Mithril", "RWc_Raven", 1,
                Coin("Iron Coins", 100, "RWc_Snake"), Ingredient("Flametal Bar", 1, "FlametalNew", "Flametal")),

            new ExchangeOption("4 Silver + 1 Black Metal Bar  →  1 Gold", "RWc_Lion", 1,
                Coin("Silver Coins", 4, "RWc_Wolf"), Ingredient("Black Metal Bar", 1, "BlackMetal")),
            new ExchangeOption("40 Silver + 1 Flametal Bar  →  1 Mithril", "RWc_Raven", 1,
                Coin("Silver Coins", 40, "RWc_Wolf"), Ingredient("Flametal Bar", 1, "FlametalNew", "Flametal")),
            new ExchangeOption("10 Gold + 1 Flametal Bar  →  1 Mithril", "RWc_Raven", 1,
                Coin("Gold Coins", 10, "RWc_Lion"), Ingredient("Flametal Bar", 1, "FlametalNew", "Flametal")),

            // Downgrades
            new ExchangeOption("1 Mithril  →  10 Gold", "RWc_Lion", 10,
                Coin("Mithril Coin", 1, "RWc_Raven")),
            new ExchangeOption("1 Gold  →  4 Silver", "RWc_Wolf", 4,
                Coin("Gold Coin", 1, "RWc_Lion")),
            new ExchangeOption("2 Silver  →  5 Iron", "RWc_Snake", 5,
                Coin("Silver Coins", 2, "RWc_Wolf")),
            new ExchangeOption("1 Iron  →  2 Bronze", "RWc_Bear", 2,
                Coin("Iron Coin", 1, "RWc_Snake")),
            new ExchangeOption("1 Bronze  →  5 Copper", "RWc_Deer", 5,
                Coin("Bronze Coin", 1, "RWc_Bear"))
        };

        /// <summary>
        /// Every trade here costs the "Coins" prefab at a fixed price per coin within each
        /// denomination. For example, Copper is 5 each (10 for 50, 100 for 500), Bronze is 10 and
        /// Silver is 50.
        /// </summary>
        internal static readonly IReadOnlyList<ExchangeOption> VanillaCoinTrades = new[]
        {
            new ExchangeOption("Purchase 1 Copper Coin  →  5 Coins", "RWc_Deer", 1, Ingredient("Vanilla Coins", 5, "Coins")),
            new ExchangeOption("Purchase 10 Copper Coins  →  50 Coins", "RWc_Deer", 10, Ingredient("Vanilla Coins", 50, "Coins")),
            new ExchangeOption("Purchase 25 Copper Coins  →  125 Coins", "RWc_Deer", 25, Ingredient("Vanilla Coins", 125, "Coins")),
            new ExchangeOption("Purchase 100 Copper Coins  →  500 Coins", "RWc_Deer", 100, Ingredient("Vanilla Coins", 500, "Coins")),
            new ExchangeOption("Purchase 1 Bronze Coin  →  10 Coins", "RWc_Bear", 1, Ingredient("Vanilla Coins", 10, "Coins")),
            new ExchangeOption("Purchase 10 Bronze Coins  →  100 Coins", "RWc_Bear", 10, Ingredient("Vanilla Coins", 100, "Coins")),
            new ExchangeOption("Purchase 25 Bronze Coins  →  250 Coins", "RWc_Bear", 25, Ingredient("Vanilla Coins", 250, "Coins")),
            new ExchangeOption("Purchase 100 Bronze Coins  →  1000 Coins", "RWc_Bear", 100, Ingredient("Vanilla Coins", 1000, "Coins")),
            new ExchangeOption("Purchase 1 Iron Coin  →  20 Coins", "RWc_Snake", 1, Ingredient("Vanilla Coins", 20, "Coins")),
            new ExchangeOption("Purchase 10 Iron Coins  →  200 Coins", "RWc_Snake", 10, Ingredient("Vanilla Coins", 200, "Coins")),
            new ExchangeOption("Purchase 25 Iron Coins  →  500 Coins", "RWc_Snake", 25, Ingredient("Vanilla Coins", 500, "Coins")),
            new ExchangeOption("Purchase 100 Iron Coins  →  2000 Coins", "RWc_Snake", 100, Ingredient("Vanilla Coins", 2000, "Coins")),
            new ExchangeOption("Purchase 1 Silver Coin  →  50 Coins", "RWc_Wolf", 1, Ingredient("Vanilla Coins", 50, "Coins")),
            new ExchangeOption("Purchase 10 Silver Coins  →  500 Coins", "RWc_Wolf", 10, Ingredient("Vanilla Coins", 500, "Coins")),
            new ExchangeOption("Purchase 25 Silver Coins  →  1250 Coins", "RWc_Wolf", 25, Ingredient("Vanilla Coins", 1250, "Coins")),
            new ExchangeOption("Purchase 100 Silver Coins  →  5000 Coins", "RWc_Wolf", 100, Ingredient("Vanilla Coins", 5000, "Coins")),
            new ExchangeOption("Purchase 1 Gold Coin  →  200 Coins", "RWc_Lion", 1, Ingredient("Vanilla Coins", 200, "Coins")),
            new ExchangeOption("Purchase 10 Gold Coins  →  2000 Coins", "RWc_Lion", 10, Ingredient("Vanilla Coins", 2000, "Coins")),
            new ExchangeOption("Purchase 25 Gold Coins  →  5000 Coins", "RWc_Lion", 25, Ingredient("Vanilla Coins", 5000, "Coins")),
            new ExchangeOption("Purchase 1 Mithril Coin  →  5000 Coins", "RWc_Raven", 1, Ingredient("Vanilla Coins", 5000, "Coins"))
        };
    }

    internal static class ExchangeService
    {
        /// <summary>
        /// Searches public and non-public instance methods for an AddItem overload that takes only
        /// an ItemData. If none exists, this is null and AddToInventory reports zero added.
        /// </summary>
        private static readonly MethodInfo AddItemDataMethod = typeof(Inventory)
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(method => method.Name == "AddItem"
                && method.GetParameters().Length == 1
                && method.GetParameters()[0].ParameterType == typeof(ItemDrop.ItemData));

        /// <summary>
        /// The single-ItemData RemoveItem overload. If it is missing, TryExecute refuses the trade
        /// before anything is touched.
        /// </summary>
        private static readonly MethodInfo RemoveItemDataMethod = typeof(Inventory)
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(method => method.Name == "RemoveItem"
                && method.GetParameters().Length == 1
                && method.GetParameters()[0].ParameterType == typeof(ItemDrop.ItemData));

        /// <summary>
        /// Matches a Changed overload whose parameters are all bool. A parameterless overload also
        /// matches, because All is true over an empty list.
        /// </summary>
        private static readonly MethodInfo InventoryChangedMethod = typeof(Inventory)
            .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(method => method.Name == "Changed"
                && method.GetParameters().All(parameter => parameter.ParameterType == typeof(bool)));

        /// <summary>
        /// Returns false with a reason and leaves the inventory untouched on every failure path. It
        /// returns true once the ingredients are taken, even when part of the output had to be
        /// dropped on the ground.
        /// </summary>
        internal static bool TryExecute(Player player, ExchangeOption option, int outputAmount, out string message)
        {
            if (player == null || option == null)
            {
                message = "No player or trade was available.";
                return false;
            }

            GameObject outputPrefab = CurrencyRegistrar.GetCoinPrefab(option.OutputPrefab);
            ItemDrop outputDrop = outputPrefab != null ? outputPrefab.GetComponent<ItemDrop>() : null;
            if (outputDrop == null)
            {
                message = "The output coin prefab is not registered: " + option.OutputPrefab;
                return false;
            }

            Inventory inventory = player.GetInventory();
            if (inventory == null)
            {
                message = "Player inventory is unavailable.";
                return false;
            }

            // Checked before planning because a trade that cannot remove its ingredients must not
            // start.
            if (RemoveItemDataMethod == null)
            {
                message = "This Valheim version has no compatible inventory removal method.";
                return false;
            }

            // Planning is done separately so a shortfall in any ingredient is found before a
            // single item is taken.
            if (!TryBuildRemovalPlan(inventory, option, out List<Removal> removals, out message))
            {
                return false;
            }

            // The same stack can appear in more than one planned removal, so the amounts are
            // summed per stack first. The plan never reserves more than a stack holds, so the
            // total is at most m_stack: a larger stack is reduced, and an equal one is removed
            // whole.
            foreach (IGrouping<ItemDrop.ItemData, Removal> group in removals.GroupBy(removal => removal.Item))
            {
                ItemDrop.ItemData item = group.Key;
                int totalAmount = group.Sum(removal => removal.Amount);
                if (item.m_stack > totalAmount)
                {
                    // Editing the field directly does not notify the inventory, which is why
                    // NotifyInventoryChanged follows the loop.
                    item.m_stack -= totalAmount;
                }
                else
                {
                    RemoveItemDataMethod.Invoke(inventory, new object[] { item });
                }
            }

            NotifyInventoryChanged(inventory);
            // If only 6 of 10 coins fit, added is 6 and the remaining 4 are dropped. When no
            // AddItem overload was found, added is 0, so the whole output is dropped.
            int added = AddToInventory(inventory, outputDrop, outputPrefab, outputAmount);
            int remainder = outputAmount - added;
            if (remainder > 0)
            {
                DropAtPlayer(player, outputPrefab, remainder);
                message = "Trade complete. Your inventory was full, so the coins were placed at your feet.";
                return true;
            }

            string name = outputDrop.m_itemData.m_shared.m_name;
            // Appends "s" to the item's shared name for any amount other than 1.
            message = "Trade complete: received " + outputAmount + " " + name + (outputAmount == 1 ? "." : "s.");
            return true;
        }

        /// <summary>
        /// Plans greedily in inventory order. The reserved map records how much of each stack
        /// earlier ingredients have already claimed, so a later ingredient cannot count the same
        /// units twice.
        /// </summary>
        private static bool TryBuildRemovalPlan(
            Inventory inventory,
            ExchangeOption option,
            out List<Removal> removals,
            out string message)
        {
            removals = new List<Removal>();
            // A snapshot of the inventory, taken once so that every ingredient is planned against
            // the same list of stacks.
            List<ItemDrop.ItemData> allItems = inventory.GetAllItems().ToList();
            var reserved = new Dictionary<ItemDrop.ItemData, int>();

            foreach (ExchangeIngredient ingredient in option.Ingredients)
            {
                List<ItemDrop.ItemData> candidates = allItems
                    .Where(item => ingredient.PrefabNames.Contains(GetPrefabName(item), StringComparer.Ordinal))
                    .ToList();

                // Counts only the units that are still free after earlier reservations, so the
                // shortfall message shows what is actually usable.
                int available = candidates.Sum(item => item.m_stack - GetReserved(reserved, item));
                if (available < ingredient.Amount)
                {
                    message = "Need " + ingredient.Amount + " " + ingredient.DisplayName + "; you have " + available + ".";
                    return false;
                }

                // Example: 25 Copper Coins from stacks of 20 and 10 reserves 20 from the first and
                // 5 from the second, then stops.
                int remaining = ingredient.Amount;
                foreach (ItemDrop.ItemData item in candidates)
                {
                    int free = item.m_stack - GetReserved(reserved, item);
                    int amount = Math.Min(free, remaining);
                    if (amount <= 0)
                    {
                        continue;
                    }

                    reserved[item] = GetReserved(reserved, item) + amount;
                    removals.Add(new Removal { Item = item, Amount = amount });
                    remaining -= amount;
                    if (remaining == 0)
                    {
                        break;
                    }
                }
            }

            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Passes false for every bool parameter; for a parameterless overload the argument array
        /// is empty. When no overload was found it does nothing.
        /// </summary>
        private static void NotifyInventoryChanged(Inventory inventory)
        {
            if (InventoryChangedMethod == null)
            {
                return;
            }

            ParameterInfo[] parameters = InventoryChangedMethod.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = false;
            }

            InventoryChangedMethod.Invoke(inventory, args);
        }

        private static int GetReserved(Dictionary<ItemDrop.ItemData, int> reserved, ItemDrop.ItemData item)
        {
            return reserved.TryGetValue(item, out int amount) ? amount : 0;
        }

        /// <summary>
        /// Removes "(Clone)" so that instantiated items compare equal to their prefab's name. A
        /// null item or drop prefab yields an empty string, which matches none of the catalog's
        /// prefab names.
        /// </summary>
        private static string GetPrefabName(ItemDrop.ItemData item)
        {
            if (item?.m_dropPrefab == null)
            {
                return string.Empty;
            }

            return item.m_dropPrefab.name.Replace("(Clone)", string.Empty);
        }

        /// <summary>
        /// Adds a fresh copy of the template's item data as a single stack of the requested size.
        /// It returns how many units actually appeared, measured by counting before and after.
        /// </summary>
        private static int AddToInventory(Inventory inventory, ItemDrop template, GameObject prefab, int amount)
        {
            if (AddItemDataMethod == null)
            {
                return 0;
            }

            int before = CountPrefab(inventory, prefab.name);
            ItemDrop.ItemData output = template.m_itemData.Clone();
            output.m_dropPrefab = prefab;
            output.m_stack = amount;
            output.m_quality = 1;
            output.m_variant = 0;
            AddItemDataMethod.Invoke(inventory, new object[] { output });
            NotifyInventoryChanged(inventory);
            int after = CountPrefab(inventory, prefab.name);
            // The clamp keeps the result within 0..amount, so a negative or oversized difference
            // in the counts cannot distort the remainder calculation.
            return Mathf.Clamp(after - before, 0, amount);
        }

        private static int CountPrefab(Inventory inventory, string prefabName)
        {
            return inventory.GetAllItems()
                .Where(item => GetPrefabName(item).Equals(prefabName, StringComparison.Ordinal))
                .Sum(item => item.m_stack);
        }

        /// <summary>
        /// Spawns one world object per unit, 0.75 in front of the player and 0.5 up, in rows of
        /// three 0.12 apart; i=4, for example, lands at offset (0.12, 0, 0.12).
        /// </summary>
        private static void DropAtPlayer(Player player, GameObject prefab, int amount)
        {
            Vector3 origin = player.transform.position + player.transform.forward * 0.75f + Vector3.up * 0.5f;
            for (int i = 0; i < amount; i++)
            {
                Vector3 offset = new Vector3((i % 3) * 0.12f, 0f, (i / 3) * 0.12f);
                UnityEngine.Object.Instantiate(prefab, origin + offset, Quaternion.identity);
            }
        }

        /// <summary>
        /// One planned take: Amount units from the stack Item, recorded during planning and applied
        /// only after the whole plan succeeds.
        /// </summary>
        private sealed class Removal
        {
            internal ItemDrop.ItemData Item;
            internal int Amount;
        }
    }
}
