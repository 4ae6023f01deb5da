using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    /// <summary>
    /// Sends <see cref="AsciiCommand"/> lines and returns the <see cref="AsciiResponse"/> from the
    /// addressed module; the default reply time is 300 ms. An unanswered command returns an empty
    /// response, which is not normal.
    /// </summary>
    public class AsciiDispatcher : TelegramDispatcher<ITelegram>
    {
        public AsciiDispatcher(IComm client)
            : base(client, new AsciiPolicy(300))
        {
        }

        protected override int Reader(IList<byte> data, int start, int end, out ITelegram telegram)
        {
            return AsciiResponse.Read(data, start, end, out telegram);
        }

        protected override bool IsResponseTo(ITelegram request, ITelegram response)
        {
            return ((AsciiResponse)response).Address == ((AsciiCommand)request).Address;
        }

        protected override ITelegram NoResponse(ITelegram request)
        {
            return new AsciiResponse(string.Empty);
        }
    }
}
