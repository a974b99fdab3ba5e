/// <summary>
/// BgMusic plays are tracked for StopBackground; Sound, the default, is not.
/// </summary>
public enum AudioType
{
    BgMusic,
    Sound,
}
