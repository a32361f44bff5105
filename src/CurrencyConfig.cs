/*
 * Holds the BepInEx settings for coin trading, coin drops and two buildable pieces as static
 * ConfigEntry properties, which stay null until Bind runs once with a ConfigFile. Bind registers
 * each entry under a section and key, and BepInEx uses that pair to load a saved value or fall
 * back to the default. Drop settings come in two shapes: a float percent chance clamped to 0–100,
 * and for most chances a pair of int minimum and maximum amounts clamped to 1–999. Three private
 * helpers build those entries so each chance and amount gets the same range and description. Right
 * after the two build-cost strings are bound, Bind replaces a few exact stored strings with the
 * current defaults.
 */
using BepInEx.Configuration;

namespace PelnoVik;

/// <summary>
/// The entries are static, so they are shared state for the whole assembly. Each property has a
/// private setter, so only Bind in this class assigns them. The null! initializer only silences
/// nullable warnings, which means reading .Value on any entry before Bind has run throws
/// NullReferenceException.
/// </summary>
internal static class CurrencyConfig
{
    /// <summary>
    /// The three General toggles. Bind gives all three a default of true.
    /// </summary>
    internal static ConfigEntry<bool> AllowTraderSales { get; private set; } = null!;
    internal static ConfigEntry<bool> EnableBossDrops { get; private set; } = null!;
    internal static ConfigEntry<bool> EnableMonsterDrops { get; private set; } = null!;
    /// <summary>
    /// These build-cost strings follow the [Prefab][Amount] form named in their descriptions. This
    /// class only stores them and never parses them, so any text, well formed or not, is kept as
    /// loaded unless it matches one of the exact strings replaced in Bind.
    /// </summary>
    internal static ConfigEntry<string> TableBuildCost { get; private set; } = null!;
    internal static ConfigEntry<string> ChestBuildCost { get; private set; } = null!;
    /// <summary>
    /// Chest grid size. BepInEx clamps each axis to 1–8, so the largest grid is 8 by 8 and the
    /// default 8 by 4 gives 32 slots.
    /// </summary>
    internal static ConfigEntry<int> ChestWidth { get; private set; } = null!;
    internal static ConfigEntry<int> ChestHeight { get; private set; } = null!;
    /// <summary>
    /// Free-text prefab name, bound in the Boss Drops section with the default DeepNorthBoss. No
    /// range or format check applies to it.
    /// </summary>
    internal static ConfigEntry<string> DeepNorthBossPrefab { get; private set; } = null!;
    /// <summary>
    /// Per-boss Gold and Mithril percent chances. For these two metals this class binds only a
    /// chance, with no minimum and maximum amount entries beside them.
    /// </summary>
    internal static ConfigEntry<float> EikthyrGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> ElderGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> BonemassGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> YagluthGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> QueenGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> DeepNorthGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerMithrilChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderMithrilChance { get; private set; } = null!;
    /// <summary>
    /// Per-boss Copper chances. Each one has a minimum and maximum amount pair declared just below,
    /// and all eight default to 40 percent.
    /// </summary>
    internal static ConfigEntry<float> EikthyrCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> ElderCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> BonemassCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> YagluthCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> QueenCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> DeepNorthCopperChance { get; private set; } = null!;
    /// <summary>
    /// Boss Copper amount bounds. Minimum and maximum are separate entries, each clamped to 1–999
    /// on its own, so a pair such as 10 and 5 is stored exactly as written.
    /// </summary>
    internal static ConfigEntry<int> EikthyrCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> EikthyrCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> ElderCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ElderCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> ModerCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ModerCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> QueenCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> QueenCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> FaderCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> FaderCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthCopperAmountMax { get; private set; } = null!;
    /// <summary>
    /// Boss Bronze, Iron and Silver chances. Bronze entries start at Elder, Iron at Bonemass and
    /// Silver at Moder, and each continues through the later bosses in the same order as the Copper
    /// list.
    /// </summary>
    internal static ConfigEntry<float> ElderBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> BonemassBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> YagluthBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> QueenBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> DeepNorthBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> BonemassIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> YagluthIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> QueenIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> DeepNorthIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> ModerSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> YagluthSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> QueenSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> FaderSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> DeepNorthSilverChance { get; private set; } = null!;
    /// <summary>
    /// Regular-monster chances. They go through BindMonsterChance into the Monster Drops section,
    /// with the same 0–100 range as boss chances but different description text.
    /// </summary>
    internal static ConfigEntry<float> GreylingCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> GreydwarfCopperChance { get; private set; } = null!;
    /// <summary>
    /// The GreydwarfElite properties are bound under keys that read Greydwarf Brute, not Elite. The
    /// key text, not this property name, is what appears in the config file.
    /// </summary>
    internal static ConfigEntry<float> GreydwarfEliteCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> TrollCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> GreydwarfBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> GreydwarfShamanBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> GreydwarfEliteBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> TrollBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> SkeletonBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> RancidRemainsBronzeChance { get; private set; } = null!;
    /// <summary>
    /// Monster Iron chances. Wraith appears here and again under Silver as two independent entries,
    /// each with its own amount pair.
    /// </summary>
    internal static ConfigEntry<float> DraugrIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> DraugrEliteIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> WraithIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> SurtlingIronChance { get; private set; } = null!;
    /// <summary>
    /// Monster Silver chances. Every one of the six has a matching Silver amount pair declared
    /// below.
    /// </summary>
    internal static ConfigEntry<float> UlvSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> CultistSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> FenringSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> StoneGolemSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> WraithSilverChance { get; private set; } = null!;
    internal static ConfigEntry<float> DvergerSilverChance { get; private set; } = null!;
    /// <summary>
    /// Each Goblin type gets three separate chances, one per metal, and each chance is an
    /// independent entry with its own amount pair.
    /// </summary>
    internal static ConfigEntry<float> GoblinIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinShamanIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinShamanBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinShamanCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinBruteIronChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinBruteBronzeChance { get; private set; } = null!;
    internal static ConfigEntry<float> GoblinBruteCopperChance { get; private set; } = null!;
    /// <summary>
    /// Valkyrie has both a Gold and a Silver chance, but only Silver is paired with amount entries
    /// further down.
    /// </summary>
    internal static ConfigEntry<float> ValkyrieGoldChance { get; private set; } = null!;
    internal static ConfigEntry<float> ValkyrieSilverChance { get; private set; } = null!;
    /// <summary>
    /// Bound under the key Ashlands Charred Iron chance, so that is the text to search for in the
    /// file.
    /// </summary>
    internal static ConfigEntry<float> CharredIronChance { get; private set; } = null!;
    /// <summary>
    /// These five Copper chances are declared after the others, but Bind binds them together with
    /// the rest of the monster Copper chances. Declaration order here does not affect loading.
    /// </summary>
    internal static ConfigEntry<float> GreydwarfShamanCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> SkeletonCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> DraugrCopperChance { get; private set; } = null!;
    internal static ConfigEntry<float> DraugrEliteCopperChance { get; private set; } = null!;
    /// <summary>
    /// The Dverger Copper entries use the key text Dverger Rogue/Mage, while DvergerSilverChance
    /// uses plain Dverger. The two metals for this monster therefore sit under differently labelled
    /// keys.
    /// </summary>
    internal static ConfigEntry<float> DvergerCopperChance { get; private set; } = null!;

    /// <summary>
    /// Monster Copper amount bounds, one minimum and one maximum for each monster Copper chance.
    /// Each bound is clamped to 1–999 independently of its partner.
    /// </summary>
    internal static ConfigEntry<int> GreylingCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreylingCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfShamanCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfShamanCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfEliteCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfEliteCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> SkeletonCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> SkeletonCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> TrollCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> TrollCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrEliteCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrEliteCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteCopperAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DvergerCopperAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DvergerCopperAmountMax { get; private set; } = null!;

    /// <summary>
    /// Boss amount bounds for Bronze, Iron and Silver, grouped by metal. Bind gives every one of
    /// them a default minimum of 1.
    /// </summary>
    internal static ConfigEntry<int> ElderBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ElderBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> ModerBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ModerBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> QueenBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> QueenBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> FaderBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> FaderBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> BonemassIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> ModerIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ModerIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> QueenIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> QueenIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> FaderIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> FaderIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> ModerSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ModerSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> YagluthSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> QueenSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> QueenSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> FaderSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> FaderSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DeepNorthSilverAmountMax { get; private set; } = null!;
    /// <summary>
    /// Monster amount bounds for Bronze, Iron and Silver. Each monster listed here has a matching
    /// chance entry above, and each pair bounds the count for that one metal only.
    /// </summary>
    internal static ConfigEntry<int> GreydwarfBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfShamanBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfShamanBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfEliteBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GreydwarfEliteBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> TrollBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> TrollBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> SkeletonBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> SkeletonBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> RancidRemainsBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> RancidRemainsBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteBronzeAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteBronzeAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrEliteIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DraugrEliteIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> WraithIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> WraithIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> SurtlingIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> SurtlingIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinShamanIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> GoblinBruteIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> CharredIronAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> CharredIronAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> UlvSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> UlvSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> CultistSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> CultistSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> FenringSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> FenringSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> StoneGolemSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> StoneGolemSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> WraithSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> WraithSilverAmountMax { get; private set; } = null!;
    internal static ConfigEntry<int> DvergerSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> DvergerSilverAmountMax { get; private set; } = null!;
    /// <summary>
    /// Valkyrie Silver is the only Valkyrie drop with amount bounds. Valkyrie Gold has a chance
    /// entry alone.
    /// </summary>
    internal static ConfigEntry<int> ValkyrieSilverAmountMin { get; private set; } = null!;
    internal static ConfigEntry<int> ValkyrieSilverAmountMax { get; private set; } = null!;

    /// <summary>
    /// Must run once, before any property is read, with the ConfigFile that should hold these
    /// settings. Each config.Bind call registers a section and key. If the file already holds a
    /// value for that pair, that value is loaded and clamped to the entry's range; otherwise the
    /// default is used. The key string is also the entry's identity in the file, so renaming a key
    /// makes the setting start from its default, and the old saved line is no longer read into this
    /// property.
    /// </summary>
    internal static void Bind(ConfigFile config)
    {
        // This is only a flag. The description speaks of selling at face value, but the entry
        // holds no prices itself.
        AllowTraderSales = config.Bind(
            "General",
            "Allow coin sales to traders",
            true,
            "When enabled, each coin can be sold to a trader for its face value. Enabled by default.");
        // The boss and monster switches are separate entries from the per-creature chances.
        // Turning one off does not change any stored chance or amount.
        EnableBossDrops = config.Bind(
            "General",
            "Enable boss coin drops",
            true,
            "Enable all configured Syrino coin drops from bosses.");
        EnableMonsterDrops = config.Bind(
            "General",
            "Enable monster coin drops",
            true,
            "Enable all configured Syrino coin drops from regular monsters.");

        // The default asks for 100 of the Coins prefab, in the [Prefab][Amount] form the
        // description names.
        TableBuildCost = config.Bind(
            "Building",
            "Table build cost",
            "[Coins][100]",
            "Build requirements in [Prefab][Amount] format.");
        // The default asks for one each of four RWc_ prefabs. The string is kept exactly as
        // written, including the order of its pairs.
        ChestBuildCost = config.Bind(
            "Building",
            "Chest build cost",
            "[RWc_Deer][1][RWc_Bear][1][RWc_Snake][1][RWc_Wolf][1]",
            "Build requirements in [Prefab][Amount] format.");
        // This check runs after Bind has returned, so Value holds what was loaded from the file. A
        // stored table cost equal to one of these three exact strings is replaced with
        // [Coins][100], and any other value is kept. String == is ordinal, so text that differs
        // only in spacing or letter case is kept too. Example: a file holding
        // [FineWood][20][Iron][5][SurtlingCore][2] matches the first test, and Value ends as
        // [Coins][100].
        if (TableBuildCost.Value == "[FineWood][20][Iron][5][SurtlingCore][2]" ||
            TableBuildCost.Value == "[RWc_Deer][10][RWc_Bear][10][RWc_Snake][10][RWc_Wolf][10]" ||
            TableBuildCost.Value == "[RWc_Deer][10][RWc_Bear][5][RWc_Snake][2][RWc_Wolf][1]")
            TableBuildCost.Value = "[Coins][100]";
        // The same replacement for the chest cost: two exact strings map to one of each RWc_
        // prefab, and any other stored text is left alone. The assignment goes through the
        // ConfigEntry Value setter, so later reads of Value return the new text.
        if (ChestBuildCost.Value == "[FineWood][10][Iron][2]" ||
            ChestBuildCost.Value == "[RWc_Deer][5][RWc_Bear][5][RWc_Snake][2][RWc_Wolf][2]")
            ChestBuildCost.Value = "[RWc_Deer][1][RWc_Bear][1][RWc_Snake][1][RWc_Wolf][1]";
        // Range 1–8. BepInEx clamps an out-of-range stored value, so a file entry of 12 reads back
        // as 8 and 0 reads back as 1.
        ChestWidth = config.Bind(
            "Building",
            "Chest width",
            8,
            new ConfigDescription("Standalone chest inventory width.", new AcceptableValueRange<int>(1, 8)));
        // The default height of 4 with the default width of 8 gives an 8 by 4 grid. Both axes
        // share the same 1–8 bound.
        ChestHeight = config.Bind(
            "Building",
            "Chest height",
            4,
            new ConfigDescription("Standalone chest inventory height.", new AcceptableValueRange<int>(1, 8)));

        // One range instance is passed to every chance entry, boss and monster alike, so changing
        // these bounds changes all of them at once. Worked example: a stored 150 clamps to 100,
        // and -5 clamps to 0.
        var range = new AcceptableValueRange<float>(0f, 100f);
        // Gold chance defaults rise boss by boss, from 1 percent for Eikthyr to 25 percent for the
        // Deep North boss.
        EikthyrGoldChance = BindChance(config, "Eikthyr Gold chance", 1f, range);
        ElderGoldChance = BindChance(config, "Elder Gold chance", 2f, range);
        BonemassGoldChance = BindChance(config, "Bonemass Gold chance", 5f, range);
        ModerGoldChance = BindChance(config, "Moder Gold chance", 10f, range);
        YagluthGoldChance = BindChance(config, "Yagluth Gold chance", 12f, range);
        QueenGoldChance = BindChance(config, "Queen Gold chance", 15f, range);
        FaderGoldChance = BindChance(config, "Fader Gold chance", 20f, range);
        DeepNorthGoldChance = BindChance(config, "Deep North boss Gold chance", 25f, range);
        // Mithril is bound only for Moder and Fader, at 1 and 5 percent.
        ModerMithrilChance = BindChance(config, "Moder Mithril chance", 1f, range);
        FaderMithrilChance = BindChance(config, "Fader Mithril chance", 5f, range);
        // Every boss Copper chance defaults to 40 percent. The difference between bosses comes
        // from the amount ranges that follow.
        EikthyrCopperChance = BindChance(config, "Eikthyr Copper chance", 40f, range);
        ElderCopperChance = BindChance(config, "Elder Copper chance", 40f, range);
        BonemassCopperChance = BindChance(config, "Bonemass Copper chance", 40f, range);
        ModerCopperChance = BindChance(config, "Moder Copper chance", 40f, range);
        YagluthCopperChance = BindChance(config, "Yagluth Copper chance", 40f, range);
        QueenCopperChance = BindChance(config, "Queen Copper chance", 40f, range);
        FaderCopperChance = BindChance(config, "Fader Copper chance", 40f, range);
        DeepNorthCopperChance = BindChance(config, "Deep North boss Copper chance", 40f, range);
        // BindAmount takes the section from the caller, and boss amounts pass Boss Drops so they
        // sit beside the boss chances. Default ranges widen per boss, from Eikthyr at 1–3 up to
        // Fader and the Deep North boss at 15–20.
        EikthyrCopperAmountMin = BindAmount(config, "Boss Drops", "Eikthyr Copper minimum amount", 1);
        EikthyrCopperAmountMax = BindAmount(config, "Boss Drops", "Eikthyr Copper maximum amount", 3);
        ElderCopperAmountMin = BindAmount(config, "Boss Drops", "Elder Copper minimum amount", 1);
        ElderCopperAmountMax = BindAmount(config, "Boss Drops", "Elder Copper maximum amount", 5);
        BonemassCopperAmountMin = BindAmount(config, "Boss Drops", "Bonemass Copper minimum amount", 3);
        BonemassCopperAmountMax = BindAmount(config, "Boss Drops", "Bonemass Copper maximum amount", 8);
        ModerCopperAmountMin = BindAmount(config, "Boss Drops", "Moder Copper minimum amount", 5);
        ModerCopperAmountMax = BindAmount(config, "Boss Drops", "Moder Copper maximum amount", 10);
        YagluthCopperAmountMin = BindAmount(config, "Boss Drops", "Yagluth Copper minimum amount", 7);
        YagluthCopperAmountMax = BindAmount(config, "Boss Drops", "Yagluth Copper maximum amount", 12);
        QueenCopperAmountMin = BindAmount(config, "Boss Drops", "Queen Copper minimum amount", 10);
        QueenCopperAmountMax = BindAmount(config, "Boss Drops", "Queen Copper maximum amount", 15);
        FaderCopperAmountMin = BindAmount(config, "Boss Drops", "Fader Copper minimum amount", 15);
        FaderCopperAmountMax = BindAmount(config, "Boss Drops", "Fader Copper maximum amount", 20);
        DeepNorthCopperAmountMin = BindAmount(config, "Boss Drops", "Deep North boss Copper minimum amount", 15);
        DeepNorthCopperAmountMax = BindAmount(config, "Boss Drops", "Deep North boss Copper maximum amount", 20);
        // All boss Bronze, Iron and Silver chances default to 25 percent. Each is still a separate
        // entry that can be tuned on its own.
        ElderBronzeChance = BindChance(config, "Elder Bronze chance", 25f, range);
        BonemassBronzeChance = BindChance(config, "Bonemass Bronze chance", 25f, range);
        ModerBronzeChance = BindChance(config, "Moder Bronze chance", 25f, range);
        YagluthBronzeChance = BindChance(config, "Yagluth Bronze chance", 25f, range);
        QueenBronzeChance = BindChance(config, "Queen Bronze chance", 25f, range);
        FaderBronzeChance = BindChance(config, "Fader Bronze chance", 25f, range);
        DeepNorthBronzeChance = BindChance(config, "Deep North boss Bronze chance", 25f, range);
        BonemassIronChance = BindChance(config, "Bonemass Iron chance", 25f, range);
        ModerIronChance = BindChance(config, "Moder Iron chance", 25f, range);
        YagluthIronChance = BindChance(config, "Yagluth Iron chance", 25f, range);
        QueenIronChance = BindChance(config, "Queen Iron chance", 25f, range);
        FaderIronChance = BindChance(config, "Fader Iron chance", 25f, range);
        DeepNorthIronChance = BindChance(config, "Deep North boss Iron chance", 25f, range);
        ModerSilverChance = BindChance(config, "Moder Silver chance", 25f, range);
        YagluthSilverChance = BindChance(config, "Yagluth Silver chance", 25f, range);
        QueenSilverChance = BindChance(config, "Queen Silver chance", 25f, range);
        FaderSilverChance = BindChance(config, "Fader Silver chance", 25f, range);
        DeepNorthSilverChance = BindChance(config, "Deep North boss Silver chance", 25f, range);
        // Every Bronze minimum is 1. The maxima climb by one per boss, from Elder at 1 up to the
        // Deep North boss at 7.
        ElderBronzeAmountMin = BindAmount(config, "Boss Drops", "Elder Bronze minimum amount", 1);
        ElderBronzeAmountMax = BindAmount(config, "Boss Drops", "Elder Bronze maximum amount", 1);
        BonemassBronzeAmountMin = BindAmount(config, "Boss Drops", "Bonemass Bronze minimum amount", 1);
        BonemassBronzeAmountMax = BindAmount(config, "Boss Drops", "Bonemass Bronze maximum amount", 2);
        ModerBronzeAmountMin = BindAmount(config, "Boss Drops", "Moder Bronze minimum amount", 1);
        ModerBronzeAmountMax = BindAmount(config, "Boss Drops", "Moder Bronze maximum amount", 3);
        YagluthBronzeAmountMin = BindAmount(config, "Boss Drops", "Yagluth Bronze minimum amount", 1);
        YagluthBronzeAmountMax = BindAmount(config, "Boss Drops", "Yagluth Bronze maximum amount", 4);
        QueenBronzeAmountMin = BindAmount(config, "Boss Drops", "Queen Bronze minimum amount", 1);
        QueenBronzeAmountMax = BindAmount(config, "Boss Drops", "Queen Bronze maximum amount", 5);
        FaderBronzeAmountMin = BindAmount(config, "Boss Drops", "Fader Bronze minimum amount", 1);
        FaderBronzeAmountMax = BindAmount(config, "Boss Drops", "Fader Bronze maximum amount", 6);
        DeepNorthBronzeAmountMin = BindAmount(config, "Boss Drops", "Deep North boss Bronze minimum amount", 1);
        DeepNorthBronzeAmountMax = BindAmount(config, "Boss Drops", "Deep North boss Bronze maximum amount", 7);
        // Iron follows the same pattern starting one boss later: Bonemass 1–1 up to the Deep North
        // boss at 1–6.
        BonemassIronAmountMin = BindAmount(config, "Boss Drops", "Bonemass Iron minimum amount", 1);
        BonemassIronAmountMax = BindAmount(config, "Boss Drops", "Bonemass Iron maximum amount", 1);
        ModerIronAmountMin = BindAmount(config, "Boss Drops", "Moder Iron minimum amount", 1);
        ModerIronAmountMax = BindAmount(config, "Boss Drops", "Moder Iron maximum amount", 2);
        YagluthIronAmountMin = BindAmount(config, "Boss Drops", "Yagluth Iron minimum amount", 1);
        YagluthIronAmountMax = BindAmount(config, "Boss Drops", "Yagluth Iron maximum amount", 3);
        QueenIronAmountMin = BindAmount(config, "Boss Drops", "Queen Iron minimum amount", 1);
        QueenIronAmountMax = BindAmount(config, "Boss Drops", "Queen Iron maximum amount", 4);
        FaderIronAmountMin = BindAmount(config, "Boss Drops", "Fader Iron minimum amount", 1);
        FaderIronAmountMax = BindAmount(config, "Boss Drops", "Fader Iron maximum amount", 5);
        DeepNorthIronAmountMin = BindAmount(config, "Boss Drops", "Deep North boss Iron minimum amount", 1);
        DeepNorthIronAmountMax = BindAmount(config, "Boss Drops", "Deep North boss Iron maximum amount", 6);
        // Silver starts one boss later again: Moder 1–1 up to the Deep North boss at 1–5.
        ModerSilverAmountMin = BindAmount(config, "Boss Drops", "Moder Silver minimum amount", 1);
        ModerSilverAmountMax = BindAmount(config, "Boss Drops", "Moder Silver maximum amount", 1);
        YagluthSilverAmountMin = BindAmount(config, "Boss Drops", "Yagluth Silver minimum amount", 1);
        YagluthSilverAmountMax = BindAmount(config, "Boss Drops", "Yagluth Silver maximum amount", 2);
        QueenSilverAmountMin = BindAmount(config, "Boss Drops", "Queen Silver minimum amount", 1);
        QueenSilverAmountMax = BindAmount(config, "Boss Drops", "Queen Silver maximum amount", 3);
        FaderSilverAmountMin = BindAmount(config, "Boss Drops", "Fader Silver minimum amount", 1);
        FaderSilverAmountMax = BindAmount(config, "Boss Drops", "Fader Silver maximum amount", 4);
        DeepNorthSilverAmountMin = BindAmount(config, "Boss Drops", "Deep North boss Silver minimum amount", 1);
        DeepNorthSilverAmountMax = BindAmount(config, "Boss Drops", "Deep North boss Silver maximum amount", 5);
        // This is bound after the Deep North chances and amounts, but those keys do not depend on
        // it. Values load by section and key, so the order of calls inside Bind does not change
        // what is read.
        DeepNorthBossPrefab = config.Bind(
            "Boss Drops",
            "Deep North boss prefab",
            "DeepNorthBoss",
            "Internal prefab name for the Deep North boss. Change this when the final/custom boss prefab name is known.");

        // Monster Copper chances land in Monster Drops with the shared 0–100 range. The Greyling,
        // Greydwarf and Skeleton entries default to 5 percent, and Troll has the highest default
        // at 25.
        GreylingCopperChance = BindMonsterChance(config, "Greyling Copper chance", 5f, range);
        GreydwarfCopperChance = BindMonsterChance(config, "Greydwarf Copper chance", 5f, range);
        GreydwarfShamanCopperChance = BindMonsterChance(config, "Greydwarf Shaman Copper chance", 5f, range);
        GreydwarfEliteCopperChance = BindMonsterChance(config, "Greydwarf Brute Copper chance", 5f, range);
        SkeletonCopperChance = BindMonsterChance(config, "Skeleton Copper chance", 5f, range);
        TrollCopperChance = BindMonsterChance(config, "Troll Copper chance", 25f, range);
        DraugrCopperChance = BindMonsterChance(config, "Draugr Copper chance", 8f, range);
        DraugrEliteCopperChance = BindMonsterChance(config, "Draugr Elite Copper chance", 8f, range);
        DvergerCopperChance = BindMonsterChance(config, "Dverger Rogue/Mage Copper chance", 12f, range);
        // Monster amounts pass Monster Drops as their section. Every Copper minimum is 1, and the
        // maxima range from 1 for Greylings to 10 for Dverger Rogue/Mage.
        GreylingCopperAmountMin = BindAmount(config, "Monster Drops", "Greyling Copper minimum amount", 1);
        GreylingCopperAmountMax = BindAmount(config, "Monster Drops", "Greyling Copper maximum amount", 1);
        GreydwarfCopperAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Copper minimum amount", 1);
        GreydwarfCopperAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Copper maximum amount", 2);
        GreydwarfShamanCopperAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Shaman Copper minimum amount", 1);
        GreydwarfShamanCopperAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Shaman Copper maximum amount", 2);
        GreydwarfEliteCopperAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Brute Copper minimum amount", 1);
        GreydwarfEliteCopperAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Brute Copper maximum amount", 3);
        SkeletonCopperAmountMin = BindAmount(config, "Monster Drops", "Skeleton Copper minimum amount", 1);
        SkeletonCopperAmountMax = BindAmount(config, "Monster Drops", "Skeleton Copper maximum amount", 2);
        TrollCopperAmountMin = BindAmount(config, "Monster Drops", "Troll Copper minimum amount", 1);
        TrollCopperAmountMax = BindAmount(config, "Monster Drops", "Troll Copper maximum amount", 5);
        DraugrCopperAmountMin = BindAmount(config, "Monster Drops", "Draugr Copper minimum amount", 1);
        DraugrCopperAmountMax = BindAmount(config, "Monster Drops", "Draugr Copper maximum amount", 4);
        DraugrEliteCopperAmountMin = BindAmount(config, "Monster Drops", "Draugr Elite Copper minimum amount", 1);
        DraugrEliteCopperAmountMax = BindAmount(config, "Monster Drops", "Draugr Elite Copper maximum amount", 5);
        // The Goblin Copper amounts are bound here, while the three Goblin Copper chances are
        // bound further down with the other Goblin metals. Order inside Bind does not matter for
        // loading.
        GoblinCopperAmountMin = BindAmount(config, "Monster Drops", "Goblin Copper minimum amount", 1);
        GoblinCopperAmountMax = BindAmount(config, "Monster Drops", "Goblin Copper maximum amount", 6);
        GoblinShamanCopperAmountMin = BindAmount(config, "Monster Drops", "Goblin Shaman Copper minimum amount", 1);
        GoblinShamanCopperAmountMax = BindAmount(config, "Monster Drops", "Goblin Shaman Copper maximum amount", 7);
        GoblinBruteCopperAmountMin = BindAmount(config, "Monster Drops", "Goblin Brute Copper minimum amount", 1);
        GoblinBruteCopperAmountMax = BindAmount(config, "Monster Drops", "Goblin Brute Copper maximum amount", 8);
        DvergerCopperAmountMin = BindAmount(config, "Monster Drops", "Dverger Rogue/Mage Copper minimum amount", 1);
        DvergerCopperAmountMax = BindAmount(config, "Monster Drops", "Dverger Rogue/Mage Copper maximum amount", 10);
        // Rarer metals on regular monsters default to low single-digit percents. Troll Bronze,
        // Stone Golem Silver, Valkyrie Silver and Charred Iron are the highest at 5.
        GreydwarfBronzeChance = BindMonsterChance(config, "Greydwarf Bronze chance", 1f, range);
        GreydwarfShamanBronzeChance = BindMonsterChance(config, "Greydwarf Shaman Bronze chance", 2f, range);
        GreydwarfEliteBronzeChance = BindMonsterChance(config, "Greydwarf Brute Bronze chance", 3f, range);
        TrollBronzeChance = BindMonsterChance(config, "Troll Bronze chance", 5f, range);
        SkeletonBronzeChance = BindMonsterChance(config, "Skeleton Bronze chance", 1f, range);
        RancidRemainsBronzeChance = BindMonsterChance(config, "Rancid Remains Bronze chance", 3f, range);
        DraugrIronChance = BindMonsterChance(config, "Draugr Iron chance", 1f, range);
        DraugrEliteIronChance = BindMonsterChance(config, "Draugr Elite Iron chance", 2f, range);
        WraithIronChance = BindMonsterChance(config, "Wraith Iron chance", 3f, range);
        SurtlingIronChance = BindMonsterChance(config, "Surtling Iron chance", 1f, range);
        UlvSilverChance = BindMonsterChance(config, "Ulv Silver chance", 1f, range);
        CultistSilverChance = BindMonsterChance(config, "Cultist Silver chance", 2f, range);
        FenringSilverChance = BindMonsterChance(config, "Fenring Silver chance", 3f, range);
        StoneGolemSilverChance = BindMonsterChance(config, "Stone Golem Silver chance", 5f, range);
        WraithSilverChance = BindMonsterChance(config, "Wraith Silver chance", 1f, range);
        DvergerSilverChance = BindMonsterChance(config, "Dverger Silver chance", 2f, range);
        // For the three Goblin types, Copper is 10 percent for each. Iron goes 1, 2, 3 and Bronze
        // goes 2, 2, 4 from Goblin to Goblin Brute.
        GoblinIronChance = BindMonsterChance(config, "Goblin Iron chance", 1f, range);
        GoblinBronzeChance = BindMonsterChance(config, "Goblin Bronze chance", 2f, range);
        GoblinCopperChance = BindMonsterChance(config, "Goblin Copper chance", 10f, range);
        GoblinShamanIronChance = BindMonsterChance(config, "Goblin Shaman Iron chance", 2f, range);
        GoblinShamanBronzeChance = BindMonsterChance(config, "Goblin Shaman Bronze chance", 2f, range);
        GoblinShamanCopperChance = BindMonsterChance(config, "Goblin Shaman Copper chance", 10f, range);
        GoblinBruteIronChance = BindMonsterChance(config, "Goblin Brute Iron chance", 3f, range);
        GoblinBruteBronzeChance = BindMonsterChance(config, "Goblin Brute Bronze chance", 4f, range);
        GoblinBruteCopperChance = BindMonsterChance(config, "Goblin Brute Copper chance", 10f, range);
        // Valkyrie Gold at 1 percent is the only monster Gold chance bound in this class.
        ValkyrieGoldChance = BindMonsterChance(config, "Valkyrie Gold chance", 1f, range);
        ValkyrieSilverChance = BindMonsterChance(config, "Valkyrie Silver chance", 5f, range);
        CharredIronChance = BindMonsterChance(config, "Ashlands Charred Iron chance", 5f, range);
        // Most monster Bronze, Iron and Silver amounts default to exactly 1 to 1. Only the Goblin
        // variants and Dverger Silver allow up to 2.
        GreydwarfBronzeAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Bronze minimum amount", 1);
        GreydwarfBronzeAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Bronze maximum amount", 1);
        GreydwarfShamanBronzeAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Shaman Bronze minimum amount", 1);
        GreydwarfShamanBronzeAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Shaman Bronze maximum amount", 1);
        GreydwarfEliteBronzeAmountMin = BindAmount(config, "Monster Drops", "Greydwarf Brute Bronze minimum amount", 1);
        GreydwarfEliteBronzeAmountMax = BindAmount(config, "Monster Drops", "Greydwarf Brute Bronze maximum amount", 1);
        TrollBronzeAmountMin = BindAmount(config, "Monster Drops", "Troll Bronze minimum amount", 1);
        TrollBronzeAmountMax = BindAmount(config, "Monster Drops", "Troll Bronze maximum amount", 1);
        SkeletonBronzeAmountMin = BindAmount(config, "Monster Drops", "Skeleton Bronze minimum amount", 1);
        SkeletonBronzeAmountMax = BindAmount(config, "Monster Drops", "Skeleton Bronze maximum amount", 1);
        RancidRemainsBronzeAmountMin = BindAmount(config, "Monster Drops", "Rancid Remains Bronze minimum amount", 1);
        RancidRemainsBronzeAmountMax = BindAmount(config, "Monster Drops", "Rancid Remains Bronze maximum amount", 1);
        GoblinBronzeAmountMin = BindAmount(config, "Monster Drops", "Goblin Bronze minimum amount", 1);
        GoblinBronzeAmountMax = BindAmount(config, "Monster Drops", "Goblin Bronze maximum amount", 2);
        GoblinShamanBronzeAmountMin = BindAmount(config, "Monster Drops", "Goblin Shaman Bronze minimum amount", 1);
        GoblinShamanBronzeAmountMax = BindAmount(config, "Monster Drops", "Goblin Shaman Bronze maximum amount", 2);
        GoblinBruteBronzeAmountMin = BindAmount(config, "Monster Drops", "Goblin Brute Bronze minimum amount", 1);
        GoblinBruteBronzeAmountMax = BindAmount(config, "Monster Drops", "Goblin Brute Bronze maximum amount", 2);
        DraugrIronAmountMin = BindAmount(config, "Monster Drops", "Draugr Iron minimum amount", 1);
        DraugrIronAmountMax = BindAmount(config, "Monster Drops", "Draugr Iron maximum amount", 1);
        DraugrEliteIronAmountMin = BindAmount(config, "Monster Drops", "Draugr Elite Iron minimum amount", 1);
        DraugrEliteIronAmountMax = BindAmount(config, "Monster Drops", "Draugr Elite Iron maximum amount", 1);
        WraithIronAmountMin = BindAmount(config, "Monster Drops", "Wraith Iron minimum amount", 1);
        WraithIronAmountMax = BindAmount(config, "Monster Drops", "Wraith Iron maximum amount", 1);
        SurtlingIronAmountMin = BindAmount(config, "Monster Drops", "Surtling Iron minimum amount", 1);
        SurtlingIronAmountMax = BindAmount(config, "Monster Drops", "Surtling Iron maximum amount", 1);
        GoblinIronAmountMin = BindAmount(config, "Monster Drops", "Goblin Iron minimum amount", 1);
        GoblinIronAmountMax = BindAmount(config, "Monster Drops", "Goblin Iron maximum amount", 2);
        GoblinShamanIronAmountMin = BindAmount(config, "Monster Drops", "Goblin Shaman Iron minimum amount", 1);
        GoblinShamanIronAmountMax = BindAmount(config, "Monster Drops", "Goblin Shaman Iron maximum amount", 2);
        GoblinBruteIronAmountMin = BindAmount(config, "Monster Drops", "Goblin Brute Iron minimum amount", 1);
        GoblinBruteIronAmountMax = BindAmount(config, "Monster Drops", "Goblin Brute Iron maximum amount", 2);
        // The Ashlands Charred Iron amounts use the same key prefix as the chance, so all three
        // Charred Iron lines sit together under that text in Monster Drops.
        CharredIronAmountMin = BindAmount(config, "Monster Drops", "Ashlands Charred Iron minimum amount", 1);
        CharredIronAmountMax = BindAmount(config, "Monster Drops", "Ashlands Charred Iron maximum amount", 1);
        UlvSilverAmountMin = BindAmount(config, "Monster Drops", "Ulv Silver minimum amount", 1);
        UlvSilverAmountMax = BindAmount(config, "Monster Drops", "Ulv Silver maximum amount", 1);
        CultistSilverAmountMin = BindAmount(config, "Monster Drops", "Cultist Silver minimum amount", 1);
        CultistSilverAmountMax = BindAmount(config, "Monster Drops", "Cultist Silver maximum amount", 1);
        FenringSilverAmountMin = BindAmount(config, "Monster Drops", "Fenring Silver minimum amount", 1);
        FenringSilverAmountMax = BindAmount(config, "Monster Drops", "Fenring Silver maximum amount", 1);
        StoneGolemSilverAmountMin = BindAmount(config, "Monster Drops", "Stone Golem Silver minimum amount", 1);
        StoneGolemSilverAmountMax = BindAmount(config, "Monster Drops", "Stone Golem Silver maximum amount", 1);
        WraithSilverAmountMin = BindAmount(config, "Monster Drops", "Wraith Silver minimum amount", 1);
        WraithSilverAmountMax = BindAmount(config, "Monster Drops", "Wraith Silver maximum amount", 1);
        DvergerSilverAmountMin = BindAmount(config, "Monster Drops", "Dverger Silver minimum amount", 1);
        DvergerSilverAmountMax = BindAmount(config, "Monster Drops", "Dverger Silver maximum amount", 2);
        // This is the last entry bound. Once Bind returns, every property declared above holds a
        // live ConfigEntry, and none are left null.
        ValkyrieSilverAmountMin = BindAmount(config, "Monster Drops", "Valkyrie Silver minimum amount", 1);
        ValkyrieSilverAmountMax = BindAmount(config, "Monster Drops", "Valkyrie Silver maximum amount", 1);
    }

    /// <summary>
    /// Always uses the Boss Drops section, so each key passed here must differ from every other
    /// boss chance and boss amount key in that section. The caller supplies the range so that every
    /// chance is clamped the same way.
    /// </summary>
    private static ConfigEntry<float> BindChance(ConfigFile config, string key, float defaultValue, AcceptableValueRange<float> range)
    {
        return config.Bind(
            "Boss Drops",
            key,
            defaultValue,
            new ConfigDescription("Percent chance for this boss coin drop.", range));
    }

    /// <summary>
    /// Works like BindChance but is fixed to the Monster Drops section with monster wording.
    /// Switching a key to the other helper moves it to the other section, and the value saved under
    /// the old section is then no longer read.
    /// </summary>
    private static ConfigEntry<float> BindMonsterChance(ConfigFile config, string key, float defaultValue, AcceptableValueRange<float> range)
    {
        return config.Bind(
            "Monster Drops",
            key,
            defaultValue,
            new ConfigDescription("Percent chance for this monster coin drop.", range));
    }

    /// <summary>
    /// Unlike the chance helpers, this takes the section from the caller, so one helper serves both
    /// boss and monster amounts. Each call creates its own 1–999 range: a stored 0 reads as 1 and
    /// 5000 reads as 999, so no amount entry can hold zero.
    /// </summary>
    private static ConfigEntry<int> BindAmount(ConfigFile config, string section, string key, int defaultValue)
    {
        return config.Bind(
            section,
            key,
            defaultValue,
            new ConfigDescription("Number of coins dropped.", new AcceptableValueRange<int>(1, 999)));
    }
}
