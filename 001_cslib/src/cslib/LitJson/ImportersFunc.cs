using System;

namespace cslib.LitJson
{
	internal delegate Object ImporterFunc (object input);
	/// <summary>
	/// This converts a TJson input into TValue, and the untyped variant stays internal.
	/// </summary>
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
