namespace Path_Finding {

	/// <summary>
	/// A cell of a graph's grid: X counts columns, Y counts rows.
	/// </summary>
	public struct Point {
		public int X { get; private set; }
		public int Y { get; private set; }

		public Point(int x, int y) : this() {
			X = x;
			Y = y;
		}
	}
}
