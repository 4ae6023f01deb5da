using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SelreFen.Comm.Core;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// Request/response over an <see cref="IComm"/>: writes the request frame, then reads until a
    /// frame of the protocol answers it or the policy's time runs out. A transaction holds the
    /// client's lock, so threads sharing one client take turns. Execute never returns null: an
    /// unanswered request (timeout, closed or failing port) gives the protocol's no-reply telegram.
    /// </summary>
    public abstract class TelegramDispatcher<T> : IDispatcher where T : class, ITelegram
    {
        private readonly IComm client;
        private readonly IPolicy defaultPolicy;

        protected TelegramDispatcher(IComm client, IPolicy defaultPolicy)
        {
            this.client = client;
            this.defaultPolicy = defaultPolicy;
        }

        public IComm Client
        {
            get { return client; }
        }

        public ITelegram Execute(ITelegram request)
        {
            return Execute(request, defaultPolicy);
        }

        public virtual ITelegram Execute(ITelegram request, IPolicy policy)
        {
            T typed = request as T;
            if (typed == null)
                throw new ArgumentException(string.Format("{0} sends {1} only", GetType().Name, typeof(T).Name), "request");
            if (policy == null)
                policy = defaultPolicy;

            lock (client)
            {
                try
                {
                    if (client.IsOpen)
                    {
                        client.DiscardInputBuffer();
                        client.Write(typed.Telegram);

                        List<byte> received = new List<byte>();
                        Stopwatch watch = Stopwatch.StartNew();
                        while (watch.ElapsedMilliseconds < policy.ResponseTimeout)
                        {
                            int available = client.Available;
                            if (available <= 0)
                            {
                                Thread.Sleep(1);
                                continue;
                            }
                            byte[] buffer = new byte[available];
                            int read = client.Read(buffer, 0, available);
                            for (int i = 0; i < read; i++)
                                received.Add(buffer[i]);

                            int next;
                            List<T> frames = FrameScanner.Scan<T>(received, 0, received.Count, Reader, out next);
                            received.RemoveRange(0, next);
                            foreach (T frame in frames)
                            {
                                if (IsResponseTo(typed, frame))
                                    return frame;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A port that fails during the transaction leaves the request unanswered.
                }
            }
            return NoResponse(typed);
        }

        /// <summary>
        /// Reads one frame of the protocol, see <see cref="FrameReader{T}"/>.
        /// </summary>
        protected abstract int Reader(IList<byte> data, int start, int end, out T telegram);

        /// <summary>
        /// Whether a received frame is the reply to the request (frames that are not are dropped).
        /// </summary>
        protected abstract bool IsResponseTo(T request, T response);

        /// <summary>
        /// The telegram returned when no reply came.
        /// </summary>
        protected abstract T NoResponse(T request);
    }
}
