using UnityEngine;

using elnovik.excel;

[RequireComponent(typeof(UISprite))]
public class UIVipSign : MonoBehaviour {
	
	void OnEnable()
	{
		UISprite sign = GetComponent<UISprite>();
		if (sign == null)
			return;
		else{
			SetVipSign(sign);
		}
	}

    /// <summary>
    /// Uses the player's own account.
    /// </summary>
    public static void SetVipSign(UISprite icon)
    {
        SetVipSign(icon, AccountSet.Instance.self);
    }

    public static void SetVipSign(UISprite icon, ClientAccount account)
    {
        // With no VIP the icon is hidden. Otherwise the sprite comes from the VIP entry keyed by
        // the account's vip as a string.
        if (account.GetVipLevel == global::elnovik.Account.VipLevel.none)
        {
            icon.gameObject.SetActive(false);
            return;
        }
        global::elnovik.excel.VIP vip = global::elnovik.excel._ExcelSet.Instance.vip.Items[account.vip.ToString()];
        if (vip != null)
        {
            icon.gameObject.SetActive(true);
            icon.spriteName = vip.name;
        }
        else
            icon.gameObject.SetActive(false);
    }
}
