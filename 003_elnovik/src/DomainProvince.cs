/*
 * Province node of the domain tree: holds the owning tree, its spreadsheet record and a county map
 * that each new DomainCounty fills by registering itself.
 */
using System.Collections.Generic;

namespace elnovik
{
    public class DomainProvince
    {
        public DomainTree tree;
        public Dictionary<string, DomainCounty> counties;
        public string id;
        public elnovik.excel.Province record;

        
        public DomainProvince(DomainTree _tree, string _id, elnovik.excel.Province _record)
        {
            tree = _tree;
            id = _id;
            record = _record;
            counties = new Dictionary<string, DomainCounty>();
        }
    }
}
