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
/// Scrolls battle notices from noticeBattle one at a time. A notice's state is how many more times
/// it scrolls, and the next one is dequeued only after state reaches 0.
/// </summary>
public class UIScrollBattleWindow : UIWindow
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
	/// Polls once a second and restarts itself. Unity stops it when the object is disabled, and
	/// OnEnable starts it again.
	/// </summary>
	IEnumerator Check()
	{
		yield return new WaitForSeconds (1f);


		if(UIMessage.instance.noticeBattle.Count>0 && Current.state<=0){

			Current = UIMessage.instance.noticeBattle.Dequeue();
			message =Current.content;

			ScrollText();

		}else{

			// FinishTween sets flag, so a repeat starts only after the previous scroll has ended.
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

		// The text starts 500 units to the right and ends at minus twice its measured width, over
		// 25 seconds. For example, text 300 wide ends at -600.
		tp.from.x=500;
		tp.from.y=0;
		tp.from.z=-10;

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

	/// <summary>
	/// Type 1 is plain text, type 2 is "name,heroId" and type 3 is "textKey,arg1,arg2". Any other
	/// shape leaves the label empty.
	/// </summary>
	void FormatMessage(){
		if (!string.IsNullOrEmpty (Current.content) && Current.type > 0) {
			
			if (Current.type == 1) {
				lbMsg.text=message;
				
			} else if (Current.type == 2) {
				
				string[] s=message.Split(',');
				if(s.Length==2){
					
					string format=UITextLib.Text("ui_Announcement_Hero");
					
					lbMsg.text= string.Format(format, s[0], belratia.client.ClientHero.GetHeroName(s[1]));
				}
				
			}else if(Current.type == 3){
				string[] s=message.Split(',');
				if(s.Length==3){
					string format=UITextLib.Text(s[0]);
					
					lbMsg.text= string.Format(format,s[1],s[2]);
					Debug.Log(lbMsg.text);
				}
			}
		}
	}

	float GetTextWidth(string msg)
	{
		GUIStyle gs = new GUIStyle();
		Vector2 v2= gs.CalcSize(new GUIContent(msg));
		
		return v2.x;
	}

	/// <summary>
	/// The tween calls this when it ends. It uses up one repeat and removes the tween, so
	/// ScrollText adds a fresh one next time.
	/// </summary>
	public void FinishTween()
	{	
		Current.state--;
		flag = true;

		if (Current.state <= 0 && UIMessage.instance.noticeBattle.Count <= 0) {
			NGUITools.SetActive (bg.gameObject, false);
		}

		lbMsg.text = string.Empty;

		TweenPosition[] ls = lbMsg.GetComponents<TweenPosition> ();
		for (int i=0; i<ls.Count(); i++) {
			Destroy(ls[i]);
		}
	}

}

public class ClientNotice{

	public int id;

	public string title;

	public string content;

	public DateTime createtime;

	public int state;

	public int sortorder;

	public int type;
}
