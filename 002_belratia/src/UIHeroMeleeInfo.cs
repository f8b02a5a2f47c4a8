using UnityEngine;
using belratia.client;

public class UIHeroMeleeInfo : UIWindow 
{
    ClientHero _hero;

    public HUDText hudText;

    public UISlider pbHp;
    public UILabel labHP;
    private float _curHp;
    private float _leftHp;
    private float _maxHp;

    /// <summary>
    /// All three values start at the maximum, so the bar opens full.
    /// </summary>
    public void ShowHpInfo(float hpMax)
    {
        _curHp = hpMax;
        _maxHp = hpMax;
        _leftHp = hpMax;
        Open();
    }

    public override void RefreshInfo()
    {
        labHP.text = string.Format("{0}/{1}", cslib.Math.WideInt(_leftHp), cslib.Math.WideInt(_maxHp));
    }

    public void ShowHpChange( float hpLeft )
    {
        // The change is counted in whole points, e.g. 120 down to 95 floats -25 in red. A change
        // of zero floats nothing.
        int changeValue = cslib.Math.WideInt( hpLeft ) - cslib.Math.WideInt( _leftHp );
        if (changeValue < 0)
        {
            hudText.Add(changeValue, Color.red, 0.5f);
        }
        else if(changeValue > 0)
        {
            hudText.Add(changeValue, Color.green, 0.5f);
        }

        _leftHp = hpLeft;
        RefreshInfo();
    }

    protected override void UpdateInfo()
    {
        if (_curHp == _leftHp)
            return;

        // The shown value moves toward the target by deltaTime*30 of the gap, which is half the
        // gap per frame at 60 fps. _maxHp must not be zero.
        _curHp = Mathf.Lerp(_curHp,_leftHp,Time.deltaTime*30f);

        // Closes once the shown value reaches zero or below, not when the target does.
        if( _curHp <= 0f )
            Close();
        pbHp.sliderValue = 1f * _curHp / _maxHp;
    }
}
