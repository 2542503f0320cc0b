/// <summary>
/// Each sound is a clip of the same name in the sounds bundle.
/// </summary>
public enum SoundName
{
    button,
    success,
    failed,
}
