using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows a queue of hero dialogue lines one at a time with a typewriter effect, then runs the
/// chat's end event once the queue is empty.
/// </summary>
public class UIMissionChat : UIWindow {
    public UISprite icoHero;
    public UILabel labHeroName;
    public UILabel labChat;

    string _heroID;
    TypewriterEffect _typeEffect;
    Chat _curChat;

    /// <summary>
    /// One conversation. endEvent "null" matches no branch in EndChat, so such a chat ends in the
    /// tutorial handling.
    /// </summary>
    public class Chat
    {
        public string missionID = "default";
        public string eventName = "default";
        public string endEvent  = "null";
        public Queue<string> chats = new Queue<string>();
    }

    public override void RefreshInfo()
    {
        belratia.client.ClientHero.GetHeroTexture(_heroID, icoHero);
        labHeroName.text = belratia.client.ClientHero.GetHeroName(_heroID);
    }

    /// <summary>
    /// Frees assets left unreferenced once the window has closed.
    /// </summary>
    protected override void OnClosed()
    {
        icoHero.atlas.spriteMaterial.SetTexture(string.Empty, null);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// This single message is queued as given, not looked up through UITextLib like the array
    /// overloads, so it must already be display text.
    /// </summary>
    public void StartChat(string msg, string heroID)
    {
        _heroID = heroID;
        _curChat = new Chat();
        _curChat.chats.Enqueue(msg);
        StepChat();
    }

    public void StartChat(string[] chats, string heroID, string eventName)
    {
        _heroID = heroID;
        _curChat = new Chat();
        _curChat.eventName = eventName;

        // Entries are text keys, and null entries are skipped. An empty or all-null array goes
        // straight to EndChat without opening the window.
        foreach (var line in chats)
            if(line != null)
                _curChat.chats.Enqueue(UITextLib.Text(line));

        StepChat();
    }

    public void StartChat(string[] chats, string heroID)
    {
        _heroID = heroID;
        _curChat = new Chat();

        foreach (var line in chats)
            if (line != null)
                _curChat.chats.Enqueue(UITextLib.Text(line));

        StepChat();
    }

    public void StartChat(string[] chats, string heroID, string missionID, string eventName)
    {
        // Passes "null" as the end event, so EndChat falls through to tutorial handling.
        StartChat(chats, heroID, missionID, eventName, "null");
    }

    public void StartChat(string[] chats, string heroID, string missionID, string eventName, string endEvent)
    {
        _heroID = heroID;
        _curChat = new Chat();
        _curChat.endEvent = endEvent;
        _curChat.missionID = missionID;
        _curChat.eventName = eventName;

        foreach (var line in chats)
            if (line != null)
                _curChat.chats.Enqueue(UITextLib.Text(line));

        StepChat();
    }

    /// <summary>
    /// Shows the next line, or ends the chat when none are left. A typewriter still attached is
    /// destroyed, not reused. A new one is attached only when none exists.
    /// </summary>
    void StepChat()
    {
        if(_curChat.chats.Count > 0)
        {
            if(_typeEffect != null)
            {
                Destroy(_typeEffect);
            }else{
                _typeEffect = labChat.gameObject.AddComponent<TypewriterEffect>();
                _typeEffect.charsPerSecond = 50;
            }

            labChat.text = _curChat.chats.Dequeue();

            // The first line opens the window, and later lines reuse it.
            if(state != UIWindow.State.Opened)
                Open();
        }else{
            // Mission ID and end event are passed as arguments because _curChat is cleared before
            // the coroutine resumes.
            StartCoroutine(EndChat(_curChat.missionID, _curChat.endEvent));
            _curChat = null;
        }
    }

    IEnumerator EndChat(string missionID, string endEvent)
    {
        SceneBase.instance.BackUI();         
        // Acts on the end event only after leaving the chat UI and waiting to the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        if (endEvent == "mission")
        {
            UIManager.instance.winMission.Show(belratia.client.MissionHelper.Instance.current);
        }
        else if (endEvent == "gotoMain" && ScenesManager.instance.currentScene != "Main")
        {
            Client.instance.RequestChangeState(elnovik.GameState.Type.manor);
        }
        else if (endEvent == "gotoLevel" && ScenesManager.instance.currentScene != "Level")
        {
            Client.instance.RequestChangeState(elnovik.GameState.Type.mission);
        }
        else if (endEvent == "new_Mission")
        {
            UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.Mission);
        }
        else if (endEvent == "new_Battle")
        {
            UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.Battle);
        }
        else if (endEvent == "new_War")
        {
            UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.RandomWar);
        }
        else if (endEvent == "new_Friend")
        {
            UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.Friend);
        }
        else if (endEvent == "new_HeroAdvance")
        {
            UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.HeroAdvance);
        }
        else if (endEvent == "lookAt_Train" && ScenesManager.instance.currentScene == "Main")
        {
            // The cast relies on the Main scene root being a Scene_Main, which the currentScene
            // check guards.
            var sceneRoot = SceneBase.instance as Scene_Main;
            sceneRoot.LookAtBuiliding(elnovik.Building.Type.Exp);
        }
        else
        {
            // A chat of no mission (a scene's own guide) hands the tutorial on at once.
            SceneBase.instance.DealTutorial(missionID, missionID == "default" ? TutorialLib.DealType.Instant : TutorialLib.DealType.EndChat);
        }
    }

    /// <summary>
    /// A tap while a line is typing finishes it. A tap with no effect attached advances to the next
    /// line.
    /// </summary>
    void OnClick()
    {
        if(_typeEffect != null)
        {
            _typeEffect.EndEffect();
        }else{
            StepChat();
        }
    }
}
