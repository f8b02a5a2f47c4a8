/*
 * County node of the domain tree: links its province, its spreadsheet record and a map of its
 * cities, plus per-county state, level and account fields.
 */
using System.Collections.Generic;

namespace elnovik
{
    public class DomainCounty
    {
        public Dictionary<string, DomainCity> cities;
        public DomainProvince province;
        public string id;
        public elnovik.excel.County record;
        public DomainCity.State state;
        public int level;
        public uint accountID;
        public string accountNickname;
        

        public DomainCounty(DomainProvince _province, string _id, elnovik.excel.County _record)
        {
            province = _province;
            // The constructor registers the county in its province's county map itself,
            // overwriting any entry that has the same id.
            province.counties[_id] = this;
            id = _id;
            record = _record;
            cities = new Dictionary<string, DomainCity>();
            accountID = uint.MaxValue;
        }
    }
}
