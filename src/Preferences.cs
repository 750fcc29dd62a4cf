// The game's own settings.
public class Preferences
{
    public static readonly Preferences Instance = new Preferences();

    // The remove-ads purchase: 0 until it is made.
    public int RemoveAds;
}
