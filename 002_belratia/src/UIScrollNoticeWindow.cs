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
/// Same scrolling loop as the battle window, fed from noticeUser.
/// </summary>
public class UIScrollNoticeWindow:UIWindow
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
		
		if(UIMessage.instance.noticeUser.Count>0 && Current.state<=0){
			
			Current = UIMessage.instance.noticeUser.Dequeue();
			message = Current.content;
			
			ScrollText();
			
		}else{
			
			if(flag && Current.state>0){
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
		
		// Ends at minus twice the text width. For example, text 300 wide ends at -600 after 25
		// seconds.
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
	/// Type 2 is "name,heroId", type 4 is "textKey,arg,heroId,number", type 5 is
	/// "textKey,arg,textKey" and type 6 is "textKey,arg,heroId". A wrong field count, or type 1,
	/// leaves the label empty.
	/// </summary>
	void FormatMessage(){
		if (!string.IsNullOrEmpty (Current.content) && Current.type > 0) {
			
			if (Current.type == 2) {
				
				string[] s=message.Split(',');
				if(s.Length==2){
					
					string format=UITextLib.Text("ui_Announcement_Hero");
					
					lbMsg.text= string.Format(format, s[0], belratia.client.ClientHero.GetHeroName(s[1]));
				}
				
			}else if(Current.type == 4){
				string[] s=message.Split(',');
				if(s.Length==4){
					
					string format=UITextLib.Text(s[0]);
					ClientHero ch=new ClientHero(AccountSet.Instance.current, s[2]);
					// The profession name comes from the hero template plus the number in field 3.
					// Convert.ToInt32 throws if that field is not a number.
					lbMsg.text= string.Format(format,s[1],belratia.client.ClientHero.GetHeroName(s[2]),belratia.client.ClientHero.ProfessionName(ch.template.profession,Convert.ToInt32(s[3])));
				}
			}else if(Current.type == 5){
				string[] s=message.Split(',');
				if(s.Length==3){
					
					string format=UITextLib.Text(s[0]);
					
					lbMsg.text= string.Format(format,s[1],UITextLib.Text(s[2]));
				}
			}else if(Current.type == 6){
				string[] s=message.Split(',');
				if(s.Length==3){
					
					string format=UITextLib.Text(s[0]);
					lbMsg.text= string.Format(format,s[1],belratia.client.ClientHero.GetHeroName(s[2]));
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
	/// Uses up one repeat and removes the finished tween so that ScrollText adds a new one.
	/// </summary>
	public void FinishTween()
	{	

		Current.state--;
		flag = true;

		// The background stays up between notices and hides only when this notice is done and the
		// queue is empty.
		if (Current.state <= 0 && UIMessage.instance.noticeUser.Count <= 0) {
			NGUITools.SetActive (bg.gameObject, false);
		}

		lbMsg.text = string.Empty;

		TweenPosition[] ls = lbMsg.GetComponents<TweenPosition> ();
		for (int i=0; i<ls.Count(); i++) {
			Destroy(ls[i]);
		}
	}


}
