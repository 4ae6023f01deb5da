using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SelreFen.Comm.Core;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The SCPI command interpreter every remote channel (serial, TCP, UDP, Bluetooth, cloud)
    /// hands its received lines to. A line holds one or more commands separated by ';'. Each
    /// command is matched against the registered <see cref="SCommand"/>s (then the built-in
    /// status queries) and its handler is called; what handlers write to the output
    /// buffer goes back, as one reply, to the client that sent the line. Unknown headers and
    /// parameters that fit no pattern queue the standard SCPI errors.
    /// </summary>
    public class ScpiListener
    {
        private static readonly ScpiListener entity = new ScpiListener();

        private readonly object sync = new object();
        private readonly List<SCommand> commands = new List<SCommand>();
        private readonly List<SCommand> builtIn = new List<SCommand>();
        private readonly List<UnitInfo> units = new List<UnitInfo>();
        private readonly Queue<string> errorQueue = new Queue<string>();
        private readonly List<string> outBuffer = new List<string>();
        private StatusByteEnableRegister statusByte;

        private ScpiListener()
        {
            MaxCountOfErrorQueue = 20;
            builtIn.Add(new SCommand("*ESR?", QueryStandardEventStatus));
            builtIn.Add(new SCommand("*ESE <Numeric>", SetStandardEventStatusEnable));
            builtIn.Add(new SCommand("*ESE?", QueryStandardEventStatusEnable));
            builtIn.Add(new SCommand("*STB?", QueryStatusByte));
            builtIn.Add(new SCommand("*SRE <Numeric>", SetStatusByteEnable));
            builtIn.Add(new SCommand("*SRE?", QueryStatusByteEnable));
        }

        public static ScpiListener Entity
        {
            get { return entity; }
        }

        #region settings

        /// <summary>
        /// Most errors the queue holds; when it is full the last entry becomes -350 Queue overflow.
        /// </summary>
        public int MaxCountOfErrorQueue { get; set; }

        public Action<Type, string> LogInfo { get; set; }

        public Action<Type, string> LogError { get; set; }

        /// <summary>
        /// Sees every received line first; when it returns true the line is handled and goes no
        /// further.
        /// </summary>
        public Func<string, IClient, bool> ProcessCommandHandle { get; set; }

        /// <summary>
        /// Sounds when the listener queues an error.
        /// </summary>
        public Action BeepAction { get; set; }

        public void AddCommands(params SCommand[] items)
        {
            lock (sync)
                commands.AddRange(items);
        }

        public void AddUnits(params UnitInfo[] items)
        {
            lock (sync)
                units.AddRange(items);
        }

        #endregion

        #region status registers

        /// <summary>
        /// The status byte: the bits set here and the summaries of the error queue, output buffer
        /// and the enabled event registers.
        /// </summary>
        public StatusByteEnableRegister StatusByte
        {
            get
            {
                StatusByteEnableRegister value = statusByte;
                if (errorQueue.Count > 0)
                    value |= StatusByteEnableRegister.EAV;
                if (outBuffer.Count > 0)
                    value |= StatusByteEnableRegister.MAV;
                if (((int)StandardEventStatus & (int)StandardEventStatusEnable) != 0)
                    value |= StatusByteEnableRegister.ESB;
                if ((QuestionableDataStatus & QuestionableDataStatusEnable) != 0)
                    value |= StatusByteEnableRegister.QUES;
                if ((OperationStatus & OperationStatusEnable) != 0)
                    value |= StatusByteEnableRegister.OPER;
                if ((value & StatusByteEnable & ~StatusByteEnableRegister.MSS) != 0)
                    value |= StatusByteEnableRegister.MSS;
                return value;
            }
            set { statusByte = value; }
        }

        public StatusByteEnableRegister StatusByteEnable { get; set; }

        public StandardEventStatusRegister StandardEventStatus { get; set; }

        public StandardEventStatusEnableRegister StandardEventStatusEnable { get; set; }

        public QuestionableDataStatusEnableRegister QuestionableDataStatus { get; set; }

        public QuestionableDataStatusEnableRegister QuestionableDataStatusEnable { get; set; }

        public OperationStatusEnableRegister OperationStatus { get; set; }

        public OperationStatusEnableRegister OperationStatusEnable { get; set; }

        #endregion

        #region error queue

        /// <summary>
        /// Queues an error entry (code,"message") and sets the event bit of its class.
        /// </summary>
        public void AddItemToErrorQueue(string data, ErrorType type)
        {
            lock (sync)
            {
                if (errorQueue.Count >= MaxCountOfErrorQueue)
                {
                    if (errorQueue.Count > 0)
                    {
                        string[] kept = errorQueue.ToArray();
                        errorQueue.Clear();
                        for (int i = 0; i < kept.Length - 1; i++)
                            errorQueue.Enqueue(kept[i]);
                        errorQueue.Enqueue("-350,\"Queue overflow\"");
                    }
                }
                else
                {
                    errorQueue.Enqueue(data);
                }
                switch (type)
                {
                    case ErrorType.Command:
                        StandardEventStatus |= StandardEventStatusRegister.CME;
                        break;
                    case ErrorType.Execution:
                        StandardEventStatus |= StandardEventStatusRegister.EXE;
                        break;
                    default:
                        StandardEventStatus |= StandardEventStatusRegister.DDE;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the oldest entry off the error queue; 0,"No error" when it is empty.
        /// </summary>
        public string GetNextErrorItem()
        {
            lock (sync)
                return errorQueue.Count > 0 ? errorQueue.Dequeue() : "0,\"No error\"";
        }

        public void ClearErrorQueue()
        {
            lock (sync)
                errorQueue.Clear();
        }

        #endregion

        #region commands

        /// <summary>
        /// Adds a reply line for the command being handled.
        /// </summary>
        public void WriteToOutBuffer(string text)
        {
            lock (sync)
                outBuffer.Add(text);
        }

        /// <summary>
        /// Carries out a received line and sends the reply, if any, to client.
        /// </summary>
        public void WriteToCommandBuffer(byte[] bytes, IClient client)
        {
            string line = Encoding.UTF8.GetString(bytes).Trim('\r', '\n', '\0', ' ', '\t');
            if (line.Length == 0)
                return;
            Log(LogInfo, "Received: " + line);

            Func<string, IClient, bool> forward = ProcessCommandHandle;
            if (forward != null && forward(line, client))
                return;

            string reply;
            lock (sync)
            {
                outBuffer.Clear();
                foreach (string command in ScpiParser.SplitString(line, ';'))
                {
                    if (command.Trim().Length > 0)
                        Execute(command.Trim());
                }
                reply = string.Join(";", outBuffer.ToArray());
                outBuffer.Clear();
            }
            if (reply.Length > 0 && client != null)
                client.Send(reply);
        }

        private void Execute(string command)
        {
            int space = command.IndexOfAny(new char[] { ' ', '\t' });
            string headerPart = space < 0 ? command : command.Substring(0, space);
            string paramPart = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
            string header = headerPart.TrimStart(':');

            List<string> tokens = new List<string>();
            if (paramPart.Length > 0)
            {
                foreach (string token in ScpiParser.SplitString(paramPart, ','))
                    tokens.Add(token.Trim());
            }

            Enum firstError = null;
            List<SCommand> candidates = new List<SCommand>(commands);
            candidates.AddRange(builtIn);
            foreach (SCommand item in candidates)
            {
                int[] suffix;
                if (!item.MatchHeader(header, out suffix))
                    continue;
                Enum error;
                ParamInfo[] parameters = item.MatchParameters(tokens, units, out error);
                if (parameters == null)
                {
                    if (firstError == null)
                        firstError = error;
                    continue;
                }
                try
                {
                    item.Handler(new CommandInfo(headerPart, paramPart, suffix, parameters));
                }
                catch (Exception ex)
                {
                    Log(LogError, command + ": " + ex.Message);
                    QueueError(ExecutionError.Execution_error, headerPart, paramPart);
                }
                return;
            }
            QueueError(firstError ?? CommandError.Undefined_header, headerPart, paramPart);
        }

        /// <summary>
        /// Queues one of the listener's own errors, in the form the command tables use:
        /// code,"message;header parameters".
        /// </summary>
        private void QueueError(Enum error, string headerPart, string paramPart)
        {
            string data = string.Format("{0},\"{1};{2}\"", Convert.ToInt32(error, CultureInfo.InvariantCulture),
                error.ToString().Replace("_", " "), (headerPart + " " + paramPart).Trim());
            Log(LogError, data);
            Action beep = BeepAction;
            if (beep != null)
                beep();
            AddItemToErrorQueue(data, error is CommandError ? ErrorType.Command : ErrorType.Execution);
        }

        private void Log(Action<Type, string> log, string message)
        {
            if (log != null)
                log(typeof(ScpiListener), message);
        }

        #endregion

        #region built-in commands

        private bool QueryStandardEventStatus(CommandInfo commandInfo)
        {
            WriteToOutBuffer(((int)StandardEventStatus).ToString(CultureInfo.InvariantCulture));
            StandardEventStatus = 0;
            return true;
        }

        private bool SetStandardEventStatusEnable(CommandInfo commandInfo)
        {
            StandardEventStatusEnable = (StandardEventStatusEnableRegister)DecimalRound(double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture));
            return true;
        }

        private bool QueryStandardEventStatusEnable(CommandInfo commandInfo)
        {
            WriteToOutBuffer(((int)StandardEventStatusEnable).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private bool QueryStatusByte(CommandInfo commandInfo)
        {
            WriteToOutBuffer(((int)StatusByte).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        private bool SetStatusByteEnable(CommandInfo commandInfo)
        {
            StatusByteEnable = (StatusByteEnableRegister)DecimalRound(double.Parse(commandInfo.ParamInfo[0].Value, CultureInfo.InvariantCulture));
            return true;
        }

        private bool QueryStatusByteEnable(CommandInfo commandInfo)
        {
            WriteToOutBuffer(((int)StatusByteEnable).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        #endregion

        /// <summary>
        /// Rounds to the nearest integer, halves away from zero (2.5 gives 3, -2.5 gives -3).
        /// </summary>
        public static int DecimalRound(double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }
    }
}
