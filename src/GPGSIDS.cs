/// <summary>
/// String constants that identify ten achievements and one high-score leaderboard. Because they are
/// const, each value is copied into every referencing assembly at build time, so changing one means
/// rebuilding its callers.
/// </summary>
public static class GPGSIds {
    public const string achievement_the_dino_master = "ACHIEVEMENT_ID_PLACEHOLDER_THE_DINO_MASTER";
    public const string achievement_the_streak = "ACHIEVEMENT_ID_PLACEHOLDER_THE_STREAK";
    public const string achievement_perfect_start = "ACHIEVEMENT_ID_PLACEHOLDER_PERFECT_START";
    public const string achievement_monster_hunter = "ACHIEVEMENT_ID_PLACEHOLDER_MONSTER_HUNTER";
    public const string achievement_superstar = "ACHIEVEMENT_ID_PLACEHOLDER_SUPERSTAR";
    public const string leaderboard_high_score = "LEADERBOARD_ID_PLACEHOLDER_HIGH_SCORE";
    public const string achievement_over_kill = "ACHIEVEMENT_ID_PLACEHOLDER_OVER_KILL";
    public const string achievement_wiki_winker = "ACHIEVEMENT_ID_PLACEHOLDER_WIKI_WINKER";
    public const string achievement_man_eater = "ACHIEVEMENT_ID_PLACEHOLDER_MAN_EATER";
    public const string achievement_dark_achiever = "ACHIEVEMENT_ID_PLACEHOLDER_DARK_ACHIEVER";
    public const string achievement_the_powerfull = "ACHIEVEMENT_ID_PLACEHOLDER_THE_POWERFULL";
}
