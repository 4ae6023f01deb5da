/*
 * Fits the generic telegram dispatcher to the loader protocol. Incoming bytes are cut into
 * responses by CSTLoaderV2Response.Read. A response matches a request when master and slave are
 * equal and its command is the request's command minus RESPONSE_OFFSET. A request left unanswered
 * gets a made-up response with the same addressing and command.
 */
using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.CSTLoaderV2
{
    /// <summary>
    /// Sends <see cref="CSTLoaderV2Command"/> requests; the default reply time is 300 ms. An
    /// unanswered request returns a <see cref="CSTLoaderV2Response"/> with status STATUS_TIMEOUT.
    /// </summary>
    public class CSTLoaderV2Dispatcher : TelegramDispatcher<CSTLoaderV2Telegram>
    {
        public CSTLoaderV2Dispatcher(IComm client)
            : base(client, new CSTLoaderV2Policy(300))
        {
        }

        protected override int Reader(IList<byte> data, int start, int end, out CSTLoaderV2Telegram telegram)
        {
            return CSTLoaderV2Response.Read(data, start, end, out telegram);
        }

        protected override bool IsResponseTo(CSTLoaderV2Telegram request, CSTLoaderV2Telegram response)
        {
            return response.Master == request.Master && response.Slave == request.Slave
                && response.Command == request.Command - CSTLoaderV2Telegram.RESPONSE_OFFSET;
        }

        protected override CSTLoaderV2Telegram NoResponse(CSTLoaderV2Telegram request)
        {
            // Built this way so that a timeout reaches the caller as an ordinary response whose
            // Status is STATUS_TIMEOUT, with no block.
            return new CSTLoaderV2Response(request.Master, request.Slave, (byte)(request.Command - CSTLoaderV2Telegram.RESPONSE_OFFSET), CSTLoaderV2Response.STATUS_TIMEOUT, null);
        }
    }
}
