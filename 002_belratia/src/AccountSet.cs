using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using elnovik;
using cslib;
using cslib.LitJson;
using LitJson;
using elnovik.excel;
using belratia.client;
using UnityEngine;
/// <summary>
/// Registry of client-side accounts that turns server messages into changes on ClientAccount
/// objects. It tracks two of them: the player's own account (self) and the account now on screen
/// (current).
/// </summary>
public class AccountSet : cslib.AccountSet<ClientAccount>
{
    /// <summary>
    /// Raised after current has been replaced, so subscribers already see the new account.
    /// </summary>
    public delegate void AppointEvent(WatchMode watchMode, bool changeScene);
    public event AppointEvent appointEvent;
    static readonly AccountSet instance = new AccountSet();
    public static AccountSet Instance { get { return instance; } }

    /// <summary>
    /// Account being viewed. It holds its own reference only while it differs from self.
    /// </summary>
    public ClientAccount current { get; private set; }
    /// <summary>
    /// Player's own account. It is set by the first ACCOUNT message after Reset and referenced once
    /// for as long as it stays set.
    /// </summary>
    public ClientAccount self { get; private set; }
    /// <summary>
    /// Drops every account and both pointers, so the next ACCOUNT message becomes self again.
    /// </summary>
    public void Reset()
    {
        Clear();
        self = null;
        current = null;
    }

    public void Update(float deltaTime)
    {
        foreach(var i in cloneItems)
        {
            i.OnUpdate(deltaTime);
        }
    }

    /// <summary>
    /// Each subscription here has a matching removal in UnRegistResponse. Registering twice without
    /// unregistering makes every handler run twice per message.
    /// </summary>
    public void RegistResponse(Client thiz)
    {
        var response = thiz.response;
        response[OperationCode.S2C.appointAccount].Event += Response_AppointAccount;
        response[OperationCode.S2C.account].Event += Response_Account;
        response[OperationCode.S2C.garrison].Event += Response_Garrison;
        response[OperationCode.S2C.building].Event += Response_Building;
        response[OperationCode.S2C.hero].Event += Response_Hero;
        response[OperationCode.S2C.material].Event += Response_Material;
        response[OperationCode.S2C.mission].Event += Response_Mission;
        response[OperationCode.S2C.march].Event += Response_March;
        response[OperationCode.S2C.equip].Event += Response_Equip;
        response[OperationCode.S2C.tutorial].Event += Response_Tutorial;
        response[OperationCode.S2C.attention].Event += Response_Attention;
        response[OperationCode.S2C.mail].Event += Response_Mail;
        response[OperationCode.S2C.defense].Event += Response_Defense;
        response[OperationCode.S2C.timer].Event += Response_Timer;
        response[OperationCode.S2C.competition].Event += Response_Competition;
        response[OperationCode.S2C.selectCamp].Event += Response_SelectCamp;
        response[OperationCode.S2C.skill].Event += Response_Skill;
        // Handlers bound to thiz's sub-objects are tied to those instances. Unregistering only
        // removes them if thiz still holds the same objects.
        response[OperationCode.S2C.battle].Event += thiz.gsBattle.Response_Battle;
        response[OperationCode.S2C.domain].Event += thiz.gsDomain.Response_Domain;
        response[OperationCode.S2C.accountHeadList].Event += thiz.gsLogin.Response_AccountHeadList;
        response[OperationCode.S2C.serverTime].Event += thiz.gsManor.Response_ServerTime;
        response[OperationCode.S2C.supplies].Event += thiz.gsManor.Response_Supplies;
        response[OperationCode.S2C.addsoldier].Event += thiz.gsManor.Response_AddSoldier;
        response[OperationCode.S2C.plantHavest].Event += thiz.gsManor.Response_PlantHavest;
        response[OperationCode.S2C.factoryHavest].Event += thiz.gsManor.Response_FactoryHavest;
        response[OperationCode.S2C.orandanceHavest].Event += thiz.gsManor.Response_OraneanceHavest;
        response[OperationCode.S2C.missionOperate].Event += thiz.gsMission.Response_Mission;
        response[OperationCode.S2C.randomWar].Event += thiz.gsRandomWar.Response_RandomWar;
        response[OperationCode.S2C.feedback].Event += Response_FeedBack;
        response[OperationCode.S2C.challengeHero].Event += thiz.gsPractice.Response_ChallengeHero;
        response[OperationCode.S2C.affair].Event += Response_Affair;
        response[OperationCode.S2C.affairClear].Event += Response_AffairClear;
        response[OperationCode.S2C.trainingPlace].Event += thiz.gsManor.Response_TrainingPlace;
        response[OperationCode.S2C.science].Event += Response_Science;
        response[OperationCode.S2C.accountQueryRepair].Event += Response_AccountQueryRepair;
        response[OperationCode.S2C.openBox].Event += UIMessage.instance.ShowMaterialBox;
        response[OperationCode.S2C.handBook].Event += UIMessage.instance.ShowHandBook;
        response[OperationCode.S2C.makeUp].Event += UIMessage.instance.Response_MakeUp;
        response[OperationCode.S2C.notice].Event += Reseponse_Notice;
    }
    /// <summary>
    /// Must mirror RegistResponse line for line. Removing a handler that was never added is a no-op
    /// in C#, so a missed pairing fails silently.
    /// </summary>
    public void UnRegistResponse(Client thiz)
    {
        var response = thiz.response;
        response[OperationCode.S2C.appointAccount].Event -= Response_AppointAccount;
        response[OperationCode.S2C.account].Event -= Response_Account;
        response[OperationCode.S2C.garrison].Event -= Response_Garrison;
        response[OperationCode.S2C.building].Event -= Response_Building;
        response[OperationCode.S2C.hero].Event -= Response_Hero;
        response[OperationCode.S2C.material].Event -= Response_Material;
        response[OperationCode.S2C.mission].Event -= Response_Mission;
        response[OperationCode.S2C.march].Event -= Response_March;
        response[OperationCode.S2C.equip].Event -= Response_Equip;
        response[OperationCode.S2C.tutorial].Event -= Response_Tutorial;
        response[OperationCode.S2C.attention].Event -= Response_Attention;
        response[OperationCode.S2C.mail].Event -= Response_Mail;
        response[OperationCode.S2C.defense].Event -= Response_Defense;
        response[OperationCode.S2C.timer].Event -= Response_Timer;
        response[OperationCode.S2C.competition].Event -= Response_Competition;
        response[OperationCode.S2C.selectCamp].Event -= Response_SelectCamp;
        response[OperationCode.S2C.skill].Event -= Response_Skill;
        response[OperationCode.S2C.battle].Event -= thiz.gsBattle.Response_Battle;
        response[OperationCode.S2C.domain].Event -= thiz.gsDomain.Response_Domain;
        response[OperationCode.S2C.accountHeadList].Event -= thiz.gsLogin.Response_AccountHeadList;
        response[OperationCode.S2C.serverTime].Event -= thiz.gsManor.Response_ServerTime;
        response[OperationCode.S2C.supplies].Event -= thiz.gsManor.Response_Supplies;
        response[OperationCode.S2C.addsoldier].Event -= thiz.gsManor.Response_AddSoldier;
        response[OperationCode.S2C.plantHavest].Event -= thiz.gsManor.Response_PlantHavest;
        response[OperationCode.S2C.factoryHavest].Event -= thiz.gsManor.Response_FactoryHavest;
        response[OperationCode.S2C.orandanceHavest].Event -= thiz.gsManor.Response_OraneanceHavest;
        response[OperationCode.S2C.missionOperate].Event -= thiz.gsMission.Response_Mission;
        response[OperationCode.S2C.randomWar].Event -= thiz.gsRandomWar.Response_RandomWar;
        response[OperationCode.S2C.feedback].Event -= Response_FeedBack;
        response[OperationCode.S2C.challengeHero].Event -= thiz.gsPractice.Response_ChallengeHero;
        response[OperationCode.S2C.affair].Event -= Response_Affair;
        response[OperationCode.S2C.affairClear].Event -= Response_AffairClear;
        response[OperationCode.S2C.trainingPlace].Event -= thiz.gsManor.Response_TrainingPlace;
        response[OperationCode.S2C.science].Event -= Response_Science;
        response[OperationCode.S2C.accountQueryRepair].Event -= Response_AccountQueryRepair;
        response[OperationCode.S2C.openBox].Event -= UIMessage.instance.ShowMaterialBox;
        response[OperationCode.S2C.handBook].Event -= UIMessage.instance.ShowHandBook;
        response[OperationCode.S2C.makeUp].Event -= UIMessage.instance.Response_MakeUp;
        response[OperationCode.S2C.notice].Event -= Reseponse_Notice;
    }

    /// <summary>
    /// Switches the viewed account. The old current is released before being replaced, except when
    /// it is self, because self's reference is owned separately.
    /// </summary>
    void Response_AppointAccount(Dictionary<byte, object> parameters)
    {
        // Ids arrive boxed as int. Unboxing straight to uint would throw InvalidCastException, so
        // each handler unboxes to int and then converts.
        var account = Find((uint)(int)parameters[(byte)OperationCode.S2CAppointAccount.Account]);
        if (current != null && current != self)
        {
            Release(current);
        }
        current = account;
        // Self already holds a reference, so only a foreign account gains one here.
        if (current != self)
        {
            current.AddRef();
        }
        if (appointEvent != null)
        {
            appointEvent((WatchMode)(int)parameters[(byte)OperationCode.S2CAppointAccount.WatchMode], (bool)parameters[(byte)OperationCode.S2CAppointAccount.ChangeScene]);
        }
    }
    /// <summary>
    /// Creates or updates an account from its attribute set.
    /// </summary>
    void Response_Account(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)elnovik.Account.SyncKey.id];
        var account = Find(id);
        if (account == null)
        {
            // Refrence is paired with an immediate DecRef so that this handler keeps no reference
            // of its own. Only the self branch below pins the account.
            account = Refrence(id);
            account.DecRef();
        }
        account.attributes.Fill(parameters);
        // Every key in the message raises an attribute event, the account id key included.
        foreach (var i in parameters)
            account.Receive((byte)elnovik.Account.QueryCategory.Attribute, (elnovik.Account.SyncKey)i.Key);
        // Only the first ACCOUNT message after Reset sets self. Later ones update attributes but
        // never change which account self is.
        if (self == null)
        {
            self = account;
            self.AddRef();
        }
    }
    void Response_Garrison(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CGarrison.Account];
        var account = Find(id);
        if (account == null) return;
        var mode = (OperationCode.S2CGarrison)(int)parameters[(byte)OperationCode.S2CGarrison.Mode];
        int location = (int)parameters[(byte)OperationCode.S2CGarrison.Location];
        switch (mode)
        {
            // Reuses the garrison at this location if one exists. Otherwise it registers a new one
            // before filling, so the receive event always finds it in place.
            case OperationCode.S2CGarrison.sync:
                {
                    ClientGarrison garrison = null;
                    if (account.garrisonsClone.ContainsKey(location))
                    {
                        garrison = account.garrisonsClone[location] as ClientGarrison;
                    }
                    else
                    {
                        garrison = new ClientGarrison(account, location);
                        account.SetGarrison(location, garrison);
                    }
                    account.FillGarrison(garrison, parameters);
                    account.Receive((byte)elnovik.Account.QueryCategory.Garrison, location);
                    break;
                }
            // Removal raises no receive event, and unknown modes are ignored.
            case OperationCode.S2CGarrison.remove:
                account.RemoveGarrison(location);
                break;
            default:
                break;
        }
    }
    void Response_Building(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CBuilding.Account];
        var account = Find(id);
        if (account == null) return;
        int location = (int)parameters[(byte)OperationCode.S2CBuilding.Location];
        // Locations at or beyond landNum are dropped. Every lower index is expected to already
        // have a building, since the entry is filled without a null check.
        if (location >= account.landNum) return;
        var building = account.buildingsClone[location] as ClientBuilding;
        building.attributes.Fill(parameters);
    }
    void Response_Hero(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)elnovik.Hero.SyncKey.account];
        var account = Find(id);
        if (account == null) return;

        var heroId = parameters[(byte)elnovik.Hero.SyncKey.id] as string;
        // Presence of the Delete key alone means deletion, whatever its value. Deleting a hero
        // that isn't known does nothing.
        if (parameters.ContainsKey((byte)elnovik.Hero.SyncKey.del))
        {
            var hero = account.FindHero(heroId);
            if (hero != null)
                account.RemoveHero(hero);
        }
        else
        {
            var hero = account.RetrieveHero(heroId);
            hero.attributes.Fill(parameters);

            account.Receive((byte)elnovik.Account.QueryCategory.Hero, hero.id);
        }
    }
    void Response_Material(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)elnovik.Account.ResponseParameterKey.account];
        var account = Find(id);
        if (account == null) return;

        var materialID = (string)parameters[(byte)elnovik.Account.ResponseParameterKey.reason];
        int amount = (int)parameters[(byte)elnovik.Account.ResponseParameterKey.num];
        account.SetMaterial(materialID, amount);
    }
    void Response_Mission(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CMission.Account];
        var account = Find(id);
        if (account == null) return;

        var missionID = (string)parameters[(byte)OperationCode.S2CMission.Mission];
        int progress = (int)parameters[(byte)OperationCode.S2CMission.Progress];
        int status = (int)parameters[(byte)OperationCode.S2CMission.Status];
        account.SetMission(missionID, progress, status);
    }
    void Response_Science(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CScience.Account];
        var account = Find(id);
        if (account == null) return;

        elnovik.Science sc = new elnovik.Science();
        // Convert.ToInt32 accepts any boxed numeric type, unlike the direct int unboxing used
        // elsewhere.
        sc.id = System.Convert.ToInt32(parameters[(byte)OperationCode.S2CScience.ScienceID]);
        sc.account = account.id;
        sc.science_id = parameters[(byte)OperationCode.S2CScience.SHString] as string;
        sc.level = System.Convert.ToInt32(parameters[(byte)OperationCode.S2CScience.IntLevel]);

        // Keyed by science_id, so a later message for the same science replaces the earlier entry.
        account.ClientSciences[sc.science_id] = sc;
    }
    void Response_March(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CMarch.Account];
        var account = Find(id);
        if (account == null) return;

        int location = (int)parameters[(byte)OperationCode.S2CMarch.Location];
        var page = (string)parameters[(byte)OperationCode.S2CMarch.Page];
        float time = (float)parameters[(byte)OperationCode.S2CMarch.Time];
        // A missing System key becomes int.MaxValue and is passed on like any other value.
        int system = parameters.ContainsKey((byte)OperationCode.S2CMarch.System) ? (int)parameters[(byte)OperationCode.S2CMarch.System] : int.MaxValue;
        account.SetMarch(location, page, time, system);
    }
    void Response_Equip(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)Equip.SyncKey.account];
        var account = Find(id);
        if (account == null) return;

        var heroId = parameters[(byte)Equip.SyncKey.hero] as string;
        var hero = account.FindHero(heroId) as ClientHero;
        // Equipment for a hero this client doesn't know is ignored.
        if (hero == null) return;

        var type = (Equip.Type)(int)parameters[(byte)Equip.SyncKey.type];
        hero.FillEquipTree(type, parameters);
    }
    void Response_Tutorial(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CTutorial.Account];
        var account = Find(id);
        if (account == null) return;

        var tutID = parameters[(byte)OperationCode.S2CTutorial.TutorialID] as string;
        int step = (int)parameters[(byte)OperationCode.S2CTutorial.Step];
        account.FillTutorial(tutID, step);
    }
    void Response_Attention(Dictionary<byte, object> parameters)
    {
        var mode = (OperationCode.S2CAttention)(int)parameters[(byte)OperationCode.S2CAttention.Mode];
        var id = (uint)(int)parameters[(byte)OperationCode.S2CAttention.Account];
        var account = Find(id);
        if (account == null) return;
        switch (mode)
        {
            case OperationCode.S2CAttention.Add:
                {
                    var attentionUserId = (uint)(int)parameters[(byte)OperationCode.S2CAttention.AttentionUser];
                    account.AddAttention(attentionUserId);
                }
                break;
            case OperationCode.S2CAttention.Remove:
                {
                    var attentionUserId = (uint)(int)parameters[(byte)OperationCode.S2CAttention.AttentionUser];
                    account.RemoveAttention(attentionUserId);
                }
                break;
            case OperationCode.S2CAttention.FoundList:
                {
                    int aeventType = (int)parameters[(byte)OperationCode.S2CAttention.AttentionEventType];
                    var attentions = new List<uint>();
                    // After the first three keys, every further key is an account id, read in key
                    // order up to Count - 1. For example, Count 6 reads keys 3, 4 and 5 as three
                    // ids. The keys must be contiguous, or the lookup throws.
                    for (int i = 3; i < parameters.Count; i++)
                    {
                        attentions.Add((uint)(int)parameters[(byte)i]);
                    }

                    account.RaiseAttentionEvent(attentions, mode, aeventType);
                }
                break;
            case OperationCode.S2CAttention.AddFans:
                {
                    var attentionUserId = (uint)(int)parameters[(byte)OperationCode.S2CAttention.AttentionUser];
                    account.AddFans(attentionUserId);
                }
                break;
            case OperationCode.S2CAttention.RemoveFans:
                {
                    var attentionUserId = (uint)(int)parameters[(byte)OperationCode.S2CAttention.AttentionUser];
                    account.RemoveFans(attentionUserId);
                }
                break;
            case OperationCode.S2CAttention.Assist:
                {
                    // 自己攻击了他人，减助攻次数
                    var attentionUserId = (uint)(int)parameters[(byte)OperationCode.S2CAttention.AttentionUser];
                    // Looks the target up in self's attention list, not in the account named by
                    // the message. The count is overwritten with the server's value rather than
                    // decremented here.
                    Attention attention = Instance.self.FindAttention(attentionUserId);
                    if (attention != null && attention.accountID == attentionUserId)
                    {
                        var assistTimes = (int)parameters[(byte)OperationCode.S2CAttention.HelpTimes];
                        attention.assistTimes = assistTimes;
                    }
                }
                break;
        }
    }
    void Response_Mail(Dictionary<byte, object> parameters)
    {
        var mode = (OperationCode.S2CMail)(int)parameters[(byte)OperationCode.S2CMail.Mode];
        // Mail messages carry no account lookup. They go straight to MailHelper by mode, and
        // unknown modes are dropped.
        switch (mode)
        {
            case OperationCode.S2CMail.count:
                MailHelper.Instance.OnReceiveMailCounts(parameters);
                break;
            case OperationCode.S2CMail.content:
                MailHelper.Instance.OnReceiveMail(parameters);
                break;
            case OperationCode.S2CMail.requestResult:
                MailHelper.Instance.OnRequestResult(parameters);
                break;
            default:
                break;
        }
    }
    void Response_Defense(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CDefense.Account];
        var account = Find(id);
        if (account == null) return;
        var abbr = parameters[(byte)OperationCode.S2CDefense.Abbr] as string;
        var defense = new Defense(account, abbr);
        // Everything after the first two keys is a soldier count in SoldierType order. For
        // example, Count 5 fills types 0 to 2 from keys 2 to 4.
        for (int i = 0; i < parameters.Count - 2; i++)
        {
            defense[(SoldierType)i] = (int)parameters[(byte)(i + 2)];
        }
        account.AddDefense(defense);
    }
    void Response_Timer(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CTimer.Account];
        var account = Find(id);
        if (account == null) return;

        var systemID = (int)parameters[(byte)OperationCode.S2CTimer.SystemId];
        var time = (float)parameters[(byte)OperationCode.S2CTimer.Time];
        account.SetTimer(systemID, time);
    }
    void Response_Competition(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CCompetition.Account];
        var account = Find(id);
        if (account == null) return;
        account.SetCompetition((int)parameters[(byte)OperationCode.S2CCompetition.CompetitionRank],
                                (int)parameters[(byte)OperationCode.S2CCompetition.MatchRank],
                                (int)parameters[(byte)OperationCode.S2CCompetition.History],
                                (DateTime)parameters[(byte)OperationCode.S2CCompetition.WelfareTime],
                                (DateTime)parameters[(byte)OperationCode.S2CCompetition.CompetitionTime]);
        // Passes null as event data, so listeners must re-read the account's competition fields.
        account.Receive((byte)elnovik.Account.QueryCategory.Competition, null);
    }

    /// <summary>
    /// Starts the hero's self-introduction chat. The hero is looked up in current, not in an
    /// account from the message.
    /// </summary>
    public void Response_SelectCamp(Dictionary<byte, object> parameters)
    {
        string heroID = (string)parameters[(byte)OperationCode.S2CSelectCamp.HeroID];

        UIMissionChat chat = UIManager.instance.winMissionChat;
        string str = UITextLib.Text("ui_HeroChat_SelfIntro");
        elnovik.Hero hero = AccountSet.Instance.current.FindHero(heroID);
        // If the hero isn't found, the text is shown unformatted.
        if (hero != null)
            str = string.Format(str, UITextLib.Text(_ExcelSet.Instance.hero.Items[hero.id].name));
        chat.StartChat(str, heroID);
    }

    public void Response_Skill(Dictionary<byte, object> parameters)
    {
        OperationCode.S2CSkill opcode = (OperationCode.S2CSkill)(int)parameters[(byte)OperationCode.S2CSkill.Code];
        switch (opcode)
        {
            case OperationCode.S2CSkill.sync:
                {
                    uint accountID = (uint)(int)parameters[(byte)(OperationCode.S2CSkill.AccountID)];
                    ClientAccount account = AccountSet.Instance.Find(accountID);
                    if (account == null) return;

                    string heroID = (string)parameters[(byte)(OperationCode.S2CSkill.HeroID)];
                    ClientHero hero = account.FindHero(heroID) as ClientHero;
                    if (hero == null) return;

                    hero.FillSkillTree(parameters);
                }
                break;
            case OperationCode.S2CSkill.operateResult:
                {
                    // The SkillSlot key carries the result code. Other codes show nothing.
                    OperationCode.SkillResult result = (OperationCode.SkillResult)(int)parameters[(byte)OperationCode.S2CSkill.SkillSlot];
                    switch (result)
                    {
                        case OperationCode.SkillResult.slotFailed:
                            UIMessage.instance.SendMes(UITextLib.Text("ui_skill_slot_open_failed"));
                            break;
                        case OperationCode.SkillResult.slotSuccess:
                            UIMessage.instance.SendMes(UITextLib.Text("ui_skill_slot_open_success"));
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keys are positional: 0 is the type, 1 is a text key, and the rest depend on the type.
    /// </summary>
    public void Response_FeedBack(Dictionary<byte, object> parameters)
    {
        byte i = 0;
        FeedBack.FeedBackType type = (FeedBack.FeedBackType)(int)parameters[i++];
        string text = (string)parameters[i++];
        int count = parameters.Count;
        switch (type)
        {
            case FeedBack.FeedBackType.EFBT_TIPS:
                {
                    string str = string.Format("{0}", UITextLib.Text(text));
                    // Each remaining key is applied in its own string.Format pass, and each pass
                    // fills only {0}. A second argument therefore needs one more level of brace
                    // escaping in the template. For example, "{0} got {{0}}" with "A" then "5"
                    // gives "A got {0}" and then "A got 5". A template with {1}, or an argument
                    // containing braces, throws FormatException.
                    for (byte j = i; j < count; j++)
                    {
                        str = string.Format(str, parameters[j].ToString());
                    }
                    UIMessage.instance.SendMes(str);
                }
                break;
            case FeedBack.FeedBackType.EFBT_ICO:
                {
                    // Key 2 holds the value. The text is passed on as received, without a
                    // UITextLib lookup.
                    int value = (int)parameters[i++];
                    UIMessage.instance.SendPropertyHUDMes(value, text);
                }

                break;
            case FeedBack.FeedBackType.EFBT_CHAT:
                {
                    string sender = (string)parameters[i++];
                    UIMissionChat chat = UIManager.instance.winMissionChat;
                    // With an empty sender, no chat is started.
                    if (!string.IsNullOrEmpty(sender))
                    {
                        string str = UITextLib.Text(text);
                        for (byte j = i; j < count; j++)
                        {
                            str = string.Format(str, parameters[j].ToString());
                        }
                        chat.StartChat(str, sender);
                    }
                }
                break;
            default:
                break;
        }
    }

    public void Reseponse_Notice(Dictionary<byte, object> parameters)
    {
        string json = parameters[0].ToString();
        // An empty payload leaves the existing notices untouched.
        if (!string.IsNullOrEmpty(json))
        {
            ServerData.instance.Notices = JsonMapper.ToObject<List<Notice>>(json);
        }
    }

    public void Response_Affair(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CAffair.AccountId];
        var account = Find(id);
        if (account == null) return;
        DayAffair dayAffair = new DayAffair();
        dayAffair.ID = (int)parameters[(byte)OperationCode.S2CAffair.id];
        dayAffair.Account = (int)parameters[(byte)OperationCode.S2CAffair.account];
        dayAffair.AffairDay = (DateTime)parameters[(byte)OperationCode.S2CAffair.affairday];
        dayAffair.HeroIndex = (int)parameters[(byte)OperationCode.S2CAffair.heroIndex];
        dayAffair.HeroExcelID = (string)parameters[(byte)OperationCode.S2CAffair.heroExcelID];
        dayAffair.AffairType = (int)parameters[(byte)OperationCode.S2CAffair.affairType];
        dayAffair.Star = (int)parameters[(byte)OperationCode.S2CAffair.star];
        dayAffair.CreateTime = (DateTime)parameters[(byte)OperationCode.S2CAffair.createtime];
        // One affair per hero index. Later affairs for the same index are ignored until
        // AffairClear empties the table.
        if (!account.dayAffairs.ContainsKey(dayAffair.HeroIndex))
            account.dayAffairs.Add(dayAffair.HeroIndex, dayAffair);
    }

    public void Response_AffairClear(Dictionary<byte, object> parameters)
    {

        var id = (uint)(int)parameters[(byte)OperationCode.S2CAffair.AccountId];
        var account = Find(id);
        if (account == null) return;
        UIMessage.instance.SendMes("内政任务刷新啦……");
        account.dayAffairs.Clear();
    }

    public void Response_AccountQueryRepair(Dictionary<byte, object> parameters)
    {
        var id = (uint)(int)parameters[(byte)OperationCode.S2CAccountQueryRepairTime.Account];
        var account = Find(id);

        if (account == null)
            return;
        var eventtype = (int)parameters[(byte)OperationCode.S2CAccountQueryRepairTime.EventType];
        var data = parameters[(byte)OperationCode.S2CAccountQueryRepairTime.EventData];
        // Forwards the raw event type and data to the account unchanged.
        account.Receive(eventtype, data);
    }
}
