namespace Path_Finding {

	/// <summary>
	/// A grid of columns by rows of vertices, all open until made walls.
	/// </summary>
	public class Graph {
		Vertex[,] vertices;

		public Graph(int columns, int rows) {
			vertices = new Vertex[columns, rows];
			for (int x = 0; x < columns; x++) {
				for (int y = 0; y < rows; y++) {
					vertices[x, y] = new Vertex(new Point(x, y));
				}
			}
		}

		public Vertex GetVertex(Point position) {
			return vertices[position.X, position.Y];
		}

		public void MakeWall(Vertex vertex) {
			vertex.wall = true;
		}
	}
}
