using System;
using System.Collections.Generic;
using System.IO;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD.Parser.Common;

namespace ALVENEX.FieldBus.HARTDD
{
    /// <summary>
    /// A device spoken to through the variables, commands and menus of its description. Every device has
    /// the variables of the HART universal and common practice commands (UniversalDescription); device
    /// classes add their own.
    /// </summary>
    public class HartDDDevice : HartUniversalDevice
    {
        /// <summary>The folder beside the program that holds device description files.</summary>
        public const string DDFolderName = "DD";

        private readonly List<Param> paramList = new List<Param>();

        public HartDDDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            Menu = UniversalDescription.Build(paramList);
        }

        public List<Param> ParamList
        {
            get { return paramList; }
        }

        /// <summary>The root menu: ProcessMenu, SetupMenu, ServiceMenu and DeviceInfoMenu below it.</summary>
        public HartMenu Menu { get; private set; }

        public Param FindParam(string name)
        {
            return Param.Find(paramList, name);
        }

        public HartError SendCommand(Command command)
        {
            if (command == null) throw new HartException(HartError.FrameError);
            return SendCommand(command, command.GetRequestData());
        }

        /// <summary>
        /// Sends the command with the data and, when the device answers with success or a warning, takes
        /// the values of the reply's variables.
        /// </summary>
        public HartError SendCommand(Command command, byte[] data)
        {
            if (command == null) throw new HartException(HartError.FrameError);
            HartError error = SendCommand(command.Number, data);
            if (LastReply != null && error.Code >= 0 && GetResponseCode(error, command).CodeType != ResponseCodeClass.Error)
                command.ParseReply(LastReply.Payload);
            return error;
        }

        public ResponseCode GetResponseCode(HartError error, Command command)
        {
            int code = error == null ? 0 : error.Code;
            return command == null ? ResponseCode.Common(code) : command.FindResponseCode(code);
        }

        /// <summary>
        /// The description file of this device type and revision in the DD folder beside the program
        /// (named by the expanded device type and the revision in hex, e.g. 003703.*); empty when there is none.
        /// </summary>
        public string FindDDfilePath()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DDFolderName);
            if (!Directory.Exists(folder)) return string.Empty;
            string[] files = Directory.GetFiles(folder, string.Format("{0:X4}{1:X2}.*", IdentifierInfo.ExpandedDeviceType, IdentifierInfo.DeviceRevision));
            return files.Length > 0 ? files[0] : string.Empty;
        }
    }
}
