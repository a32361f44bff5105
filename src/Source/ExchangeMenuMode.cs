/*
 * Chooses which exchange ExchangeMenu.Show displays.
 */
namespace PelnoVik;

internal enum ExchangeMenuMode
{
    Materials = 0,
    Coins = 1,
    VanillaCoins = 2
}
