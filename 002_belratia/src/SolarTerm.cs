using elnovik;

public class SolarTerm : elnovik.SolarTermBase
{
	public static string name
	{
		get
		{
			// The text id is built from the base index; index 3 gives "tm_solarTerm_3".
			string text_id = "tm_solarTerm_" + SolarTermBase.index;
			return UITextLib.Text(text_id);
		}
	}
}
