/// <summary>
/// Providers of rewarded videos.
/// </summary>
public enum AdType
{
    Amazon,
    IronSource
}
