using UnityEngine;
using elnovik;
using elnovik.excel;
using cslib;

public class UIDailyBehaviorElement : MonoBehaviour
{
    public UILabel lbTimes;
    public UILabel lbGetScore;
    public UILabel lbCurScore;
    public UILabel lbTitle;

    public GameObject btDoit;
    public GameObject btGetStar;
    public UILabel lbComplete;

    public UIActive_Behavior parent;
    private DailyBehavior _current;
    private ClientAccount _selfAccount = AccountSet.Instance.self;

    public void Show(DailyBehavior db, int currentCount, int starCount)
    {
        this._current = db;

        lbTimes.text = string.Format("{0}/{1}", currentCount, _current.max);  //当前次数 / 需求次数
        // param1 doubles as a tutor key. When present, its level gates the behaviour, and the
        // title gets a red limit note while the account level is below it.
        if(_ExcelSet.Instance.tutorKey.Items.ContainsKey(_current.param1))
        {
            int reqlvl = _ExcelSet.Instance.tutorKey.Items[_current.param1].level;
            if(_selfAccount.level < reqlvl)
            {
                lbTitle.text = UITextLib.Text(_current.title) + "[ff0000](" + string.Format(UITextLib.Text("ui_Prompt_GarrisonLevelLimit"), reqlvl) +")";
            }
            else
            {
                lbTitle.text = UITextLib.Text(_current.title);  //描述
            }
        }
        else
        {
            lbTitle.text = UITextLib.Text(_current.title);  //描述
        }
             
        // Score counts at most max completions. With count 7, max 5 and score 10, it shows +50.
        lbCurScore.text = "+" + Mathf.Min(currentCount, _current.max) * _current.score;
        lbCurScore.color = currentCount > 0 ? Color.green : Color.white;  // 当前积分绿色高亮
        lbGetScore.text = _current.score.ToString();

        int k = 0;
        if (_current.id == "13") k = 0;  //炼金新手教学

        // Once complete, the star button shows only while starCount is 0 or less. Otherwise the
        // completed label shows.
        if (currentCount >= _current.max)
        {
            if (starCount<= 0)
            {
                NGUITools.SetActive(btDoit.gameObject, false);
                NGUITools.SetActive(btGetStar.gameObject, true);
                NGUITools.SetActive(lbComplete.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(btDoit.gameObject, false);
                NGUITools.SetActive(btGetStar.gameObject, false);
                NGUITools.SetActive(lbComplete.gameObject, true);
            }                       
        }
        else
        {
            NGUITools.SetActive(btDoit.gameObject, true);
            NGUITools.SetActive(btGetStar.gameObject, false);
            NGUITools.SetActive(lbComplete.gameObject, false);
        }
        lbComplete.text = UITextLib.Text("ui_Text_Complete"); //已完成
    }

    //执行活跃度活动
    public void Get()
    {
        parent.OpenHelpWindow(this._current.param1);
    }

    public void GetStar()
    {
        // Hidden before the request so the star cannot be requested twice from this entry.
        NGUITools.SetActive(btGetStar, false);
        _selfAccount.RequestFreeHeroStar(_current.behaviorType);
    }
}
