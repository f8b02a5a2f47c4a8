/*
 * Holds a charge order's id, user, payment state and amounts. Setting excelId also looks up the
 * matching Charge template from the shared excel data.
 */
using elnovik;
using elnovik.excel;

namespace elnovik
{
    public class ChargeOrder
    {
        public enum State
        {
            created,
            paid,
            finished
        }
        public uint id;
        public string gcUserNumId;
        public State state;
        public int price;
        public int payment;
        string _excelId;
        public string excelId { get { return _excelId; } set { _excelId = value; template = _ExcelSet.Instance.charge.Items[_excelId]; } }

        public Charge template;
    }
}
