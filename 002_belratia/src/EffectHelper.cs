using System;
using cslib;
using elnovik;
using elnovik.excel;
using UnityEngine;

public class EffectHelper
{
	readonly static EffectHelper instance = new EffectHelper();

	public static EffectHelper Instance
	{
		get { return instance; }
	}
	
	/// <summary>
	/// Returns the localized label for each attribute type. Any other type gives null, so callers
	/// must check the result before displaying it.
	/// </summary>
	public string GetTypeName(Effect.Type type)
	{
		switch (type)
		{
			case Effect.Type.strength:
				return UITextLib.Text("ui_attribute_strength");
			case Effect.Type.wits:
				return UITextLib.Text("ui_attribute_wits");
			case Effect.Type.command:
				return UITextLib.Text("ui_attribute_command");
			case Effect.Type.power:
				return UITextLib.Text("ui_attribute_power");
			case Effect.Type.life:
				return UITextLib.Text("ui_attribute_life");
			case Effect.Type.lead:
				return UITextLib.Text("ui_attribute_soldierLead");
			case Effect.Type.stunt:
				return UITextLib.Text("ui_attribute_stunt");
			case Effect.Type.attack:
				return UITextLib.Text("ui_attribute_attack");
			case Effect.Type.defense:
				return UITextLib.Text("ui_attribute_defense");
			default:
				return null;
		}
	}
}
