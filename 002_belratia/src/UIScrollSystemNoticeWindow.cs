using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;
using belratia.client;
using System.Linq;

/// <summary>
/// Same scrolling loop as the other notice windows, fed from noticeSystem. Only type 1 plain text
/// is shown.
/// </summary>
public class UIScrollSystemNoticeWindow : UIWindow
{
	public UISprite   bg;

	public UILabel lbMsg;

	ClientNotice Current= new ClientNotice();

	public int type;

	public string message;

	bool flag;


	void OnEnable(){
		
		StartCoroutine("Check");
		
	}


	void Update()
	{
	}

	public override void Open ()
	{
		NGUITools.SetActive (bg.gameObject, false);
		base.Open ();
	} 
	
	/// <summary>
	/// Polls once a second. It stops when the object is disabled and restarts from OnEnable.
	/// </summary>
	IEnumerator Check()
	{
		yield return new WaitForSeconds (1f);
		
		
		if(UIMessage.instance.noticeSystem.Count>0 && Current.state<=0){
			
			Current = UIMessage.instance.noticeSystem.Dequeue();
			message =Current.content;
			
			ScrollText();
			
		}else{
			
			if(flag &&Current.state>0){
				flag =false;
				ScrollText();
			}
			
		}
		StartCoroutine("Check");
	}

	private void ScrollText(){

		NGUITools.SetActive (bg.gameObject, true);

		lbMsg.text=string.Empty;

			FormatMessage ();
		
			if (lbMsg.gameObject.GetComponent<TweenPosition> () == null) {
				lbMsg.gameObject.AddComponent<TweenPosition>();
			}

			TweenPosition tp = lbMsg.GetComponent<TweenPosition>();

			tp.from.x=500;
			tp.from.y=0;
			tp.from.z=-10;

			// For example, text 300 wide scrolls from 500 to -600 in 25 seconds.
			tp.to.x= -(GetTextWidth(lbMsg.text)+GetTextWidth(lbMsg.text));
			tp.to.y= 0;
			tp.to.z= -10;
			tp.eventReceiver= this.gameObject;
			tp.callWhenFinished= "FinishTween";
			tp.duration=25;
	}

	public override void Close ()
	{
		base.Close ();
	}

	void OnClick ()
	{
		Close ();
	}

	void FormatMessage(){
		if (!string.IsNullOrEmpty (Current.content) && Current.type > 0) {
			
			if (Current.type == 1) {
				lbMsg.text=message;
				
			}
		}
	}

	float GetTextWidth(string msg)
	{
		GUIStyle gs = new GUIStyle();
		Vector2 v2= gs.CalcSize(new GUIContent(msg));
		
		return v2.x;
	}

	public void FinishTween()
	{	
		Current.state--;
		flag = true;
	
		// The background hides only when this notice is done and nothing is queued.
		if (Current.state <= 0 && UIMessage.instance.noticeSystem.Count <= 0) {
			NGUITools.SetActive (bg.gameObject, false);
		}

		lbMsg.text = string.Empty;
		
		TweenPosition[] ls = lbMsg.GetComponents<TweenPosition> ();
		for (int i=0; i<ls.Count(); i++) {
			Destroy(ls[i]);
		}
	}

}
