/*
 * Three interactable components open the exchange menu in different modes: materials, Syrino coin
 * denominations, and purchase of Syrino coins with vanilla coins. Each reports a fixed hover name
 * and prompt. Each ignores held presses and users that are not a Player. On a valid press, each
 * passes the player and the nearest CraftingStation on itself or its parents to ExchangeMenu.Show.
 * UseItem returns false on all three, so using an item on them does nothing.
 */
using UnityEngine;

namespace PelnoVik;

internal sealed class MaterialExchangeInteract : MonoBehaviour, Hoverable, Interactable
{
    public string GetHoverName()
    {
        return "Syrino Material Exchange";
    }

    public string GetHoverText()
    {
        return "Syrino Material Exchange\n[<color=yellow><b>E</b></color>] Trade materials for coins";
    }

    public float GetHoverOffset()
    {
        return 0f;
    }

    public bool Interact(Humanoid user, bool hold, bool alt)
    {
        // Repeated "hold" calls and non-player users are refused, so the menu opens once per press
        // and only for a Player.
        if (hold || !(user is Player player))
        {
            return false;
        }
        // GetComponentInParent searches this object and then its ancestors. If no CraftingStation
        // is attached anywhere up the chain, null is passed on.
        ExchangeMenu.Show(ExchangeMenuMode.Materials, player,
            GetComponentInParent<CraftingStation>());
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        return false;
    }
}

internal sealed class CoinExchangeInteract : MonoBehaviour, Hoverable, Interactable
{
    public string GetHoverName()
    {
        return "Syrino Coin Exchange";
    }

    public string GetHoverText()
    {
        return "Syrino Coin Exchange\n[<color=yellow><b>E</b></color>] Exchange coin denominations";
    }

    public float GetHoverOffset()
    {
        return 0f;
    }

    public bool Interact(Humanoid user, bool hold, bool alt)
    {
        if (hold || !(user is Player player))
        {
            return false;
        }
        // The same guard and lookup as the material exchange apply; only the menu mode differs.
        ExchangeMenu.Show(ExchangeMenuMode.Coins, player, GetComponentInParent<CraftingStation>());
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        return false;
    }
}

internal sealed class VanillaCoinExchangeInteract : MonoBehaviour, Hoverable, Interactable
{
    public string GetHoverName()
    {
        return "Vanilla Coin Exchange";
    }

    public string GetHoverText()
    {
        return "Vanilla Coin Exchange\n[<color=yellow><b>E</b></color>] Purchase Syrino coins with Valheim Coins";
    }

    public float GetHoverOffset()
    {
        return 0f;
    }

    public bool Interact(Humanoid user, bool hold, bool alt)
    {
        if (hold || !(user is Player player))
        {
            return false;
        }

        // Vanilla-coin purchases open the same menu in its third mode.
        ExchangeMenu.Show(ExchangeMenuMode.VanillaCoins, player, GetComponentInParent<CraftingStation>());
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        return false;
    }
}
