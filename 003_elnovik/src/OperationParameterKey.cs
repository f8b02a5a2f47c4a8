namespace elnovik
{
    /// <summary>
    /// Parameter keys of an operation request such as C2S mission: key 0 carries the operation,
    /// key 1 the ID it acts on.
    /// </summary>
    public enum OperationParameterKey : byte
    {
        act = 0,
        id = 1,
    }
}
