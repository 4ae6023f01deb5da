using System;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// The place of a task's instrument that is no longer stored (it was deleted): it keeps the instrument's id, so the
    /// task still refers to it, and has no category, range or stored form.
    /// </summary>
    public class EmptyInstrument : TInstrument
    {
        public EmptyInstrument(Guid id)
            : base(InstrumentCategory.None, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, CreationFlag.Local,
                  null, null, null, string.Empty, null, DateTime.Now, DateTime.Now, 0.1)
        {
            Id = id;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return null;
        }
    }
}
