/// <summary>
/// A pop that a bag item opens.
/// </summary>
public class BagPopBase : PopBase
{
    /// <summary>
    /// The mission it was opened in.
    /// </summary>
    public MissionBase missionBase { get; set; }

    protected string[] m_Args;

    public virtual void Init(string[] Args)
    {
        m_Args = Args;
    }
}
