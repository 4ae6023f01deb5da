using System;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Reaches a CppiV2 device behind the controller board: each CppiV2 request goes as the data
    /// of a Cppi forward command to the controller, [channel] + CppiV2 frame; the controller
    /// sends the frame on the channel and answers with the device's reply frame as its data
    /// block. An unanswered request (or a controller reply that holds no answering frame) returns
    /// a CppiV2 telegram with status Timeout.
    /// </summary>
    public class iCppiV2WithCppiProxyDispatcher : IDispatcher
    {
        private readonly iCppiDispatcher controller;
        private readonly byte controllerAddress;
        private readonly ushort forwardCode;
        private readonly byte channel;

        public iCppiV2WithCppiProxyDispatcher(iCppiDispatcher controller, byte controllerAddress, ushort forwardCode, byte channel)
        {
            this.controller = controller;
            this.controllerAddress = controllerAddress;
            this.forwardCode = forwardCode;
            this.channel = channel;
        }

        public IComm Client
        {
            get { return controller.Client; }
        }

        public ITelegram Execute(ITelegram request)
        {
            return Execute(request, new iCppiV2Policy(300));
        }

        public ITelegram Execute(ITelegram request, IPolicy policy)
        {
            iCppiV2Telegram typed = (iCppiV2Telegram)request;
            byte[] frame = typed.Telegram;
            byte[] data = new byte[frame.Length + 1];
            data[0] = channel;
            Array.Copy(frame, 0, data, 1, frame.Length);

            iCppiTelegram reply = controller.Execute(new iCppiTelegram(controllerAddress, forwardCode, data), policy) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(reply))
            {
                int next;
                foreach (iCppiV2Telegram response in FrameScanner.Scan<iCppiV2Telegram>(reply.Block, 0, reply.Block.Length, iCppiV2Telegram.Read, out next))
                {
                    if (iCppiV2Telegram.IsResponse(typed, response))
                        return response;
                }
            }
            return new iCppiV2Telegram(typed.Address, typed.Flag, typed.Code, iCppiV2TelegramStatus.Timeout, null);
        }
    }
}
