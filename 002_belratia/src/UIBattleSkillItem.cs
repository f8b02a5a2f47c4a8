using UnityEngine;
using belratia.client;
using elnovik;

public class UIBattleSkillItem : MonoBehaviour {

    public UILabel labName;
    public UISprite icon;

    public ClientSkill skill { get; private set; }

    void OnDisable()
    {
        if (skill != null)
        {
            skill.coolingEvent -= OnSkillCooling;
        }
    }

    /// <summary>
    /// Moves the cooling subscription to the new skill. Calling the handler once here sets the
    /// label before the first event arrives.
    /// </summary>
    public void Show(ClientSkill _skill)
    {
        if (skill != null)
        {
            skill.coolingEvent -= OnSkillCooling;
        }

        skill = _skill;
        skill.coolingEvent += OnSkillCooling;
        icon.spriteName = skill.Template.icon;

        OnSkillCooling(skill);

        NGUITools.SetActive(this.gameObject, true);
    }

    public void Hide()
    {
        if (skill != null)
        {
            skill.coolingEvent -= OnSkillCooling;
        }
        skill = null;
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Reads the stored skill, not the argument. A tick of 0 is yellow with a white outline. A tick
    /// equal to the full cooling is green. Anything between is red. The text reads like "2/5".
    /// </summary>
    void OnSkillCooling(Skill _skill)
    {
        if (skill.CoolingTick == 0)
        {
            labName.color = new Color(1f, 1f, 0f);
            labName.effectStyle = UILabel.Effect.Outline;
            labName.effectColor = new Color(1f, 1f, 1f);
        }
        else
        {
            if (skill.CoolingTick == skill.Template.cooling)
            {
                labName.color = new Color(0f, 1f, 0f);
                labName.effectStyle = UILabel.Effect.Outline;
                labName.effectColor = new Color(0f, 0f, 0f);
            }
            else
            {
                labName.color = new Color(1f, 0f, 0f);
                labName.effectStyle = UILabel.Effect.Outline;
                labName.effectColor = new Color(0f, 0f, 0f);
            }
        }
        labName.text = string.Format("{0}/{1}",
            skill.CoolingTick,
            skill.Template.cooling);
    }
}
