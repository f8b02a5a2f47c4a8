
/// <summary>
/// One level reward row of UIActive_LevelGo, the twin of UIChargeGoRewardElement.
/// </summary>
public class UILevelGoRewardElement : UIActiveRewardElement
{
    public UIActive_LevelGo parent;
    private int currentCondition;

    public void Show(int condition, string materialGroupID, bool canGet, bool haveGotten)
    {
        currentCondition = condition;
        SetData(condition.ToString(), materialGroupID);

        objGotten.SetActive(false);
        btnGet.gameObject.SetActive(true);
        btnGet.isEnabled = false;

        // Not yet reached: the button is disabled. Reached and unclaimed: the button is enabled.
        // Already claimed: the gotten mark replaces the button.
        if (canGet)
        {
            if (!haveGotten)
                btnGet.isEnabled = true;
            else
            {
                objGotten.SetActive(true);
                btnGet.gameObject.SetActive(false);
            }
        }
    }

    public void Get()
    {
        btnGet.isEnabled = false;
        objGotten.SetActive(true);
        btnGet.gameObject.SetActive(false);
        parent.Get(currentCondition);
    }
}
