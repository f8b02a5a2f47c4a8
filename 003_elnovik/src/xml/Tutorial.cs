/*
 * Collects the id attribute of every item element among the root's children, in document order,
 * into items, which is replaced on each call.
 */
using System.Collections.Generic;
using System.Xml;

namespace elnovik.xml
{
	public class Tutorial : _Config
	{
		public List<string> items{ get; private set;}

		public override void loadData(string data)
		{
			items = new List<string>();
			var doc = new XmlDocument();
			doc.LoadXml(data);
			var root = doc.DocumentElement;
			for (XmlNode child= root["item"];child!=null;child=child.NextSibling)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name=="item")
					items.Add(child.Attributes["id"].Value);
			}
		}
	}
}
