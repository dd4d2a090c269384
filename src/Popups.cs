/// <summary>
/// Twelve popup identifiers, MatchingMachine (0) through Store (11).
/// </summary>
public enum Popups {
    MatchingMachine,
    AdToSkipMatching,
    AdSkipEggHatching,
    BonusCoins,
    WatchAdGetCoins,
    PrivacyPolicy,
    Shop,
    Games,
    Win,
    Lose,
    WatchAdToContinue,
    Store
}
