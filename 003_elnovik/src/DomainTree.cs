/*
 * Builds the province, county and city hierarchy from the loaded spreadsheet tables when
 * constructed. Each city row is walked upward: its county id leads to the county row, and that
 * row's province id leads to the province row. Provinces and counties are created only the first
 * time they are seen and are reused after that. The tree keeps flat maps of all three levels
 * alongside the nested maps each node holds. For example, two cities in the same county create one
 * province and one county, and the second city finds that county already in its province's map.
 */
using System.Collections.Generic;

using elnovik.excel;

namespace elnovik
{
    public class DomainTree
    {
        public Dictionary<string, DomainProvince> provinces;
        public Dictionary<string, DomainCounty> counties;
        public Dictionary<string, DomainCity> cities;

        public DomainTree()
        {
            provinces = new Dictionary<string, DomainProvince>();
            counties = new Dictionary<string, DomainCounty>();
            cities = new Dictionary<string, DomainCity>();

            foreach (var pair in _ExcelSet.Instance.city.Items)
            {
                cities[pair.Key] = RetrieveCity(pair.Key, pair.Value);
            }
        }

        public DomainCity RetrieveCity(string cityID, City cityRecord)
        {
            DomainCounty county = RetrieveCounty(cityRecord.county);

            // A new DomainCity is built on every call, and nothing here checks the cities map
            // first.
            return new DomainCity(county, cityID, cityRecord);
        }

        public DomainCounty RetrieveCounty(string countyID)
        {
            County countyRecord = _ExcelSet.Instance.county.Items[countyID];
            DomainProvince province = RetrieveProvince(countyRecord.province);

            // Existing counties are found through the province's own map, which the DomainCounty
            // constructor fills, and not through the tree-wide counties map.
            if (province.counties.ContainsKey(countyID))
            {
                return province.counties[countyID];
            }
            else
            {
                DomainCounty county = new DomainCounty(province, countyID, countyRecord);
                counties[countyID] = county;
                return county;
            }
        }

        public DomainProvince RetrieveProvince(string provinceID)
        {
            if (provinces.ContainsKey(provinceID))
            {
                return provinces[provinceID];
            }
            else
            {
                DomainProvince province = new DomainProvince(this, provinceID, _ExcelSet.Instance.province.Items[provinceID]);
                provinces[provinceID] = province;
                return province;
            }
        }
    }
}
