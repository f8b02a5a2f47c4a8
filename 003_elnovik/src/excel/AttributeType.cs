namespace elnovik.excel
{
    /// <summary>
    /// The hero attributes an affair can raise, in the column order of the AffairHero table.
    /// Numbering starts at 1, like Affair.AffairType: AffairHero.affairRandom is keyed by these
    /// values and read with keys 1 to Count.
    /// </summary>
    public enum AttributeType
    {
        strength = 1,
        wits,
        command,
        power,
        leadGood,
        stuntGood,
        leadBad,
        stuntBad,
        life,
        nextLv,
    }
}
