using UnityEngine;
using belratia.client;

/// <summary>
/// Battle panel of one troop's leader: portrait, name and life bar. Life changes float over it.
/// </summary>
public class UIBattleTroopInfo : UIWindow
{
    public UISprite icoHero;
    public UILabel labName;
    public UILabel labLife;
    public UISlider pbLife;
    public HUDText hudText;

    ClientTroop _troop;
    float _life;
    float _lifeMax;

    public void SetTroop(ClientTroop troop)
    {
        _troop = troop;
        ClientHero hero = troop.leaderGroup.hero;
        _life = hero.life;
        _lifeMax = hero.lifeMax;
        RefreshInfo();
    }

    public override void RefreshInfo()
    {
        if (_troop == null)
            return;
        ClientHero hero = _troop.leaderGroup.hero;
        icoHero.spriteName = ClientHero.GetHeroRes(hero);
        labName.text = ClientHero.GetHeroName(hero);
        ShowLife();
    }

    /// <summary>
    /// After delay seconds the bar moves from oldLife to life and the difference floats, red for a
    /// loss and green for a gain.
    /// </summary>
    public void OnLifeChanged(float oldLife, float life, float delay)
    {
        UIMessage.instance.StartDelayCall(delay, () =>
        {
            int change = cslib.Math.WideInt(life) - cslib.Math.WideInt(oldLife);
            if (change < 0)
                hudText.Add(change, Color.red, 0.5f);
            else if (change > 0)
                hudText.Add(change, Color.green, 0.5f);
            _life = life;
            ShowLife();
        });
    }

    void ShowLife()
    {
        labLife.text = string.Format("{0}/{1}", cslib.Math.WideInt(_life), cslib.Math.WideInt(_lifeMax));
        pbLife.sliderValue = _lifeMax > 0f ? _life / _lifeMax : 0f;
    }
}
