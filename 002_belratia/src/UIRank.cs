using UnityEngine;

public class UIRank : MonoBehaviour
{
    public UISprite[] icons;

    public void Refresh(int rankLv)
    {
        // A rank above the icon count changes nothing. For example, rank 3 of 5 lights icons 0–2
        // and darkens 3–4.
        if (rankLv > icons.Length)
            return;

        for (int i = 0; i < rankLv; ++i)
        {
            icons[i].color = Color.white;
        }

        for (int i = rankLv; i < icons.Length; ++i)
        {
            icons[i].color = Color.black;
        }
    }
}
