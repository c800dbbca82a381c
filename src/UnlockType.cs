/// <summary>
/// Tells AdsController which screen to refresh after a rewarded video.
/// </summary>
public enum UnlockType
{
    Texture,
    Palette,
    Image
}
