namespace ALVENEX.FieldBus.HART
{
    /// <summary>Parses a slave's reply to one command and tells whether it is an error.</summary>
    public delegate HartError CommandParserHandler(HartFrame rcvFrame);
}
