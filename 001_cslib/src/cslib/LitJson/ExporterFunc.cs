using LitJson;

namespace cslib.LitJson
{
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	/// <summary>
	/// The public generic form lets callers supply typed exporters, while the untyped form stays
	/// internal.
	/// </summary>
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
	
}
