namespace elnovik
{
    /// <summary>
    /// An account this one follows. The ID cannot change afterwards; assistTimes is the
    /// server's count of assists left with that account.
    /// </summary>
    public class Attention
    {
        public uint accountID { get; private set; }
        public int assistTimes { get; set; }
        public Attention(uint _accountID)
        {
            accountID = _accountID;
        }
    }
}
