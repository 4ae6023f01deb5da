using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Sends <see cref="iCppiTelegram"/> requests; the default reply time is 300 ms. An unanswered
    /// request returns a telegram with status Timeout and an empty block.
    /// </summary>
    public class iCppiDispatcher : TelegramDispatcher<iCppiTelegram>
    {
        public iCppiDispatcher(IComm client)
            : base(client, new iCppiPolicy(300))
        {
        }

        protected override int Reader(IList<byte> data, int start, int end, out iCppiTelegram telegram)
        {
            return iCppiTelegram.Read(data, start, end, out telegram);
        }

        protected override bool IsResponseTo(iCppiTelegram request, iCppiTelegram response)
        {
            return response.Address == request.Address && response.Code == request.Code;
        }

        protected override iCppiTelegram NoResponse(iCppiTelegram request)
        {
            return new iCppiTelegram(request.Address, request.Code, iCppiTelegramStatus.Timeout, null);
        }
    }
}
