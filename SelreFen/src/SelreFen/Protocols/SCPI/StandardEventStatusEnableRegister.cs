using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Which standard events reach ESB (*ESE); bits as in <see cref="StandardEventStatusRegister"/>.
    /// </summary>
    [Flags]
    public enum StandardEventStatusEnableRegister : byte
    {
        OPC = 0x01,
        DDE = 0x08,
        EXE = 0x10,
        CME = 0x20,
        PON = 0x80
    }
}
