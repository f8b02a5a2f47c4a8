using elnovik;
using UnityEngine;

public class UINoticeLeftElment : MonoBehaviour {

    public UILabel  labTitle;
    public UICheckbox uiCheck;
    public UINoticeWindow parent;
    public Notice _current;
    public void Show(Notice notice)
    {
        _current = notice;
        labTitle.text = _current.Title;
    }

    public void OnActivate(bool active)
    {
        // Elements not yet filled by Show do nothing.
        if (_current != null)
        {
            // The shown content changes on both check and uncheck; only the highlight depends on
            // active.
            parent.ChangeNotice(_current);
            if (active)
            {
                UIMessage.SelectedShow(gameObject);
            }
        }
    }

}
