using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using Random = UnityEngine.Random;

namespace belratia
{
	namespace client
	{
		/// <summary>
		/// Client-side hero. It adds the scene model, a floating status bar, display helpers and
		/// server requests to elnovik.Hero.
		/// </summary>
		public class ClientHero : elnovik.Hero
		{
			public enum Formation
			{
				I, II, III, IV, V, VI
			}

			public HeroState uiState;
			public HeroStakePrompt stakePrompt;

			public ClientHero(ClientAccount _owner, string excel_id) : base(_owner, excel_id) { }

			public GameObject gameObject { get; private set; }

			public GameObject camPos { get; private set; }

			GameObject _hitPos;

			public GameObject hitPos { get { return _hitPos; } }

			public HeroNode BattleNodes { get; private set; }
			
			public MeleeWeaponTrail weaponTrail { get; private set; }

			public ClientAccount owner { get { return base.owner as ClientAccount; } }

			public ClientSkillTree skillTree { get { return base.skillTree as ClientSkillTree; } }
			
			public bool isAdvanceable
			{
				get 
				{
					// All three conditions are always evaluated. The star-effect row read is for
					// the next grade, so grade 2 reads row "3".
					bool gradeCondition = starGrade < elnovik.xml._XmlSet.Instance.heroParam.global.maxStarGrade;
					string key = (starGrade + 1).ToString(); 
					int heroRequireLevel = _ExcelSet.Instance.heroStarEffect.Items[key].requireLevel;
					bool levelCondition = level >= heroRequireLevel;
					// The hero's own id is the material key. Parts held must reach the count for
					// the next star.
					bool starMat = GetPartMaterial().num >= GetPartRequireNum();
					return gradeCondition && levelCondition && starMat;
				}
			}
			
			protected override SkillTree NewSkillTree() { return new ClientSkillTree(this); }

			/// <summary>
			/// Spawns the model at position and hangs a shadow, the wobble, a hit point and the
			/// status bar on it. Each call makes a new hitPos, so the bar is retargeted every time.
			/// </summary>
			public void CreateInstance(Vector3 position)
			{
				GameObject prefab = PrefabManager.instance.Query("Hero/" + template.prefab);
				gameObject = UnityEngine.Object.Instantiate(prefab, position, new Quaternion()) as GameObject;

				prefab = PrefabManager.instance.Query("Addons/BlobShadow");
				GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
				go.transform.parent = gameObject.transform;
				// The shadow sits 0.1 above the model origin, clear of the ground plane.
				go.transform.localPosition = new Vector3(0f, 0.1f, 0f);
				// Stays null if the shadow prefab carries no HeroStakePrompt.
				stakePrompt = go.GetComponent<HeroStakePrompt> ();

				gameObject.AddComponent<Wobble>();
				
				_hitPos = new GameObject("hitPos");
				_hitPos.transform.parent = gameObject.transform;
				// The status bar follows this point, 2 units above the model origin.
				_hitPos.transform.localPosition = new Vector3(0f, 2f, 0f);

				BattleNodes = gameObject.GetComponent<HeroNode>();
				// Added only when the prefab lacks one, so a hero never ends up with two HeroNode
				// components.
				if ( BattleNodes == null )
				{
					BattleNodes = gameObject.AddComponent<HeroNode>();
				}

				weaponTrail = gameObject.GetComponentInChildren<MeleeWeaponTrail>();

				// Unity's == reports a destroyed object as null, so a bar removed by
				// DestroyInstance is rebuilt here. No bar is made while there is no UI root.
				if (uiState == null && UIPanelRoot.go != null)
				{
					uiState = NGUITools.AddChild(UIPanelRoot.go, PrefabManager.instance.Query("UI/uiHeroState")).GetComponent<HeroState>();
				}

				if (uiState != null)
				{
					uiState.follow.target = this._hitPos.transform;
				}
			}

			public void DestroyInstance()
			{
				// Destroy is deferred to the end of the frame. The shadow and hitPos go with the
				// model as its children.
				UnityEngine.Object.Destroy(gameObject);

				if (uiState != null)
				{
					NGUITools.Destroy(uiState.gameObject);
				}

				this.gameObject = null;
			}
			
			/// <summary>
			/// Partial update: a node whose key is absent keeps its level. The values must be boxed
			/// ints, or the unboxing cast throws.
			/// </summary>
			public void FillEquipTree(Equip.Type equipType, Dictionary<byte, object> parameters)
			{
				elnovik.EquipTree tree = equips[equipType];
				for ( int i = 0; i < elnovik.EquipTree.nodeNum; i++ )
				{
					// Node keys run level_0 to level_0+nodeNum-1; for example, node 2 is read from
					// level_0+2. They must fit in a byte and not meet selected.
					Equip.SyncKey key = (Equip.SyncKey)((byte)Equip.SyncKey.level_0+i);
					if ( parameters.ContainsKey((byte)key) )
					{
						tree.nodes[i].level = (int)parameters[(byte)key];
					}
				}
				if ( parameters.ContainsKey((byte)Equip.SyncKey.selected) ) 
				{
					tree.selected = (int)parameters[(byte)Equip.SyncKey.selected];
				}
			}

			/// <summary>
			/// Same partial-update rule as FillEquipTree, over SkillTree.MaxSlotCount slots.
			/// </summary>
			public void FillSkillTree(Dictionary<byte, object> parameters)
			{
				for ( int i = 0; i < SkillTree.MaxSlotCount ; i++  )
				{
					byte slotKey = (byte)((byte)SkillTree.SyncKey.Slot + i);
					byte branchKey = (byte)((byte)SkillTree.SyncKey.Branch + i);

					if ( parameters.ContainsKey(slotKey) )
					{
						skillTree.slot[i] = (SkillTree.Slot.Flag)parameters[slotKey];
					}

					if ( parameters.ContainsKey(branchKey) )
					{
						string id = parameters[branchKey] as string;
						// A null or non-string value clears that branch.
						skillTree.branch[i] = id != null ? skillTree.NewSkill(id, i) : null;
					}
				}
			}

			/// <summary>
			/// Static so a hero can be upgraded by id alone. It only sends the request and changes
			/// nothing locally.
			/// </summary>
			public static void RequestUpgrade(string heroID)
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();

				parameters[(byte)DataKey.OperationCode] = OperationCode.C2SHero.Upgrade;
				parameters[(byte)DataKey.HeroID] = heroID;
				Client.instance.SendRequest((byte)OperationCode.C2S.hero, parameters);
			}

			/// <summary>
			/// The equip requests share one payload shape and differ only in the operation code.
			/// </summary>
			public void RequestUpgradeEquip(Equip.Type equipType, int index)
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();

				parameters[(byte)DataKey.OperationCode] = OperationCode.C2SEquip.Upgrade;
				parameters[(byte)DataKey.HeroID] = id;
				parameters[(byte)DataKey.EquipType] = (int) equipType;
				parameters[(byte)DataKey.EquipIndex] = (int) index;				
				Client.instance.SendRequest((byte)OperationCode.C2S.equip, parameters);
			}

			public void RequestUseEquip( Equip.Type equipType, int index )//穿戴、换装备时用到
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();

				parameters[(byte)DataKey.OperationCode] = OperationCode.C2SEquip.Use;
				parameters[(byte)DataKey.HeroID] = id;
				parameters[(byte)DataKey.EquipType] = (int) equipType;
				parameters[(byte)DataKey.EquipIndex] = (int) index;	
				Client.instance.SendRequest((byte)OperationCode.C2S.equip, parameters);
			}

			public void RequestBreakEquip( Equip.Type equipType, int index )//分解装备时用到
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();

				parameters[(byte)DataKey.OperationCode] = OperationCode.C2SEquip.Break;
				parameters[(byte)DataKey.HeroID] = id;
				parameters[(byte)DataKey.EquipType] = (int) equipType;
				parameters[(byte)DataKey.EquipIndex] = (int) index;
				Client.instance.SendRequest((byte)OperationCode.C2S.equip, parameters);
			}

			public void RequestDepositBreakEquip( Equip.Type equipType, int index )//保存装备分解时用到
			{
				Dictionary<byte, object> parameters = new Dictionary<byte, object>();
				
				parameters[(byte)DataKey.OperationCode] = OperationCode.C2SEquip.DepositBreak;
				parameters[(byte)DataKey.HeroID] = id;
				parameters[(byte)DataKey.EquipType] = (int) equipType;
				parameters[(byte)DataKey.EquipIndex] = (int) index;
				Client.instance.SendRequest((byte)OperationCode.C2S.equip, parameters);
			}
			
			public bool isDeletable()
			{
				// The account's leading role is never deletable, and neither is a busy hero.
				if (id == AccountSet.Instance.self.leadingRole)
					return false;
				
				if(base.IsBusy())
					return false;
				
				return true;
			}

			//read hero from data
			public static string GetHeroName(elnovik.Hero hero)
			{
				elnovik.excel.Hero various = _ExcelSet.Instance.hero.Items [hero.id];
				// Quality colour tag, name, then [ffffff] so the text that follows goes back to
				// white.
				return  NameColor (various) + UITextLib.Text (various.name) + "[ffffff]";
			}

			public static string GetHeroName(string heroID)
			{
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				return NameColor (h) + UITextLib.Text (h.name) + "[ffffff]";

			}

			public static string GetHeroName(ClientMission mission)
			{
				// Returns null for any mission not completed by a stage. Otherwise it names the
				// first hero of the stage given in the first parameter.
				if (mission.record.completeFactor != elnovik.excel.Mission.CompleteFactor.WinStage)
					return null;
				
				var m_params = mission.record.completeFactorParams;
				string stageID = m_params[0];
				
				elnovik.excel.Stage s = elnovik.excel._ExcelSet.Instance.stage.Items [stageID];
				return GetHeroName (s.heroes [0]);
			}

			public static void GetHeroTexture(string heroID,UISprite uiHero){
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				Texture icon = Resources.Load ("Textures/Hero/"+h.prefab) as Texture;
				if (icon == null) {
					// Fallback icon when the hero has no texture of its own.
					icon = Resources.Load ("Textures/Hero/Hero_TYWJ_Bang") as Texture;
				}
				// This sets the texture on the atlas material, which every sprite drawn from that
				// atlas shares.
				uiHero.atlas.spriteMaterial.SetTexture("_MainTex",icon);
			}


			/// <summary>
			/// NGUI colour tags by quality. Any quality other than 1 to 3 gets no tag and keeps the
			/// current colour.
			/// </summary>
			static string NameColor(elnovik.excel.Hero heroData)
			{			
				switch (heroData.quality) {
				case 1:
					return "[00ffa0]";
				case 2:
					return "[00a0ff]";
				case 3:
					return "[ffa000]";
				default:
					break;
				}
				return String.Empty;
			}
						
			public static string GetStarIconName(string heroID)
			{
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				// Qualities 1 to 3 map to Star02 through Star04. Anything else falls back to
				// Star01.
				switch (h.quality) {
				case 1:
					return "Icon_HeroStar02";
				case 2:
					return "Icon_HeroStar03";
				case 3:
					return "Icon_HeroStar04";
				default:
					break;
				}

				return "Icon_HeroStar01";
			}

			public static Color UIColor(string heroID)
			{
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				switch (h.quality) {
				case 1:
					return new Color(0f,1f,0.5f,1f);
				case 2:
					return new Color (0f, 0.5f, 1f, 1f);
				case 3:
					return new Color (1f, 0.5f, 0f, 1f);
				default:
					break;
				}
				return Color.white;
			}

			public static string GetHeroRes(elnovik.Hero hero){
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [hero.id];
				return h.prefab;
			}

			public static string GetHeroRes(string heroID)
			{
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				return h.prefab;
			}

			public static int GetHeroLevel(string heroID)
			{
				elnovik.excel.Hero h = _ExcelSet.Instance.hero.Items [heroID];
				return h.level;
			}	
			
			public static int GetMaxExp(int level)
			{
				elnovik.excel.HeroExp h = _ExcelSet.Instance.heroExp.Items [level.ToString()];
				return h.exp;
			}

			public static ClientHero GetLeaderHero(bool isEnemy)
			{
				// Only valid while a battle is running, since it reads the current battle's
				// troops.
				ClientTroop troop = Client.instance.gsBattle.battle.selfTroop;
				if(isEnemy)
					troop = troop.opponent;

				return troop.leaderGroup.hero;
			}

			public static Dictionary<string,float> ListProperty(elnovik.Hero hero)
			{
				// Keys are UI text keys, so renaming one breaks its label lookup.
				Dictionary<string,float> prop = new Dictionary<string, float>();
				prop["item_property_Strength"] = hero.strength;
				prop["item_property_wits"] = hero.wits;
				prop["item_property_power"] = hero.power;
				prop["item_property_command"] = hero.command;
				prop["item_property_life"] = hero.lifeMax;
				prop["item_property_attack"] = hero.attack;
				prop["item_property_defense"] = hero.defense;
				prop["item_property_soldierLead"] = hero.soldierLead;
				return prop;
			}

			public elnovik.Material GetPartMaterial()
			{
				return owner.GetMaterial(this.id);
			}
			
			public int GetPartRequireNum()
			{
				// For example, template star 1 at starGrade 0 gives key "2".
				int currentGrade = template.star + starGrade + 1;//starID从1开始
				string key = currentGrade.ToString();
				// A missing row means no parts are required.
				if(_ExcelSet.Instance.heroStar.Items.ContainsKey(key))
					return _ExcelSet.Instance.heroStar.Items[key].collectNum;
				else
				return 0;
			}

			public static GameObject CreatChildInstance(GameObject parent,ClientHero hero)
			{
				// The instance is created even when parent is null; it is then left unparented and
				// null is returned.
				hero.CreateInstance(Vector3.zero);

				if (hero.gameObject != null && parent != null)
				{
					Transform trans = hero.gameObject.transform;
					trans.parent = parent.transform;
					// The transform is reset so the model sits at the parent's origin, unrotated
					// and at unit scale.
					trans.localPosition = Vector3.zero;
					trans.localRotation = Quaternion.identity;
					trans.localScale = Vector3.one;

					// The layer is applied over the whole hierarchy, so the camera that draws the
					// parent also draws the model.
					NGUITools.SetLayer(hero.gameObject,parent.layer);
					return hero.gameObject;
				}
				else 
					return null;
			}

			public string GetStateString()
			{
				ClientBuilding building = null;
				Garrison garrison = null;
				if (owner != null)
				{
					building = owner.FindBuildingByHero(this) as ClientBuilding;
					garrison = owner.FindGarrisonByHero(this);
				}
				
				// Building work takes precedence over garrison. The Busy text takes the building
				// name as {0}.
				if (building != null)
				{
					return string.Format("[ff0000]" + UITextLib.Text("ui_HeroState_Busy"), ClientBuilding.GetNameByID(building.excelID));
				}
				else if (garrison != null)
				{
					return "[00ff00]" + UITextLib.Text("ui_HeroState_Battle");
				}
				return UITextLib.Text("ui_HeroState_Free");
			}
						
			public void GetStateIcon(UISprite icon)
			{
				ClientBuilding building = null;
				ClientGarrison garrison = null;
				if (owner != null)
				{
					building = owner.FindBuildingByHero(this) as ClientBuilding;
					// A garrison that is not a ClientGarrison yields null here, so such a hero
					// shows as free.
					garrison = owner.FindGarrisonByHero(this) as ClientGarrison;
				}
				
				if (building != null)
				{
					icon.spriteName = "CharBusy";
					icon.enabled = true;
				}
				else if (garrison != null)
				{
					icon.spriteName = "CharOnBattle";
					icon.enabled = true;
				}
				else
				{
					// Free heroes show no icon.
					icon.enabled = false;
				}
			}
			
			public string ProfessionName()
			{
				string res = string.Empty;
				
				switch(template.profession)
				{
				case 0:
					res = "job_name_WuShi_Lv";
					break;
				case 1:
					res = "job_name_XiaShi_Lv";
					break;
				case 2:
					res = "job_name_BingShi_Lv";
					break;
				case 3:
					res = "job_name_CeShi_Lv";
					break;
				case 4:
					res = "job_name_FangShi_Lv";
					break;
				default:
					break;
				}
				
				// The key is prefix plus grade + 1. For example, profession 2 at grade 0 gives
				// "job_name_BingShi_Lv1", and an unknown profession leaves only the number.
				return UITextLib.Text(res + (this.starGrade + 1).ToString());
			}

			public static string ProfessionName(int profession, int starGrade = 0)
			{
				string res = string.Empty;
				
				switch(profession)
				{
				case 0:
					res = "job_name_WuShi_Lv";
					break;
				case 1:
					res = "job_name_XiaShi_Lv";
					break;
				case 2:
					res = "job_name_BingShi_Lv";
					break;
				case 3:
					res = "job_name_CeShi_Lv";
					break;
				case 4:
					res = "job_name_FangShi_Lv";
					break;
				default:
					break;
				}
				
				return UITextLib.Text(res + (starGrade + 1).ToString());
			}

			/// <summary>
			/// Sums Item_TianDiJingHua over each active upgraded node's equip and every equip that
			/// advances into it.
			/// </summary>
			public int CountEquip()
			{
				int count = 0;
				foreach( KeyValuePair<Equip.Type, elnovik.EquipTree> q in this.equips )
				{
					foreach (EquipNode m in q.Value.nodes) 
					{
						if(m.active && m.level > 0)
						{
							MaterialGroup  matGroup = null;
							EquipData equipDataTemp = null;
							equipDataTemp = elnovik.excel._ExcelSet.Instance.equipData.Items[m.equip.id];
							while (equipDataTemp != null)//总继承数的计算
							{
								matGroup = elnovik.excel._ExcelSet.Instance.materialGroup.Items[equipDataTemp.material];
								if(matGroup != null)
								{
									var items = from a in matGroup.items
												where a.material == "Item_TianDiJingHua"
												select a ;
									foreach(var item in items.ToList())
									{
										count += item.num;
									}
								}
								// SingleOrDefault throws if two equips advance into the same id.
								// The walk ends only when none does.
								equipDataTemp = elnovik.excel._ExcelSet.Instance.equipData.Items.Values.SingleOrDefault(e => e.advance == equipDataTemp.id);
							}
						}
					}
				}
				return count;
			}

			public static string GetSoldierIcon(int type)
			{
				// Soldier types come in pairs sharing one icon (0-1, 2-3, and so on). Unknown
				// types give an empty name.
				switch(type)
				{
				case 0 :
				case 1 :
					return "IcoDunJiaSoldier";
				case 2 :
				case 3 :
					return "IcoCheNuSoldier";
				case 4 :
				case 5 :
					return "IcoQiangChuiSoldier";
				case 6 :
				case 7 :
					return "IcoQiChengSoldier";
				case 8 :
				case 9 :
					return "IcoFaShuSoldier";
				default :
					return string.Empty;
				}
			}

			public void DisposeIfNoOwner()
			{
				// Only heroes not attached to an account are disposed.
				if(owner == null)
				{
					this.Dispose();
				}
			}
		}
	}
}
