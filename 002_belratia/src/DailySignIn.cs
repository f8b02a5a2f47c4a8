/// <summary>
/// One day of the daily sign-in, as the server's JSON lists it.
/// </summary>
public class DailySignIn
{
    /// <summary>
    /// The entry's id, sent back to claim its reward.
    /// </summary>
    public int id;
    /// <summary>
    /// 0 while unclaimed, 1 once claimed.
    /// </summary>
    public int reward;
    /// <summary>
    /// The reward row for the day, filled by the client; not part of the JSON.
    /// </summary>
    public elnovik.excel.DailyReward dailyReward;
}
