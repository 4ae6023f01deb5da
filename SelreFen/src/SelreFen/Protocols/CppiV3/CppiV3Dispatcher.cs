using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// Sends <see cref="CppiV3Telegram"/> requests; the default reply time is 300 ms. An unanswered
    /// request returns a telegram with status Timeout (IsInvalidTelegram) and no response data.
    /// </summary>
    public class CppiV3Dispatcher : TelegramDispatcher<CppiV3Telegram>
    {
        public CppiV3Dispatcher(IComm client)
            : base(client, new CppiV3Policy(300))
        {
        }

        protected override int Reader(IList<byte> data, int start, int end, out CppiV3Telegram telegram)
        {
            return CppiV3Telegram.Read(data, start, end, out telegram);
        }

        protected override bool IsResponseTo(CppiV3Telegram request, CppiV3Telegram response)
        {
            return request.IsAnsweredBy(response);
        }

        protected override CppiV3Telegram NoResponse(CppiV3Telegram request)
        {
            return request.CreateResponse(CppiV3TelegramStatus.Timeout, null);
        }
    }
}
