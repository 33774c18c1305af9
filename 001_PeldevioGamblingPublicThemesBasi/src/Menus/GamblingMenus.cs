/*
 * Holds the menu keys used by the gambling theme as compile-time string constants. Each key is the
 * shared prefix followed by the item name. Main lists the game sections and promotions, and User
 * lists the account pages. Because both nested classes use the same prefix, a key does not show
 * which group it came from.
 */
namespace Peldevio.Gambling.Public.Themes.Basic.Menus;

public static class GamblingMenus
{
    /// <summary>
    /// Changing this value renames every key in both nested classes at once.
    /// </summary>
    const string Prefix = "Gambling";

    public static class Main
    {
        /// <summary>
        /// Const interpolated strings compile only because every part, including Prefix, is itself
        /// a constant.
        /// </summary>
        public const string LiveGames  = $"{Prefix}.LiveGames";
        public const string Sports     = $"{Prefix}.Sports";
        public const string Casino     = $"{Prefix}.Casino";
        public const string LiveCasino = $"{Prefix}.LiveCasino";
        public const string TvBet      = $"{Prefix}.TvBet";
        public const string Bingo      = $"{Prefix}.Bingo";
        public const string BetGames   = $"{Prefix}.BetGames";
        public const string Luckit     = $"{Prefix}.Luckit";
        public const string Zeppelin   = $"{Prefix}.Zeppelin";
        public const string Promotions = $"{Prefix}.Promotions";
    }

    public static class User
    {
        /// <summary>
        /// The User keys use the same prefix as Main, so each item name here must differ from every
        /// name in Main, or two menu entries will resolve to the same key.
        /// </summary>
        public const string Account        = $"{Prefix}.Account";
        public const string ReferToFriend  = $"{Prefix}.ReferToFriend";
        public const string Deposit        = $"{Prefix}.Deposit";
        public const string Withdraw       = $"{Prefix}.Withdraw";
        public const string ChangePassword = $"{Prefix}.ChangePassword";
        public const string GameHistory    = $"{Prefix}.GameHistory";
        public const string Transactions   = $"{Prefix}.Transactions";
        public const string Bonuses        = $"{Prefix}.Bonuses";
        public const string Limits         = $"{Prefix}.Limits";
        public const string Messages       = $"{Prefix}.Messages";
        public const string TermsAndConditions = $"{Prefix}.TermsAndConditions";
        public const string Faq             = $"{Prefix}.Faq";
    }
}
