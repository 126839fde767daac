/// <summary>
/// Declares two enums whose members carry explicit integer values starting at zero.
/// </summary>
public enum FacebookSessionDefaultAudience {
    None = 0,
    OnlyMe = 1,
    Friends = 2,
    Everyone = 3,
}
public enum FlurryAdPlacement {
    BannerBottom = 0,
    BannerTop = 1,
    FullScreen = 2,
}
