using elnovik.excel;

namespace elnovik
{
    /// <summary>
    /// One building plot of an account, at a fixed position. What stands on it is the row
    /// excelID of the building table; the server fills the rest through attributes.
    /// </summary>
    public class Building
    {
        /// <summary>
        /// The building type, the type column of the building table (cast from its integer cell).
        /// </summary>
        public enum Type
        {
            MAIN = 0,
            Castle,
            CENTER,
            FARM,
            FARMLAND,
            PLANTATION,
            ORCHARD,
            PASTURE,
            WOOD_FARM,
            TREE_NURSERY,
            LUMBER_MILL,
            LOGGING_CAMP,
            IRON_FORGE,
            MINE,
            SHIP,
            MANUFACTURER,
            MERCHANT,
            TRAINING_MATE,
            HEROPLATFORM,
            TARVERN,
            ARENA,
            CAMP,
            AUDITORIUM,
            BARRACKS,
            ARSENAL,
            ORDNANCE,
            WEAPON_STORAGE,
            WAREHOUSE,
            WALL,
            TEMPLE,
            MANOR,
            BARREN_LAND,
            SUMMON_ACADEMY,
            UNION_CITY,
            UNIT_FORBIDDEN_CITY,
            RESOURCE_GOLD,
            RESOURCE_FOOD,
            PRODUCT_FOOD,
            PRODUCT_UNIT,
            PRODUCT_EQUIPMENT,
            PRODUCT_GEM,
            PRODUCT_RUNE,
            PRODUCT_SKILLSBOOK,
            Hero,
            Exp,
            smithy,
            talentMarket,
            watchtower,
        }

        /// <summary>
        /// The building state, attribute key 3. READY is 0, so a plot that was never synced is ready.
        /// </summary>
        public enum State
        {
            /// <summary>空闲</summary>
            READY = 0,
            /// <summary>Under construction (template.buildTime)</summary>
            BUILD,
            /// <summary>Producing (the product's time)</summary>
            WORK,
            /// <summary>Planted (the product's time, like WORK)</summary>
            ESTABLISHED,
            /// <summary>可收获</summary>
            HARVEST,
        }

        /// <summary>
        /// excelID of an empty plot.
        /// </summary>
        public const string spaceID = "space";

        /// <summary>
        /// Attribute key of state (see BuildingAttributes).
        /// </summary>
        public const byte stateIndex = 3;

        public Account owner { get; private set; }
        public int position { get; private set; }
        public BuildingAttributes attributes { get; private set; }

        /// <summary>
        /// The building table ID of what stands on the plot.
        /// </summary>
        public string excelID { get; set; }

        /// <summary>
        /// The building table row of excelID, or null when the table has no such row.
        /// </summary>
        public excel.Building template
        {
            get
            {
                excel.Building row = null;
                if (excelID != null) _ExcelSet.Instance.building.Items.TryGetValue(excelID, out row);
                return row;
            }
        }

        public State state { get; set; }
        /// <summary>
        /// Seconds left in the current state.
        /// </summary>
        public float stateTime { get; set; }
        public string product { get; set; }
        public float outputRatio { get; set; }
        /// <summary>
        /// ID of the hero working here, or null.
        /// </summary>
        public string hero { get; set; }
        public int robNum { get; set; }
        public float holdTime { get; set; }
        public int usedWareHouseCount { get; set; }

        /// <summary>
        /// True while the building holds: its progress is then holdTime out of the build time,
        /// and stateTime does not count down.
        /// </summary>
        public bool ExceptTime
        {
            get { return holdTime > 0; }
        }

        /// <summary>
        /// Deposit a sale costs; 0 sells for free. No attribute key carries it.
        /// </summary>
        public int SellNeedDeposit { get; set; }

        public Building(Account _owner, int _position)
        {
            owner = _owner;
            position = _position;
            attributes = new BuildingAttributes(this);
        }
    }
}
