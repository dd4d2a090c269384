/// <summary>
/// Thirty-two unicorn values grouped by prefix: eleven Small (0 to 10), ten Tall (11 to 20) and ten
/// Pegasie (21 to 30), with None last at 31, so the default is SmallBlue.
/// </summary>
public enum UnicornTypes
{
    SmallBlue,
    SmallChonky,
    SmallFiery,
    SmallMint,
    SmallPeach,
    SmallPear,
    SmallPinky,
    SmallRainbow,
    SmallRosy,
    SmallSnowy,
    SmallStary,
    TallEmo,
    TallFiery,
    TallFluffy,
    TallLocks,
    TallOrange,
    TallPinky,
    TallPonytail,
    TallPurple,
    TallRainbow,
    TallWavy,
    PegasieAmethyst,
    PegasieAngel,
    PegasieButterfly,
    PegasieCurly,
    PegasieDragon,
    PegasiePrincess,
    PegasiePunky,
    PegasieSapphire,
    PegasieSparky,
    PegasieSwirly,
    None
}
