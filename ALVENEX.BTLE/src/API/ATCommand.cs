/*
 * Wraps one command string, fixed when constructed, and exposes it read-only through Command.
 */
namespace ALVENEX.BTLE.API
{
    class ATCommand
    {
        public string Command
        {
            get
            {
                return _Command;
            }
        }

        private string _Command = string.Empty;

        public ATCommand(string atCommand)
        {
            _Command = atCommand;
        }
    }
}
