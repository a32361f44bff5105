/*
 * Runs a single in-game trading panel, built once through Jotunn's GUIManager and reused, that
 * lists exchange trades for one of three modes and passes clicks to ExchangeService. Show stores
 * the player, crafting station and mode in static fields, rebuilds the trade buttons and blocks
 * game input. Close hides the panel and clears that state. Tick is expected to be called every
 * frame so Escape, or a lost player, closes the menu. When the custom GUI layer is recreated,
 * OnCustomGUIAvailable throws the old panel away and builds a new one.
 */
using System;
using System.Collections.Generic;
using Jotunn.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace PelnoVik
{
    internal static class ExchangeMenu
    {
        private static GameObject _panel;
        private static Text _title;
        private static Text _subtitle;
        private static Text _status;
        private static readonly List<GameObject> TradeButtons = new List<GameObject>();
        private static Player _player;
        private static CraftingStation _tableStation;
        private static ExchangeMenuMode _mode;
        private static bool _isOpen;

        /// <summary>
        /// Releases the input block only when the menu was open, so it matches the BlockInput(true)
        /// call in Show before the panel is replaced.
        /// </summary>
        internal static void OnCustomGUIAvailable()
        {
            if (_isOpen)
            {
                GUIManager.BlockInput(false);
            }

            if (_panel != null)
            {
                UnityEngine.Object.Destroy(_panel);
            }

            _isOpen = false;
            _player = null;
            _tableStation = null;
            CreateGui();
        }

        internal static void Show(ExchangeMenuMode mode, Player player, CraftingStation tableStation)
        {
            if (_panel == null)
            {
                CreateGui();
            }

            // CreateGui returns without building anything while GUIManager or its front canvas is
            // missing, so the panel can still be null here.
            if (_panel == null)
            {
                player?.Message(MessageHud.MessageType.Center, "Syrino exchange menu is not available yet.");
                return;
            }

            _player = player;
            _tableStation = tableStation;
            // _mode must be set before Populate, because GetTradeLabel reads _mode rather than the
            // argument when it builds the button labels.
            _mode = mode;
            Populate(mode);
            _status.text = "Select a trade. Materials are taken from your inventory.";
            _status.color = Color.white;
            _panel.SetActive(true);
            _isOpen = true;
            GUIManager.BlockInput(true);
        }

        internal static void Close()
        {
            if (_panel != null)
            {
                _panel.SetActive(false);
            }

            if (_isOpen)
            {
                GUIManager.BlockInput(false);
            }

            _player = null;
            _tableStation = null;
            _isOpen = false;
        }

        internal static void Tick()
        {
            if (!_isOpen)
            {
                return;
            }

            // A null player means Close already ran or Show was given no player; both cases end
            // the session.
            if (_player == null || UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }

        private static void CreateGui()
        {
            if (GUIManager.Instance == null || GUIManager.CustomGUIFront == null)
            {
                return;
            }

            // A 980×760 panel centred on the screen; it stays hidden until Show activates it.
            _panel = GUIManager.Instance.CreateWoodpanel(
                GUIManager.CustomGUIFront.transform,
                new Vector2(0.5f, 0.5f),
                new Vector2(0.5f, 0.5f),
                Vector2.zero,
                980,
                760,
                draggable: false);
            _panel.name = "PelnoVikExchangePanel";
            _panel.SetActive(false);

            // Texts are anchored to the panel's top centre, so negative y moves them down; the
            // status line at -706 sits near the bottom edge of the 760-high panel.
            _title = CreateText(string.Empty, new Vector2(0f, -42f), 30, GUIManager.Instance.ValheimOrange, 850f, 45f);
            _subtitle = CreateText(string.Empty, new Vector2(0f, -82f), 18, GUIManager.Instance.ValheimBeige, 850f, 35f);
            _status = CreateText(string.Empty, new Vector2(0f, -706f), 17, Color.white, 880f, 38f);

            // Measured from the panel centre, (445, 340) lies just inside the top-right corner,
            // since the half-size is 490×380.
            GameObject close = GUIManager.Instance.CreateButton("X", _panel.transform, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(445f, 340f), 48f, 44f);
            close.GetComponent<Button>().onClick.AddListener(Close);
        }

        /// <summary>
        /// Relies on _panel already existing, so it is only called from CreateGui after the panel
        /// is made.
        /// </summary>
        private static Text CreateText(string value, Vector2 position, int fontSize, Color color, float width, float height)
        {
            GameObject go = GUIManager.Instance.CreateText(
                value,
                _panel.transform,
                new Vector2(0.5f, 1f),
                new Vector2(0.5f, 1f),
                position,
                GUIManager.Instance.AveriaSerifBold,
                fontSize,
                color,
                outline: true,
                Color.black,
                width,
                height,
                addContentSizeFitter: false);

            Text text = go.GetComponent<Text>();
            text.alignment = TextAnchor.MiddleCenter;
            return text;
        }

        private static void Populate(ExchangeMenuMode mode)
        {
            // Destroys the previous mode's buttons so that switching modes does not stack two sets
            // of buttons.
            foreach (GameObject button in TradeButtons)
            {
                UnityEngine.Object.Destroy(button);
            }

            TradeButtons.Clear();
            IReadOnlyList<ExchangeOption> trades;
            if (mode == ExchangeMenuMode.Materials)
            {
                int tier = StatueUpgradeManager.GetActiveTier(_tableStation);
                _title.text = "Syrino Material Exchange";
                // The active tier starts at 0, so tier 0 is shown as "Rank 1".
                _subtitle.text = $"★ Rank {tier + 1}";
                trades = ExchangeCatalog.MaterialTrades;
            }
            else if (mode == ExchangeMenuMode.Coins)
            {
                _title.text = "Syrino Coin Exchange";
                _subtitle.text = "Trade upward or break a coin into the next lower denomination";
                trades = ExchangeCatalog.CoinTrades;
            }
            else
            {
                _title.text = "Vanilla Coin Exchange";
                _subtitle.text = "Purchase Syrino coins with Valheim Coins";
                trades = ExchangeCatalog.VanillaCoinTrades;
            }

            for (int i = 0; i < trades.Count; i++)
            {
                ExchangeOption trade = trades[i];
                // In material mode the amount of coins comes from the station's tier and overrides
                // the catalog's OutputAmount; the other modes use the catalog amount as it is.
                int outputAmount = mode == ExchangeMenuMode.Materials
                    ? StatueUpgradeManager.GetMaterialOutputAmount(trade.OutputPrefab, StatueUpgradeManager.GetActiveTier(_tableStation))
                    : trade.OutputAmount;
                // Lays the buttons out in two columns with rows 53 apart: i=0 → (-235, 250), i=1 →
                // (235, 250), i=2 → (-235, 197). With 20 trades the last row lands at y = 250 -
                // 9×53 = -227.
                int column = i % 2;
                int row = i / 2;
                Vector2 position = new Vector2(column == 0 ? -235f : 235f, 250f - (row * 53f));
                GameObject button = GUIManager.Instance.CreateButton(
                    GetTradeLabel(trade, outputAmount),
                    _panel.transform,
                    new Vector2(0.5f, 0.5f),
                    new Vector2(0.5f, 0.5f),
                    position,
                    440f,
                    48f);
                // The variable trade is declared inside the loop body, so each lambda captures its
                // own option and not the last one.
                button.GetComponent<Button>().onClick.AddListener(() => Execute(trade));
                TradeButtons.Add(button);
            }
        }

        private static void Execute(ExchangeOption trade)
        {
            if (_player == null)
            {
                Close();
                return;
            }

            // Computed again at click time, so a tier change made after the menu opened still
            // applies to the trade.
            int outputAmount = _mode == ExchangeMenuMode.Materials
                ? StatueUpgradeManager.GetMaterialOutputAmount(trade.OutputPrefab, StatueUpgradeManager.GetActiveTier(_tableStation))
                : trade.OutputAmount;
            bool success = ExchangeService.TryExecute(_player, trade, outputAmount, out string message);
            _status.text = message;
            _status.color = success ? new Color(0.65f, 1f, 0.65f) : new Color(1f, 0.55f, 0.45f);
            _player.Message(MessageHud.MessageType.Center, message);
        }

        /// <summary>
        /// Catalog labels are used as written except for material trades, whose amount depends on
        /// the tier and is therefore built here.
        /// </summary>
        private static string GetTradeLabel(ExchangeOption trade, int outputAmount)
        {
            if (_mode != ExchangeMenuMode.Materials || trade.Ingredients.Count == 0)
            {
                return trade.Label;
            }

            // Maps the output prefab to a label word; any prefab not listed falls back to "Coin".
            string outputName = trade.OutputPrefab == "RWc_Deer" ? "Copper" :
                trade.OutputPrefab == "RWc_Bear" ? "Bronze" :
                trade.OutputPrefab == "RWc_Snake" ? "Iron" :
                trade.OutputPrefab == "RWc_Wolf" ? "Silver" : "Coin";
            // For example, a Copper Bar trade at amount 3 reads "1 Copper Bar  →  3 Copper Coins",
            // and at amount 1 it reads "… 1 Copper Coin".
            return $"1 {trade.Ingredients[0].DisplayName}  →  {outputAmount} {outputName}{(outputAmount == 1 ? " Coin" : " Coins")}";
        }
    }
}
