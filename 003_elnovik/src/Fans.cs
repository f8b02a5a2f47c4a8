/*
 * Holds the account ID of a fan; it is set once, when the object is made.
 */
using elnovik.excel;

namespace elnovik
{
    public class Fans
    {
        public uint accountID { get; private set; }
        public Fans(uint _accountID)
        {
            accountID = _accountID;
        }
    }
}
