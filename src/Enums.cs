/// <summary>
/// Holds the ad locations; AdsManager passes GameStart to the ad network by its name.
/// </summary>
public class Enums {
    public enum AdLocation { GameStart }
}
