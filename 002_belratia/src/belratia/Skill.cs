using elnovik.excel;
using cslib;

namespace belratia
{
	namespace client
	{
		public class ClientSkill : elnovik.Skill
		{
			public ClientSkill(ClientHero _hero, string _id, int _index) : base(_hero, _id, _index) { }
			
			public static string GetSkillType(string skillId)
			{
				Skill skill = _ExcelSet.Instance.skill.Items[skillId];
				if(skill == null)
				{
					return string.Empty;
				}
				
				// None and any unlisted mode both show as the common type.
				switch(skill.battleLimit)
				{
				case elnovik.Battle.Mode.none:
					return UITextLib.Text("ui_SkillType_Common");
				case elnovik.Battle.Mode.melee:
					return UITextLib.Text("ui_SkillType_Melee");
				case elnovik.Battle.Mode.challenge:
					return UITextLib.Text("ui_SkillType_Challenge");
				default:
					return UITextLib.Text("ui_SkillType_Common");
				}
			}
		}

		public class ClientSkillTree : elnovik.SkillTree
		{
			public ClientSkillTree(ClientHero _owner) : base(_owner) { }
			
			public ClientHero owner { get { return base.owner as ClientHero; } }
			
			/// <summary>
			/// Overridden so the base tree creates ClientSkill objects bound to this hero.
			/// </summary>
			public override elnovik.Skill NewSkill(string id, int position) { return new ClientSkill(owner, id, position); }
		}
	}
}
