// Stand-in for the game server's domain map: which account holds which city, from the seed (<city id garrisonKey heroes> elements of an
// account), answered per province, county or city as the client asks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik.excel;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// domain(11) {0: QueryCounties {1: province} | QueryCities {1: county} | Operate {1: city}}: domain(17) CountyInfo for each county of
		/// the province, CityInfo for each city of the county, Focus {1: city} for a city of the map.
		/// </summary>
		[Request(C2S.domain)]
		void Domain(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			string id = (string)parameters[1];
			switch ((C2SDomain)(int)parameters[0])
			{
			case C2SDomain.QueryCounties:
				foreach (KeyValuePair<string, County> county in _ExcelSet.Instance.county.Items.Where(c => c.Value.province == id))
				{
					StoredAccount owner = CityOwner(county.Value.centralCity, out XmlElement city);
					peer.Send((byte)S2C.domain, new Dictionary<byte, object> {
						{ 0, (int)S2CDomain.CountyInfo }, { 1, county.Key }, { 2, owner != null ? (int)owner.id : -1 }, { 3, owner != null ? owner.nickname : "" } });
				}
				break;
			case C2SDomain.QueryCities:
				foreach (string cityID in _ExcelSet.Instance.city.Items.Where(c => c.Value.county == id).Select(c => c.Key))
				{
					StoredAccount owner = CityOwner(cityID, out XmlElement city);
					string[] heroes = (city != null ? city.GetAttribute("heroes") : "").Split(',');
					peer.Send((byte)S2C.domain, new Dictionary<byte, object> {
						{ 0, (int)S2CDomain.CityInfo }, { 1, cityID }, { 2, owner != null ? (int)owner.id : -1 }, { 3, owner != null ? owner.nickname : "" },
						{ 4, city != null ? int.Parse(city.GetAttribute("garrisonKey")) : int.MaxValue },
						{ 5, heroes.ElementAtOrDefault(0) ?? "" }, { 6, heroes.ElementAtOrDefault(1) ?? "" }, { 7, heroes.ElementAtOrDefault(2) ?? "" } });
				}
				break;
			case C2SDomain.Operate:
				if (_ExcelSet.Instance.city.Items.ContainsKey(id))
				{
					peer.Send((byte)S2C.domain, new Dictionary<byte, object> { { 0, (int)S2CDomain.Focus }, { 1, id } });
				}
				break;
			}
		}

		/// <summary>
		/// The account whose seed holds the city, and its element; null when nobody holds it.
		/// </summary>
		StoredAccount CityOwner(string cityID, out XmlElement city)
		{
			foreach (StoredAccount account in accounts.Values)
			{
				city = account.seed.FirstOrDefault(e => e.Name == "city" && e.GetAttribute("id") == cityID);
				if (city != null)
				{
					return account;
				}
			}
			city = null;
			return null;
		}
	}
}
