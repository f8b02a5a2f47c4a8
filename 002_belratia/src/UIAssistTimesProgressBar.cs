using cslib;
using elnovik;
using elnovik.excel;
using UnityEngine;

public class UIAssistTimesProgressBar : MonoBehaviour
{
	private ClientAccount self;

	public UISlider progressBar;

	public UILabel lbInfo;

	private void Awake()
	{
		if (this.progressBar == null)
		{
			this.progressBar = base.GetComponent<UISlider>();
		}
		if (this.lbInfo == null)
		{
			this.lbInfo = base.GetComponentInChildren<UILabel>();
		}
		// Subscribed here and removed in OnDestroy, so the bar only refreshes while it exists.
		AccountSet.Instance.self.attributes.changedEvent += new Attributes.ChangedEvent(this.OnChangedEvent);
		this.self = AccountSet.Instance.self;
	}

	public void OnChangedEvent(Attributes attributes, byte key, object oldValue, object newValue)
	{
		// Only attribute key 31 triggers a redraw. Other attribute changes are ignored.
		if (key == 31)
		{
			this.Refresh();
		}
	}

	private void OnDestroy()
	{
		AccountSet.Instance.self.attributes.changedEvent -= new Attributes.ChangedEvent(this.OnChangedEvent);
	}

	private void Start()
	{
		this.Refresh();
	}

	private void Refresh()
	{
		VIP vIP = _ExcelSet.Instance.vip.Items[this.self.vip.ToString()];
		// For example, 3 of 10 extra actions gives a slider value of 0.3 and the label "3/10".
		this.progressBar.sliderValue = (float)this.self.extraActionPower / (float)vIP.extraActions;
		this.lbInfo.text = string.Format("{0}/{1}", this.self.extraActionPower, vIP.extraActions);
	}
}
