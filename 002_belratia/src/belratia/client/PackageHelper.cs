using System.Collections.Generic;
using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;

namespace belratia.client
{
	/// <summary>
	/// Builds ResFactorItem lists from a material group. Each item's held amount comes from the
	/// current account.
	/// </summary>
	public class PackageHelper
	{
		private static readonly PackageHelper instance = new PackageHelper();
		public static PackageHelper Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Read on every use, so results follow account switches without any subscription.
		/// </summary>
		private ClientAccount account
		{
			get
			{
				return AccountSet.Instance.current;
			}
		}
		
		public PackageHelper()
		{
			
		}
		
		/// <summary>
		/// Clears factorItems first. Resource fields equal to 0 are left out, and the held amount
		/// for heroExp is always 0.
		/// </summary>
		public void Parse(string rewardPack, List<ResFactorItem> factorItems, List<float> chanceList = null)
		{
			factorItems.Clear();
			
			// rewardPack must be a key of materialGroup.Items.
			var group = _ExcelSet.Instance.materialGroup.Items[rewardPack];
			if(group.money != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.money, null, group.money, account.money, 1f);
				factorItems.Add(item);
			}
			if(group.food != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.food, null, group.food, account.food, 1f);
				factorItems.Add(item);
			}
			if(group.wood != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.wood, null, group.wood, account.wood, 1f);
				factorItems.Add(item);
			}
			if(group.deposit != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.deposit, null, group.deposit, account.deposit, 1f);
				factorItems.Add(item);
			}
			if(group.accountExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.accountExp, null, group.accountExp, account.exp, 1f);
				factorItems.Add(item);
			}
			if(group.heroExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.heroExp, null, group.heroExp, 0, 1f);
				factorItems.Add(item);
			}
			if(group.prestigeExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.prestigeExp, null, group.prestigeExp, account.prestigeExp, 1f);
				factorItems.Add(item);
			}
			if(group.token != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.AgainstToken, null, group.token, account.againstToken, 1f);
				factorItems.Add(item);
			}
			if(group.items != null)
			{
				for (int i = 0, j = 0; i < group.items.Count; i++)
				{
					MaterialGroup.Item group_item = group.items[i];

					// chanceList is index-aligned with group.items, and a roll at or above chance
					// means the item did not drop. With chance 0.3, a roll of 0.5 is skipped and
					// 0.1 is listed.
					if(chanceList != null && chanceList[i] >= group_item.chance)	//玩家没有获得奖励
						continue;

					// j counts only dropped items. With maxItems 2 and three drops, the first two
					// are listed; with maxItems 0, none are.
					j++;	//计数获得的奖励

					if(j > group.maxItems)	//获得的奖励次数已达到掉落上限
						break;

					string materialID = group_item.material;
					// The default hero material is replaced by the leading role, so the held count
					// refers to that hero.
					if(materialID == elnovik.Account.defaultHeroMaterial)
					{	//替换默认武将
						materialID = account.leadingRole;
					}
					var item = new ResFactorItem(ResFactorItem.Type.material, materialID, group_item.num, 
					                             account.GetMaterial(materialID).num, group_item.chance);
					factorItems.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Same rules as the overload above, but resources and materials go to separate lists. Keep
		/// the two overloads in step.
		/// </summary>
		public void Parse(string rewardPack, List<ResFactorItem> factorItemCommon, List<ResFactorItem> factorItemMaterial, List<float> chanceList)
		{
			factorItemCommon.Clear();
			factorItemMaterial.Clear();
			
			var group = _ExcelSet.Instance.materialGroup.Items[rewardPack];
			if(group.money != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.money, null, group.money, account.money, 1f);
				factorItemCommon.Add(item);
			}
			if(group.food != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.food, null, group.food, account.food, 1f);
				factorItemCommon.Add(item);
			}
			if(group.wood != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.wood, null, group.wood, account.wood, 1f);
				factorItemCommon.Add(item);
			}
			if(group.deposit != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.deposit, null, group.deposit, account.deposit, 1f);
				factorItemCommon.Add(item);
			}
			if(group.accountExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.accountExp, null, group.accountExp, account.exp, 1f);
				factorItemCommon.Add(item);
			}
			if(group.heroExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.heroExp, null, group.heroExp, 0, 1f);
				factorItemCommon.Add(item);
			}
			if(group.prestigeExp != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.prestigeExp, null, group.prestigeExp, account.prestigeExp, 1f);
				factorItemCommon.Add(item);
			}
			if(group.token != 0)
			{
				var item = new ResFactorItem(ResFactorItem.Type.AgainstToken, null, group.token, account.againstToken, 1f);
				factorItemCommon.Add(item);
			}
			if(group.items != null)
			{
				for (int i = 0, j = 0; i < group.items.Count; i++)
				{
					MaterialGroup.Item group_item = group.items[i];
					
					if(chanceList != null && chanceList[i] >= group_item.chance)	//玩家没有获得奖励
						continue;
					
					j++;	//计数获得的奖励
					
					if(j > group.maxItems)	//获得的奖励次数已达到掉落上限
						break;
					
					string materialID = group_item.material;
					if(materialID == elnovik.Account.defaultHeroMaterial)
					{	//替换默认武将
						materialID = account.leadingRole;
					}
					var item = new ResFactorItem(ResFactorItem.Type.material, materialID, group_item.num, 
					                             account.GetMaterial(materialID).num, group_item.chance);
					factorItemMaterial.Add(item);
				}
			}
		}
	}
}
