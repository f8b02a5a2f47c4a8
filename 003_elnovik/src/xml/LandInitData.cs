/*
 * Parses an XML document into groups of building IDs. Each element directly under the root becomes
 * a Group keyed by its element name, holding the id attributes of its building children in
 * document order. groups is rebuilt on every loadData call.
 */
namespace elnovik.xml {
	/// <summary>
	/// 说明：对应LandInitData.xml数据
	/// 用途：欲修改新手城初始数据细节，请考虑修改该类代码
	/// </summary>
    public class LandInitData : _Config {

		public class Group {
            public System.Collections.Generic.List<string> buildings = new System.Collections.Generic.List<string>();
        }

        public System.Collections.Generic.Dictionary<string, Group> groups;

		public override void loadData(string data) {
			groups = new System.Collections.Generic.Dictionary<string, Group>();

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(data);

			System.Xml.XmlNode root = doc.DocumentElement;

			// Non-element children such as comment or whitespace nodes are skipped.
			for (System.Xml.XmlNode xn = root.FirstChild; xn != null; xn = xn.NextSibling) {
				if (xn.NodeType != System.Xml.XmlNodeType.Element) continue;
				Group g = new Group ();
				// Starts at the first building child and walks its siblings, so building elements
				// mixed with other children are still collected.
				for (System.Xml.XmlNode xn2 = xn ["building"]; xn2 != null; xn2 = xn2.NextSibling) {
					if ((xn2.NodeType == System.Xml.XmlNodeType.Element) && (xn2.Name == "building")) g.buildings.Add (xn2.Attributes ["id"].Value);
				}
				// If two sibling elements share a name, only the later group is kept.
				groups [xn.Name] = g;
			}
		}

	}
}
