/*
 * Holds one row of building settings and fills it from a queue of string cells. FillData accepts
 * only a queue of exactly 22 cells and dequeues them in a fixed column order. Number cells are
 * read with Convert.ToInt32, and some are cast to enums. The cells for next-level buildings,
 * products and the required science pass through NullOrData first. The building and product lists
 * are shown to callers only as read-only wrappers.
 */
#pragma warning disable 0219
#pragma warning disable 0162
#pragma warning disable 0168
using System;
using System.Collections;
using System.Collections.Generic;
using cslib;
using elnovik;

namespace elnovik.excel
{
    public class Building : cslib.ExcelItem
    {
        public string name                   {get; private set;}
        public string description            {get; private set;}
        public string unityPrefab            {get; private set;}
        public int level                     {get; private set;}
        public elnovik.Building.Type type                   {get; private set;}
        public int buildTime                 {get; private set;}
        public int buildMoney                {get; private set;}
        public int buildWood                 {get; private set;}
        public int requireLevel              {get; private set;}
        /// <summary>
        /// Holds exactly two entries after a successful FillData. It stays null before that, so
        /// reading levelupBuildings first throws NullReferenceException.
        /// </summary>
        private List<string> _levelupBuildings;
        private List<string> _products;
        public System.Collections.ObjectModel.ReadOnlyCollection<string> levelupBuildings
        {
            get
            {
                // AsReadOnly wraps the list without copying it, so callers can read the entries
                // but cannot add or remove any.
                return _levelupBuildings.AsReadOnly(); 
            }
        }
        public System.Collections.ObjectModel.ReadOnlyCollection<string> products
        {
            get
            {
                return _products.AsReadOnly(); 
            }
        }
        public int exp                       {get; private set;}
        public int prosperity                {get; private set;}
        public int loyalty                   {get; private set;}
        public int maxRobNum                  {get; private set;}
        public string requireScience         {get; private set;}
        public int warehouseCount            {get; private set;}
        public Building.BuffTypeEnum buffType                {get; private set;}
        public int buffValue                 {get; private set;}

		/// <summary>
		/// The data stores these as integers. The cast in FillData does no range check, so a value
		/// outside 0 to 3 becomes an unnamed enum value and raises no error.
		/// </summary>
		public enum BuffTypeEnum{
			none = 0,//无
			reducetime = 1,//减少时间
			reduceconsume = 2,//减少消耗
			addhavest = 3,//增加收获
		}

        public override bool FillData(Queue<string> data)
        {
            // The count must equal the number of Dequeue calls below. Adding or removing a column
            // means changing both. Any other count returns false and changes no property.
            if (data.Count != 22)
                return false;
            else
            {
                name                  = data.Dequeue();
                description           = data.Dequeue();
                unityPrefab           = data.Dequeue();
                // Convert.ToInt32 throws FormatException on text that is not a number. That stops
                // the fill partway, and the properties set before it keep their new values.
                level                 = Convert.ToInt32(data.Dequeue());
                // This is a plain int-to-enum cast, so unknown type codes pass through unchecked.
                type                  = (elnovik.Building.Type)Convert.ToInt32(data.Dequeue());
                buildTime             = Convert.ToInt32(data.Dequeue());
                buildMoney            = Convert.ToInt32(data.Dequeue());
                buildWood             = Convert.ToInt32(data.Dequeue());
                requireLevel          = Convert.ToInt32(data.Dequeue());
                _levelupBuildings     = new List<string>();
                // Cells 10 and 11 fill the two next-level building slots in order.
                _levelupBuildings.Add(NullOrData(data.Dequeue()));
                _levelupBuildings.Add(NullOrData(data.Dequeue()));
                _products     = new List<string>();
                // Cells 12 to 14 fill three product slots, so the products list always has exactly
                // three entries.
                _products.Add(NullOrData(data.Dequeue()));
                _products.Add(NullOrData(data.Dequeue()));
                _products.Add(NullOrData(data.Dequeue()));
                exp                   = Convert.ToInt32(data.Dequeue());
                prosperity            = Convert.ToInt32(data.Dequeue());
                loyalty               = Convert.ToInt32(data.Dequeue());
                maxRobNum             = Convert.ToInt32(data.Dequeue());
                // Cell 19 is the only single text field that goes through NullOrData.
                requireScience        = NullOrData(data.Dequeue());
                warehouseCount        = Convert.ToInt32(data.Dequeue());
                // Cell 21 is cast to this class's own BuffTypeEnum, not to a type from
                // elnovik.Building.
                buffType              = (Building.BuffTypeEnum)Convert.ToInt32(data.Dequeue());
                buffValue              = Convert.ToInt32(data.Dequeue());
                return true;
            }
        }
    }
}
