/// <summary>
/// The state of a batch of downloads: how many there are, how many are done, and the share done.
/// </summary>
public class DTask
{
    public DTask(int totalTaskCount)
    {
        TotalTaskCount = totalTaskCount;
    }

    public int TotalTaskCount { get; private set; }

    public int CompleteTaskCount { get; private set; }

    /// <summary>
    /// From 0 to 1; an empty batch is complete.
    /// </summary>
    public float Progress
    {
        get { return TotalTaskCount == 0 ? 1f : (float)CompleteTaskCount / TotalTaskCount; }
    }
}
