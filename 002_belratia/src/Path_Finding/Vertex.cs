namespace Path_Finding {

	/// <summary>
	/// One cell of a graph. A wall is a cell that no path may cross.
	/// </summary>
	public class Vertex {
		public Point Position { get; private set; }

		internal bool wall;

		internal Vertex(Point position) {
			Position = position;
		}
	}
}
