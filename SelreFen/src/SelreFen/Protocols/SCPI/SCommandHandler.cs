namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Carries out a command; false when it failed (the handler queues its own error).
    /// </summary>
    public delegate bool SCommandHandler(CommandInfo commandInfo);
}
