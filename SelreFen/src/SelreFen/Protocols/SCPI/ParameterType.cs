namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// What a received parameter matched in its command's pattern.
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// &lt;Numeric&gt;: a decimal number, converted to the base unit when it had a unit suffix.
        /// </summary>
        Decimal,
        /// <summary>
        /// &lt;QuoteStr&gt;: a quoted string; the value is the text between the quotes.
        /// </summary>
        String,
        /// <summary>
        /// &lt;UnquoStr&gt;: any text without quotes.
        /// </summary>
        UnquotedString,
        /// <summary>
        /// One of the literal choices a|b|c; the value is the choice as the pattern writes it.
        /// </summary>
        Choice
    }
}
