namespace PeldaTec.Entities.VCT_Control
{
    /// <summary>
    /// Currencies a quotation's prices are given in.
    /// </summary>
    public enum SeedingCurrencyTypeValue
    {
        EURO,
        DOLLAR
    }
}
