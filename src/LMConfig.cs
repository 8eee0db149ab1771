/// <summary>
/// Holds the life-system constants: 5 base slots, a 3600-second refill, 1920 seconds of unlimited
/// lives, 2 extra slots, and the display text.
/// </summary>
public static class LMConfig
{
    public const int BASIC_LIFE_SLOTS = 5; //Always
    public const int REFILL_LIFE_SECONDS = 60 * 60; //60min

    //Unlimited lives
    public const int UNLIMITED_LIVES_SECONDS = 60 * 32; //32Mins
    public const int MAX_EXTRA_LIFE_SLOTS = 2;

    //Text
    public const string TEXT_FULL_LIVES = "Full";
    public const string TEXT_HOURS_LEFT = "hrs";
}
