using UnityEngine;

/// <summary>
/// Tab container. Each checkbox opens or closes its own child window.
/// </summary>
public class UIHeroWindow : UIWindow {
	public UIHeroListWindow winHeroList;
	public UIWindow winHeroBook;
	public UIWindow winHeroCallon;

	public UICheckbox chkHeroList;
	public UICheckbox chkHeroBook;
	public UICheckbox chkHeroCallon;

	ClientAccount self { get { return AccountSet.Instance.self;}}


	/// <summary>
	/// Paired with OnClosed, so handlers are attached only while open and repeated opens don't
	/// stack them.
	/// </summary>
	protected override void OnOpen() {

		chkHeroList.onStateChange += OnCheckList;
		chkHeroBook.onStateChange += OnCheckBook;
		chkHeroCallon.onStateChange += OnCheckCallon;
	}
	
	protected override void OnClosed() {

		chkHeroList.onStateChange -= OnCheckList;
		chkHeroBook.onStateChange -= OnCheckBook;
		chkHeroCallon.onStateChange -= OnCheckCallon;
	}

	/// <summary>
	/// Checking the list tab opens the list through OnCheckList. When it is already checked, the
	/// list is opened directly.
	/// </summary>
	public override void RefreshInfo() {
		if(chkHeroList.isChecked)
			OpenChildWindow(winHeroList);
		else
			chkHeroList.isChecked = true;
	}

	void OnCheckList(bool isChecked) {
		if(isChecked)
			OpenChildWindow(winHeroList);
		else 
			CloseChildWindow(winHeroList);
	}
	
	void OnCheckBook(bool isChecked) {
		if(isChecked)
			OpenChildWindow(winHeroBook);
		else 
			CloseChildWindow(winHeroBook);
	}
	
	void OnCheckCallon(bool isChecked) {
		if(isChecked)
			OpenChildWindow(winHeroCallon);
		else 
			CloseChildWindow(winHeroCallon);
	}
}
