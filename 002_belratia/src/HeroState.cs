using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// Status over a battle hero (follows its hit point): skill names, chat lines, stake grades, the
/// melee hp bar and, for the player's own leader, the stake prompt whose buttons place the stake.
/// </summary>
public class HeroState : MonoBehaviour
{
    public UIFollowTarget follow;
    public UIHeroMeleeInfo winMeleeInfo;
    public UIMessageWindow winSkillName;
    public UIMessageWindow winChat;
    public UIMessageWindow winStakeGrade;
    public UIStakeWindow winStakePrompt;

    public void ShowSkillName(string skillName, float stayTime)
    {
        winSkillName.Show(skillName, stayTime);
    }

    public void ShowChat(string text, float stayTime)
    {
        winChat.Show(text, stayTime);
    }

    public void ShowStakeGrade(OperateGrade grade)
    {
        winStakeGrade.icoMes.spriteName = "icoGrade_" + grade;
        winStakeGrade.Show(grade.ToString(), 1f);
    }

    /// <summary>
    /// Opens the stake prompt for stayTime seconds; host is whether the hero attacks in this bout.
    /// </summary>
    public void ShowStakePrompt(float stayTime, bool host, BsChallenge challenge)
    {
        winStakePrompt.bsChallg = challenge;
        winStakePrompt.isAttack = host;
        winStakePrompt.stayTime = stayTime;
        winStakePrompt.Open(true);
    }

    /// <summary>
    /// Marks on the prompt's timer the time at which the troop wants to stake.
    /// </summary>
    public void SetDesireTime(float desireTime)
    {
        if (winStakePrompt.stayTime > 0f)
            winStakePrompt.timeIndicator.sliderValue = desireTime / winStakePrompt.stayTime;
    }

    void OnClick_StakeLeft(GameObject sender)
    {
        RequestStake(Stake.Type.left);
    }

    void OnClick_StakeRight(GameObject sender)
    {
        RequestStake(Stake.Type.right);
    }

    /// <summary>
    /// Only one stake per prompt: the prompt closes once it is sent.
    /// </summary>
    void RequestStake(Stake.Type type)
    {
        if (winStakePrompt.state != UIWindow.State.Opened || winStakePrompt.bsChallg == null)
            return;
        winStakePrompt.bsChallg.RequestStake(type);
        winStakePrompt.Close();
    }
}
