/// <summary>
/// Direction of a fade.
/// </summary>
public enum FadeType
{
    FadeIn,
    FadeOut
}
