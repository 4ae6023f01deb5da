using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Sends <see cref="iCppiV2Telegram"/> requests; the default reply time is 300 ms. An
    /// unanswered request returns a telegram with status Timeout and an empty block.
    /// </summary>
    public class iCppiV2Dispatcher : TelegramDispatcher<iCppiV2Telegram>
    {
        public iCppiV2Dispatcher(IComm client)
            : base(client, new iCppiV2Policy(300))
        {
        }

        protected override int Reader(IList<byte> data, int start, int end, out iCppiV2Telegram telegram)
        {
            return iCppiV2Telegram.Read(data, start, end, out telegram);
        }

        protected override bool IsResponseTo(iCppiV2Telegram request, iCppiV2Telegram response)
        {
            return iCppiV2Telegram.IsResponse(request, response);
        }

        protected override iCppiV2Telegram NoResponse(iCppiV2Telegram request)
        {
            return new iCppiV2Telegram(request.Address, request.Flag, request.Code, iCppiV2TelegramStatus.Timeout, null);
        }
    }
}
