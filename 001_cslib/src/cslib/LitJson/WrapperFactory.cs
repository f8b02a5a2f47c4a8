using LitJson;

namespace cslib.LitJson
{
	/// <summary>
	/// It takes no parameters, so callers get an IJsonWrapper without naming its concrete type.
	/// </summary>
	public delegate IJsonWrapper WrapperFactory ();
}
