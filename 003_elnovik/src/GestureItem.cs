namespace elnovik
{
	/// <summary>
	/// 说明：手势数据类
	/// </summary>
	public class GestureItem
	{
		public GestureType type;
		public int param;
	}
}
