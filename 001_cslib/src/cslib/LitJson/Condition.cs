namespace cslib.LitJson
{
	/// <summary>
	/// Being internal, these states are visible only inside this assembly.
	/// </summary>
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
