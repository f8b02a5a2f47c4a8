
/// <summary>
/// Loading screen of the battle scene. It loads like UILoadingWindow but stays open after the load
/// until the challenge starts (BsChallenge closes it).
/// </summary>
public class UIBattleLoading : UILoadingWindow
{
    protected override void OnSceneReady()
    { }
}
