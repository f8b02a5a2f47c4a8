/*
 * Tags enum fields with a text remark, which GetRemark reads back through reflection.
 */
using System;
using System.Reflection;

namespace cslib {

[System.AttributeUsage(System.AttributeTargets.Field)]
public class EnumRemarkAttribute : System.Attribute {
	private string _tag;
	public EnumRemarkAttribute(string tag) {
		_tag = tag;
	}
	
	public static string GetRemark(System.Enum e) {
		string remark = "";
		Type type = e.GetType();
		MemberInfo[] mi = type.GetMember(e.ToString());
		// A value with no named member, such as an undefined number, matches nothing and yields
		// "".
		if(mi.Length >= 1) {
			object[] attrs = mi[0].GetCustomAttributes(true);
			if(attrs.Length >= 1) {
				remark = (attrs[0] as EnumRemarkAttribute)._tag;
			}
		}
		return remark;
	}
}

}
