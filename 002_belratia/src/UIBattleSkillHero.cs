using UnityEngine;
using System.Linq;
using belratia.client;
using elnovik;

public class UIBattleSkillHero : MonoBehaviour
{
    // UIBuilder
    public UIGrid skillGrid;
    public UIGrid buffGrid;
    public GameObject buffPrefab;
    public UISprite icon;
    public UIBattleSkillItem[] skills;

    public GridItemBuffer<UIBattleBuffItem> gridItemBuffer = new GridItemBuffer<UIBattleBuffItem>();

    public ClientHero hero { get; private set; }

    /// <summary>
    /// The old hero's buff handler is removed before the new one is added, so one panel never
    /// listens to two heroes. _hero must not be null.
    /// </summary>
    public void Show(ClientHero _hero)
    {
        if (hero != null)
        {
            hero.buffSet.changeEvent -= OnBuffChanged;
        }
        hero = _hero;
        hero.buffSet.changeEvent += OnBuffChanged;
        icon.spriteName = hero.template.prefab;

        NGUITools.SetActive(this.gameObject, true);

        // Six skill slots. Empty slots and the attack and defense skills are hidden.
        for (int i = 0; i < 6; i++)
        {
            ClientSkill skill = hero.skillTree[i] as ClientSkill;
            if (skill == null || skill == hero.skillTree.attack || skill == hero.skillTree.defense)
            {
                skills[i].Hide();
            }
            else
            {
                skills[i].Show( skill );
            }
        }

        skillGrid.Reposition();

        // The buff list is rebuilt from the hero's current buffs on every Show.
        gridItemBuffer.BeginFill(buffGrid, buffPrefab);
        foreach (Buff b in hero.buffSet.buffs)
        {
            UIBattleBuffItem item = gridItemBuffer.Pick();
            item.Show(b);
        }
        gridItemBuffer.EndFill();
        
    }

    public void Hide()
    {
        if (hero != null)
        {
            hero.buffSet.changeEvent -= OnBuffChanged;
        }
        hero = null;
        NGUITools.SetActive(this.gameObject, false);
    }

    void OnDisable()
    {
        if (hero != null)
        {
            hero.buffSet.changeEvent -= OnBuffChanged;
        }
    }

    /// <summary>
    /// An added buff is appended without rebuilding the grid. A removed buff is found by reference
    /// and only its item is hidden.
    /// </summary>
    public void OnBuffChanged(BuffSet buffSet, Buff buff , bool add )
    {
        if (add)
        {
            gridItemBuffer.BeginAppend(buffGrid, buffPrefab);
            UIBattleBuffItem item = gridItemBuffer.Pick();
            item.Show(buff);
            gridItemBuffer.EndAppend();
        }
        else
        {
            UIBattleBuffItem item = gridItemBuffer.items.FirstOrDefault(x => x.element.buff==buff).element;
            if (item != null)
            {
                gridItemBuffer.Hide(item);
            }
        }
    }

}
