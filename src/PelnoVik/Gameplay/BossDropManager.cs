/*
 * Adds coin entries to creatures' drop tables according to a fixed list of rules. A Harmony
 * postfix on CharacterDrop.Start passes each spawned creature to Apply. ApplyToLoadedBossPrefabs
 * does the same for the prefabs registered in ZNetScene, so both paths end in Apply. Apply
 * rebuilds the rule list from GetRules on every call and matches the object's name against each
 * rule. It then checks the boss or monster toggle and the chance, and appends one drop per coin
 * not already in the table. Settings are read when a drop is added, so later config changes only
 * affect tables that have not yet been given that coin.
 */
using System.Collections.Generic;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace PelnoVik
{
    internal static class BossDropManager
    {
        /// <summary>
        /// Holds one drop rule: the prefab names it matches, the coin prefab it adds, its chance in
        /// percent, and an amount range that is either fixed or backed by config entries.
        /// IsBossDrop selects which of the two enable toggles gates it.
        /// </summary>
        private sealed class BossDropRule
        {
            /// <summary>
            /// Fixed single-coin boss rule: the amount is exactly 1 and the boss toggle applies.
            /// </summary>
            internal BossDropRule(string[] bossPrefabs, string coinPrefab, ConfigEntry<float> chance)
            {
                BossPrefabs = bossPrefabs;
                CoinPrefab = coinPrefab;
                ChanceConfig = chance;
                AmountMin = 1;
                AmountMax = 1;
                IsBossDrop = true;
            }

            /// <summary>
            /// Fixed amount range, with the caller choosing the toggle, as in the FallenValkyrie
            /// gold rule (1 to 1, monster toggle).
            /// </summary>
            internal BossDropRule(string[] bossPrefabs, string coinPrefab, ConfigEntry<float> chance, int amountMin, int amountMax, bool isBossDrop)
            {
                BossPrefabs = bossPrefabs;
                CoinPrefab = coinPrefab;
                ChanceConfig = chance;
                AmountMin = amountMin;
                AmountMax = amountMax;
                IsBossDrop = isBossDrop;
            }

            /// <summary>
            /// Amount range read from config at each call; the int AmountMin and AmountMax stay at
            /// 0 and are only used when a config entry is null.
            /// </summary>
            internal BossDropRule(string[] bossPrefabs, string coinPrefab, ConfigEntry<float> chance, ConfigEntry<int> amountMin, ConfigEntry<int> amountMax, bool isBossDrop)
            {
                BossPrefabs = bossPrefabs;
                CoinPrefab = coinPrefab;
                ChanceConfig = chance;
                AmountMinConfig = amountMin;
                AmountMaxConfig = amountMax;
                IsBossDrop = isBossDrop;
            }

            internal string[] BossPrefabs { get; }
            internal string CoinPrefab { get; }
            internal ConfigEntry<float> ChanceConfig { get; }
            internal int AmountMin { get; }
            internal int AmountMax { get; }
            internal ConfigEntry<int> AmountMinConfig { get; }
            internal ConfigEntry<int> AmountMaxConfig { get; }
            internal bool IsBossDrop { get; }

            /// <summary>
            /// Read at every call, so a config change is seen by the next Apply. The value is a
            /// percent that Apply turns into a 0..1 fraction.
            /// </summary>
            internal float GetChance()
            {
                return ChanceConfig.Value;
            }

            internal int GetAmountMin()
            {
                // The config entry wins when it is set; otherwise the fixed value from the
                // constructor is used.
                return AmountMinConfig != null ? AmountMinConfig.Value : AmountMin;
            }

            internal int GetAmountMax()
            {
                return AmountMaxConfig != null ? AmountMaxConfig.Value : AmountMax;
            }
        }

        /// <summary>
        /// Runs Apply on the prefab objects themselves rather than on spawned instances, for every
        /// name in every rule, bosses and monsters alike. Does nothing while ZNetScene.instance is
        /// null.
        /// </summary>
        internal static void ApplyToLoadedBossPrefabs()
        {
            if (ZNetScene.instance == null)
            {
                return;
            }

            foreach (BossDropRule rule in GetRules())
            {
                foreach (string bossPrefab in rule.BossPrefabs)
                {
                    // Names with no registered prefab yield null and are skipped, for example a
                    // DeepNorthBossPrefab setting that matches nothing.
                    GameObject prefab = ZNetScene.instance.GetPrefab(bossPrefab);
                    CharacterDrop characterDrop = prefab != null ? prefab.GetComponent<CharacterDrop>() : null;
                    if (characterDrop != null)
                    {
                        // Apply checks every rule, not just this one, so a creature listed in
                        // several rules gets several passes. The duplicate check in Apply keeps
                        // the same coin from being added twice.
                        Apply(characterDrop);
                    }
                }
            }
        }

        /// <summary>
        /// Shared entry point for the prefab pass and the Start postfix. Drops are only ever added
        /// here and never removed, so turning a toggle off does not strip coins from tables that
        /// already received them.
        /// </summary>
        internal static void Apply(CharacterDrop characterDrop)
        {
            if (characterDrop == null)
            {
                return;
            }

            // Spawned instances carry a '(Clone)' suffix; stripping it makes 'Troll(Clone)'
            // compare as 'Troll'.
            string characterName = NormalizeName(characterDrop.gameObject.name);
            foreach (BossDropRule rule in GetRules())
            {
                // Whole-name, case-insensitive match: 'greydwarf' matches the Greydwarf rule but
                // 'Greydwarf_Elite' does not, so each variant needs its own entry.
                bool matches = System.Array.Exists(rule.BossPrefabs, bossPrefab => bossPrefab.Equals(characterName, System.StringComparison.OrdinalIgnoreCase));
                // Boss rules follow EnableBossDrops and monster rules follow EnableMonsterDrops. A
                // chance of zero or less turns off a single rule.
                bool enabled = rule.IsBossDrop ? CurrencyConfig.EnableBossDrops.Value : CurrencyConfig.EnableMonsterDrops.Value;
                float chance = rule.GetChance();
                if (!matches || !enabled || chance <= 0f)
                {
                    continue;
                }

                // A coin prefab that CurrencyRegistrar cannot return is skipped rather than added
                // with a null prefab.
                GameObject coinPrefab = CurrencyRegistrar.GetCoinPrefab(rule.CoinPrefab);
                // Comparing by prefab name makes repeated calls add nothing: a second pass, or an
                // instance whose table already carries the coin, is skipped. If two rules ever
                // give one creature the same coin, the first in GetRules order wins.
                if (coinPrefab == null || characterDrop.m_drops.Exists(drop => drop.m_prefab != null && drop.m_prefab.name == coinPrefab.name))
                {
                    continue;
                }

                // The config chance is a percent, so 25 becomes 0.25 and 150 is clamped to 1. The
                // amount range comes from the rule, and m_onePerPlayer and m_levelMultiplier are
                // both set false.
                characterDrop.m_drops.Add(new CharacterDrop.Drop
                {
                    m_prefab = coinPrefab,
                    m_amountMin = rule.GetAmountMin(),
                    m_amountMax = rule.GetAmountMax(),
                    m_chance = Mathf.Clamp01(chance / 100f),
                    m_onePerPlayer = false,
                    m_levelMultiplier = false
                });
            }
        }

        /// <summary>
        /// Iterator that builds new rule objects on each enumeration, so every Apply call sees the
        /// current config, including the DeepNorth prefab name. Order only matters for the
        /// duplicate check in Apply and for the order in which entries are appended to m_drops.
        /// </summary>
        private static IEnumerable<BossDropRule> GetRules()
        {
            // A blank or whitespace setting falls back to 'DeepNorthBoss'. Any other value is
            // trimmed, so ' X ' matches a prefab named 'X'.
            string deepNorthName = string.IsNullOrWhiteSpace(CurrencyConfig.DeepNorthBossPrefab.Value)
                ? "DeepNorthBoss"
                : CurrencyConfig.DeepNorthBossPrefab.Value.Trim();

            // Gold rules for the bosses: one RWc_Lion each, gated by the boss toggle.
            yield return new BossDropRule(new[] { "Eikthyr" }, "RWc_Lion", CurrencyConfig.EikthyrGoldChance);
            yield return new BossDropRule(new[] { "gd_king" }, "RWc_Lion", CurrencyConfig.ElderGoldChance);
            yield return new BossDropRule(new[] { "Bonemass" }, "RWc_Lion", CurrencyConfig.BonemassGoldChance);
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Lion", CurrencyConfig.ModerGoldChance);
            yield return new BossDropRule(new[] { "GoblinKing" }, "RWc_Lion", CurrencyConfig.YagluthGoldChance);
            yield return new BossDropRule(new[] { "SeekerQueen" }, "RWc_Lion", CurrencyConfig.QueenGoldChance);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Lion", CurrencyConfig.FaderGoldChance);
            yield return new BossDropRule(new[] { deepNorthName }, "RWc_Lion", CurrencyConfig.DeepNorthGoldChance);
            // Only Dragon and Fader get RWc_Raven.
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Raven", CurrencyConfig.ModerMithrilChance);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Raven", CurrencyConfig.FaderMithrilChance);
            // Boss rules with configurable amounts, grouped by coin: RWc_Deer, then RWc_Bear,
            // RWc_Snake and RWc_Wolf. A boss's rules stack, so Dragon and Fader can each receive
            // up to six different coins.
            yield return new BossDropRule(new[] { "Eikthyr" }, "RWc_Deer", CurrencyConfig.EikthyrCopperChance, CurrencyConfig.EikthyrCopperAmountMin, CurrencyConfig.EikthyrCopperAmountMax, true);
            yield return new BossDropRule(new[] { "gd_king" }, "RWc_Deer", CurrencyConfig.ElderCopperChance, CurrencyConfig.ElderCopperAmountMin, CurrencyConfig.ElderCopperAmountMax, true);
            yield return new BossDropRule(new[] { "Bonemass" }, "RWc_Deer", CurrencyConfig.BonemassCopperChance, CurrencyConfig.BonemassCopperAmountMin, CurrencyConfig.BonemassCopperAmountMax, true);
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Deer", CurrencyConfig.ModerCopperChance, CurrencyConfig.ModerCopperAmountMin, CurrencyConfig.ModerCopperAmountMax, true);
            yield return new BossDropRule(new[] { "GoblinKing" }, "RWc_Deer", CurrencyConfig.YagluthCopperChance, CurrencyConfig.YagluthCopperAmountMin, CurrencyConfig.YagluthCopperAmountMax, true);
            yield return new BossDropRule(new[] { "SeekerQueen" }, "RWc_Deer", CurrencyConfig.QueenCopperChance, CurrencyConfig.QueenCopperAmountMin, CurrencyConfig.QueenCopperAmountMax, true);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Deer", CurrencyConfig.FaderCopperChance, CurrencyConfig.FaderCopperAmountMin, CurrencyConfig.FaderCopperAmountMax, true);
            yield return new BossDropRule(new[] { deepNorthName }, "RWc_Deer", CurrencyConfig.DeepNorthCopperChance, CurrencyConfig.DeepNorthCopperAmountMin, CurrencyConfig.DeepNorthCopperAmountMax, true);
            yield return new BossDropRule(new[] { "gd_king" }, "RWc_Bear", CurrencyConfig.ElderBronzeChance, CurrencyConfig.ElderBronzeAmountMin, CurrencyConfig.ElderBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "Bonemass" }, "RWc_Bear", CurrencyConfig.BonemassBronzeChance, CurrencyConfig.BonemassBronzeAmountMin, CurrencyConfig.BonemassBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Bear", CurrencyConfig.ModerBronzeChance, CurrencyConfig.ModerBronzeAmountMin, CurrencyConfig.ModerBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "GoblinKing" }, "RWc_Bear", CurrencyConfig.YagluthBronzeChance, CurrencyConfig.YagluthBronzeAmountMin, CurrencyConfig.YagluthBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "SeekerQueen" }, "RWc_Bear", CurrencyConfig.QueenBronzeChance, CurrencyConfig.QueenBronzeAmountMin, CurrencyConfig.QueenBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Bear", CurrencyConfig.FaderBronzeChance, CurrencyConfig.FaderBronzeAmountMin, CurrencyConfig.FaderBronzeAmountMax, true);
            yield return new BossDropRule(new[] { deepNorthName }, "RWc_Bear", CurrencyConfig.DeepNorthBronzeChance, CurrencyConfig.DeepNorthBronzeAmountMin, CurrencyConfig.DeepNorthBronzeAmountMax, true);
            yield return new BossDropRule(new[] { "Bonemass" }, "RWc_Snake", CurrencyConfig.BonemassIronChance, CurrencyConfig.BonemassIronAmountMin, CurrencyConfig.BonemassIronAmountMax, true);
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Snake", CurrencyConfig.ModerIronChance, CurrencyConfig.ModerIronAmountMin, CurrencyConfig.ModerIronAmountMax, true);
            yield return new BossDropRule(new[] { "GoblinKing" }, "RWc_Snake", CurrencyConfig.YagluthIronChance, CurrencyConfig.YagluthIronAmountMin, CurrencyConfig.YagluthIronAmountMax, true);
            yield return new BossDropRule(new[] { "SeekerQueen" }, "RWc_Snake", CurrencyConfig.QueenIronChance, CurrencyConfig.QueenIronAmountMin, CurrencyConfig.QueenIronAmountMax, true);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Snake", CurrencyConfig.FaderIronChance, CurrencyConfig.FaderIronAmountMin, CurrencyConfig.FaderIronAmountMax, true);
            yield return new BossDropRule(new[] { deepNorthName }, "RWc_Snake", CurrencyConfig.DeepNorthIronChance, CurrencyConfig.DeepNorthIronAmountMin, CurrencyConfig.DeepNorthIronAmountMax, true);
            yield return new BossDropRule(new[] { "Dragon" }, "RWc_Wolf", CurrencyConfig.ModerSilverChance, CurrencyConfig.ModerSilverAmountMin, CurrencyConfig.ModerSilverAmountMax, true);
            yield return new BossDropRule(new[] { "GoblinKing" }, "RWc_Wolf", CurrencyConfig.YagluthSilverChance, CurrencyConfig.YagluthSilverAmountMin, CurrencyConfig.YagluthSilverAmountMax, true);
            yield return new BossDropRule(new[] { "SeekerQueen" }, "RWc_Wolf", CurrencyConfig.QueenSilverChance, CurrencyConfig.QueenSilverAmountMin, CurrencyConfig.QueenSilverAmountMax, true);
            yield return new BossDropRule(new[] { "Fader" }, "RWc_Wolf", CurrencyConfig.FaderSilverChance, CurrencyConfig.FaderSilverAmountMin, CurrencyConfig.FaderSilverAmountMax, true);
            yield return new BossDropRule(new[] { deepNorthName }, "RWc_Wolf", CurrencyConfig.DeepNorthSilverChance, CurrencyConfig.DeepNorthSilverAmountMin, CurrencyConfig.DeepNorthSilverAmountMax, true);
            // From here on isBossDrop is false, so these rules follow EnableMonsterDrops.
            yield return new BossDropRule(new[] { "Greyling" }, "RWc_Deer", CurrencyConfig.GreylingCopperChance, CurrencyConfig.GreylingCopperAmountMin, CurrencyConfig.GreylingCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf" }, "RWc_Deer", CurrencyConfig.GreydwarfCopperChance, CurrencyConfig.GreydwarfCopperAmountMin, CurrencyConfig.GreydwarfCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf_Shaman" }, "RWc_Deer", CurrencyConfig.GreydwarfShamanCopperChance, CurrencyConfig.GreydwarfShamanCopperAmountMin, CurrencyConfig.GreydwarfShamanCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf_Elite" }, "RWc_Deer", CurrencyConfig.GreydwarfEliteCopperChance, CurrencyConfig.GreydwarfEliteCopperAmountMin, CurrencyConfig.GreydwarfEliteCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Skeleton" }, "RWc_Deer", CurrencyConfig.SkeletonCopperChance, CurrencyConfig.SkeletonCopperAmountMin, CurrencyConfig.SkeletonCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Troll" }, "RWc_Deer", CurrencyConfig.TrollCopperChance, CurrencyConfig.TrollCopperAmountMin, CurrencyConfig.TrollCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Draugr" }, "RWc_Deer", CurrencyConfig.DraugrCopperChance, CurrencyConfig.DraugrCopperAmountMin, CurrencyConfig.DraugrCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Draugr_Elite" }, "RWc_Deer", CurrencyConfig.DraugrEliteCopperChance, CurrencyConfig.DraugrEliteCopperAmountMin, CurrencyConfig.DraugrEliteCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Goblin" }, "RWc_Deer", CurrencyConfig.GoblinCopperChance, CurrencyConfig.GoblinCopperAmountMin, CurrencyConfig.GoblinCopperAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinShaman" }, "RWc_Deer", CurrencyConfig.GoblinShamanCopperChance, CurrencyConfig.GoblinShamanCopperAmountMin, CurrencyConfig.GoblinShamanCopperAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinBrute" }, "RWc_Deer", CurrencyConfig.GoblinBruteCopperChance, CurrencyConfig.GoblinBruteCopperAmountMin, CurrencyConfig.GoblinBruteCopperAmountMax, false);
            // Multi-name rule: any of the listed Dverger variants matches, and all of them share
            // one chance and amount range.
            yield return new BossDropRule(new[] { "Dverger", "DvergerAshlands", "DvergerMage", "DvergerMageFire", "DvergerMageIce", "DvergerMageSupport" }, "RWc_Deer", CurrencyConfig.DvergerCopperChance, CurrencyConfig.DvergerCopperAmountMin, CurrencyConfig.DvergerCopperAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf" }, "RWc_Bear", CurrencyConfig.GreydwarfBronzeChance, CurrencyConfig.GreydwarfBronzeAmountMin, CurrencyConfig.GreydwarfBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf_Shaman" }, "RWc_Bear", CurrencyConfig.GreydwarfShamanBronzeChance, CurrencyConfig.GreydwarfShamanBronzeAmountMin, CurrencyConfig.GreydwarfShamanBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "Greydwarf_Elite" }, "RWc_Bear", CurrencyConfig.GreydwarfEliteBronzeChance, CurrencyConfig.GreydwarfEliteBronzeAmountMin, CurrencyConfig.GreydwarfEliteBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "Troll" }, "RWc_Bear", CurrencyConfig.TrollBronzeChance, CurrencyConfig.TrollBronzeAmountMin, CurrencyConfig.TrollBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "Skeleton" }, "RWc_Bear", CurrencyConfig.SkeletonBronzeChance, CurrencyConfig.SkeletonBronzeAmountMin, CurrencyConfig.SkeletonBronzeAmountMax, false);
            // Skeleton_Poison is keyed to the RancidRemains settings.
            yield return new BossDropRule(new[] { "Skeleton_Poison" }, "RWc_Bear", CurrencyConfig.RancidRemainsBronzeChance, CurrencyConfig.RancidRemainsBronzeAmountMin, CurrencyConfig.RancidRemainsBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "Draugr" }, "RWc_Snake", CurrencyConfig.DraugrIronChance, CurrencyConfig.DraugrIronAmountMin, CurrencyConfig.DraugrIronAmountMax, false);
            yield return new BossDropRule(new[] { "Draugr_Elite" }, "RWc_Snake", CurrencyConfig.DraugrEliteIronChance, CurrencyConfig.DraugrEliteIronAmountMin, CurrencyConfig.DraugrEliteIronAmountMax, false);
            yield return new BossDropRule(new[] { "Wraith" }, "RWc_Snake", CurrencyConfig.WraithIronChance, CurrencyConfig.WraithIronAmountMin, CurrencyConfig.WraithIronAmountMax, false);
            yield return new BossDropRule(new[] { "Surtling" }, "RWc_Snake", CurrencyConfig.SurtlingIronChance, CurrencyConfig.SurtlingIronAmountMin, CurrencyConfig.SurtlingIronAmountMax, false);
            yield return new BossDropRule(new[] { "Ulv" }, "RWc_Wolf", CurrencyConfig.UlvSilverChance, CurrencyConfig.UlvSilverAmountMin, CurrencyConfig.UlvSilverAmountMax, false);
            yield return new BossDropRule(new[] { "Fenring_Cultist" }, "RWc_Wolf", CurrencyConfig.CultistSilverChance, CurrencyConfig.CultistSilverAmountMin, CurrencyConfig.CultistSilverAmountMax, false);
            yield return new BossDropRule(new[] { "Fenring" }, "RWc_Wolf", CurrencyConfig.FenringSilverChance, CurrencyConfig.FenringSilverAmountMin, CurrencyConfig.FenringSilverAmountMax, false);
            yield return new BossDropRule(new[] { "StoneGolem" }, "RWc_Wolf", CurrencyConfig.StoneGolemSilverChance, CurrencyConfig.StoneGolemSilverAmountMin, CurrencyConfig.StoneGolemSilverAmountMax, false);
            yield return new BossDropRule(new[] { "Wraith" }, "RWc_Wolf", CurrencyConfig.WraithSilverChance, CurrencyConfig.WraithSilverAmountMin, CurrencyConfig.WraithSilverAmountMax, false);
            yield return new BossDropRule(new[] { "Dverger", "DvergerAshlands", "DvergerMage", "DvergerMageFire", "DvergerMageIce", "DvergerMageSupport" }, "RWc_Wolf", CurrencyConfig.DvergerSilverChance, CurrencyConfig.DvergerSilverAmountMin, CurrencyConfig.DvergerSilverAmountMax, false);
            yield return new BossDropRule(new[] { "Goblin" }, "RWc_Snake", CurrencyConfig.GoblinIronChance, CurrencyConfig.GoblinIronAmountMin, CurrencyConfig.GoblinIronAmountMax, false);
            yield return new BossDropRule(new[] { "Goblin" }, "RWc_Bear", CurrencyConfig.GoblinBronzeChance, CurrencyConfig.GoblinBronzeAmountMin, CurrencyConfig.GoblinBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinShaman" }, "RWc_Snake", CurrencyConfig.GoblinShamanIronChance, CurrencyConfig.GoblinShamanIronAmountMin, CurrencyConfig.GoblinShamanIronAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinShaman" }, "RWc_Bear", CurrencyConfig.GoblinShamanBronzeChance, CurrencyConfig.GoblinShamanBronzeAmountMin, CurrencyConfig.GoblinShamanBronzeAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinBrute" }, "RWc_Snake", CurrencyConfig.GoblinBruteIronChance, CurrencyConfig.GoblinBruteIronAmountMin, CurrencyConfig.GoblinBruteIronAmountMax, false);
            yield return new BossDropRule(new[] { "GoblinBrute" }, "RWc_Bear", CurrencyConfig.GoblinBruteBronzeChance, CurrencyConfig.GoblinBruteBronzeAmountMin, CurrencyConfig.GoblinBruteBronzeAmountMax, false);
            // The only non-boss rule with a fixed amount: exactly one RWc_Lion, gated by the
            // monster toggle.
            yield return new BossDropRule(new[] { "FallenValkyrie" }, "RWc_Lion", CurrencyConfig.ValkyrieGoldChance, 1, 1, false);
            yield return new BossDropRule(new[] { "FallenValkyrie" }, "RWc_Wolf", CurrencyConfig.ValkyrieSilverChance, CurrencyConfig.ValkyrieSilverAmountMin, CurrencyConfig.ValkyrieSilverAmountMax, false);
            // Eight Charred prefab names share the CharredIron settings.
            yield return new BossDropRule(new[] { "Charred_Archer", "Charred_Archer_Fader", "Charred_Mage", "Charred_Melee", "Charred_Melee_Dyrnwyn", "Charred_Melee_Fader", "Charred_Twitcher", "Charred_Twitcher_Summoned" }, "RWc_Snake", CurrencyConfig.CharredIronChance, CurrencyConfig.CharredIronAmountMin, CurrencyConfig.CharredIronAmountMax, false);
        }

        /// <summary>
        /// Null becomes empty. Replace removes '(Clone)' anywhere in the name, not only at the end,
        /// and trimming happens afterwards.
        /// </summary>
        private static string NormalizeName(string value)
        {
            return (value ?? string.Empty).Replace("(Clone)", string.Empty).Trim();
        }
    }

    /// <summary>
    /// The postfix runs after the game's own CharacterDrop.Start on each instance, so Apply sees
    /// the table as Start left it.
    /// </summary>
    [HarmonyPatch(typeof(CharacterDrop), "Start")]
    internal static class CharacterDropStartPatch
    {
        private static void Postfix(CharacterDrop __instance)
        {
            BossDropManager.Apply(__instance);
        }
    }
}
