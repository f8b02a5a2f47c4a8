using System;
using System.Reflection;

namespace cslib.LitJson
{
	internal struct PropertyMetadata 
	{
		public MemberInfo Info;
		/// <summary>
		/// MemberInfo covers both fields and properties, so this flag tells them apart.
		/// </summary>
		public Boolean IsField;
		public Type Type;
	}
}
