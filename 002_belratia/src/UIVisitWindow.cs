using elnovik;
using elnovik.excel;
using UnityEngine;

/// <summary>
/// Holds label and slider references for a visited player's name, rank, level and experience, with
/// no logic of its own.
/// </summary>
public class UIVisitWindow : UIWindow
{
    public UILabel labPlayerName;
    public UILabel labPlayerRank;
    public UILabel labPlayerMaxExp;
    public UILabel labPlayerCurExp;
    public UISlider sldPlayerExp;
    public UILabel labPlayerLevel;


}
