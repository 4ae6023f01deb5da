/*
 * Handles a set of SCPI commands. Each handler takes a CommandInfo and first checks a feature
 * flag: HARTEnable for the device queries, TASKEnable for the instrument, task and result
 * commands. On failure a handler puts an error on the error queue and returns false. On success it
 * writes its reply to ScpiListener.Entity's out buffer and returns true. The HART queries read
 * parameters from the online device behind the static hartChannel and join them with "|". The
 * record commands count, page, fetch, add or clear stored records through SCPIManager. Record
 * replies are protobuf bytes sent as text, formatted "TypeName,payload,checksum".
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SelreFen.Protocols.SCPI;
using SelreFen.Conversion;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Documenting;
using ALVENEX.Core.Settings;
using SelreFen.CRC;

using ProtoBuf;

using System.Collections.Generic;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Serialization.DIResults;
using System.Linq;

namespace ALVENEX.SCPI
{
    public partial class SCPICommand
    {
        #region SCPI.HART
        /// <summary>
        /// 查询HART设备的传感器信息
        /// </summary>
        private static bool QueryHartDeviceSensorInfo(CommandInfo commandInfo)
		{
            // The feature flag is checked before anything else, so with HART disabled the command
            // fails with Function_Not_Support and never touches the channel.
            if (!ALVENEXHost.HARTEnable) {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

			// The builder collects the reply text. concat is set only by the "all" or empty case
			// and makes each field go on to the next one. error holds the result of the most
			// recent read command.
			StringBuilder stringBuilder = new StringBuilder();
			string info = null;
			string seperator = "|";
			bool concat = false;
			HartError error = null;

			// The connection check runs before the parameter is examined, so an unconnected
			// channel reports HART_NoInitialize even for an unknown field name.
			if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

			try {
				// The name is lower-cased, so "SN" and "sn" both match. Because the parameter is
				// read inside the try, a missing or null parameter ends in the generic catch and
				// reports Execution_error.
				switch (commandInfo.ParamInfo[0].Value.ToLower())
				{
					// "all" or an empty name enters the chain at the serial number. Each case then
					// jumps to the next with goto, so the order is fixed: serial number, unit,
					// lower limit, upper limit, minimum span. A single field name stops after its
					// own field at the break.
					case "all":
					case "" : concat = true;
						goto case "serialnumber";
					case "serialnumber":
					case "sn":
						// Read pattern: look up the parameter and, if its value is not good, send
						// its read command. The text is appended only if the value is good or the
						// command reported no error. When IsGood is true, error is not consulted,
						// so an error left over from an earlier field does not matter.
						var sn = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorSN");
						if (!sn.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(sn.ReadCommand);
						if (sn.IsGood || error.IsNoError) {
							info = sn.ToString();
							stringBuilder.Append(info);
						}

						// In the "all" chain the separator is appended even when this field's read
						// failed, so every field keeps its position. For example, a failed unit
						// read gives "sn||lrl|url|min".
						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "unit";
					case "unit":
						var unit = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
						if (!unit.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(unit.ReadCommand);
						if (unit.IsGood || error.IsNoError) {
							info = unit.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "lrl";
					case "lrl":
						var lrl = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorLowerLimit");
						if (!lrl.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(lrl.ReadCommand);
						if (lrl.IsGood || error.IsNoError) {
							info = lrl.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "url";
					case "url":
						var url = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorUpperLimit");
						if (!url.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(url.ReadCommand);
						if (url.IsGood || error.IsNoError) {
							info = url.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "minspan";
					case "minspan":
						var min = hartChannel.HART.OnlineHartDDDevice.FindParam("SensorMinSpan");
						if (!min.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(min.ReadCommand);
						if (min.IsGood || error.IsNoError) {
							info = min.ToString();
							stringBuilder.Append(info);
						}

						// Both branches break, so the last field gets no trailing separator. "all"
						// therefore yields exactly five fields with four separators.
						if (concat)
							break;
						else
							break;
					// An unrecognised field name reports ParameterError, and nothing is written to
					// the out buffer.
					default:
						AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
						return false;
				}
			} catch (Exception ex) {
				// A HartException is reported as HART_Communication_error carrying the device
				// error's message. Any other exception becomes Execution_error. In both cases the
				// partly built text is discarded.
				if (ex is HartException) {
					var hartEx = (HartException)ex;
					AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, hartEx.Error.Message);
					return false;
				}
				AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
				return false;
			}

            // This catches a single-field query whose read failed. In the "all" chain the four
            // separators always make the text non-empty, so this check never fires there.
            if (stringBuilder.Length <= 0)
            {                   
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            // The whole reply goes out in one write.
            ScpiListener.Entity.WriteToOutBuffer(stringBuilder.ToString());
            return true;
        }

        /// <summary>
        /// 查询HART设备的输出信息
        /// </summary>
        private static bool QueryHartDeviceOutputInfo(CommandInfo commandInfo)
		{
            if (!ALVENEXHost.HARTEnable) {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

			StringBuilder stringBuilder = new StringBuilder();
			string info = null;
			string seperator = "|";
			bool concat = false;
			HartError error = null;

			// As in the sensor query, the connection is checked before the field name.
			if (!hartChannel.IsHartConnected)
            {
                AddMessageToErrorQueue(CustomError.HART_NoInitialize, commandInfo);
                return false;
            }

			try {
				switch (commandInfo.ParamInfo[0].Value.ToLower())
				{
					// The "all" or empty chain runs in this order: unit, LRV, URV, damping,
					// transfer function, alarm, burst mode, burst command. That is eight fields
					// joined by seven separators. "transferfunction" and "xfunc" are aliases.
					case "all":
					case "" : concat = true;
						goto case "unit";
					case "unit":
						var unit = hartChannel.HART.OnlineHartDDDevice.FindParam("PVUnit");
						if (!unit.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(unit.ReadCommand);
						if (unit.IsGood || error.IsNoError) {
							info = unit.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "lrv";

					case "lrv":
						var lrv = hartChannel.HART.OnlineHartDDDevice.FindParam("LRV");
						// From LRV onward each case sends the read command unconditionally, then
						// sends it again if the value is still not good. So each of these fields
						// costs at least one device exchange, and the second send's result decides
						// whether the value is used.
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(lrv.ReadCommand);
						if (!lrv.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(lrv.ReadCommand);
						if (lrv.IsGood || error.IsNoError) {
							info = lrv.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "urv";
					case "urv":
						var urv = hartChannel.HART.OnlineHartDDDevice.FindParam("URV");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(urv.ReadCommand);
						if (!urv.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(urv.ReadCommand);
						if (urv.IsGood || error.IsNoError) {
							info = urv.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "damping";
					case "damping":
						var damping = hartChannel.HART.OnlineHartDDDevice.FindParam("Damping");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(damping.ReadCommand);
						if (!damping.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(damping.ReadCommand);
						if (damping.IsGood || error.IsNoError) {
							info = damping.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "xfunc";
					case "transferfunction":
					case "xfunc":
						var xfun = hartChannel.HART.OnlineHartDDDevice.FindParam("TransferFunction");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(xfun.ReadCommand);
						if (!xfun.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(xfun.ReadCommand);
						if (xfun.IsGood || error.IsNoError) {
							info = xfun.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "alarm";
					case "alarm":
						var sn = hartChannel.HART.OnlineHartDDDevice.FindParam("AlarmState");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(sn.ReadCommand);
						if (!sn.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(sn.ReadCommand);
						if (sn.IsGood || error.IsNoError) {
							info = sn.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "burstmode";
					case "burstmode":
						var bmode = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstModeCode");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(bmode.ReadCommand);
						if (!bmode.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(bmode.ReadCommand);
						if (bmode.IsGood || error.IsNoError) {
							info = bmode.ToString();
							stringBuilder.Append(info);
						}

						if (concat)
							stringBuilder.Append(seperator);
						else
							break;
						goto case "burstcommand";
					case "burstcommand":
						var bcmd = hartChannel.HART.OnlineHartDDDevice.FindParam("BurstCommand");
						error = hartChannel.HART.OnlineHartDDDevice.SendCommand(bcmd.ReadCommand);
						if (!bcmd.IsGood)
							error = hartChannel.HART.OnlineHartDDDevice.SendCommand(bcmd.ReadCommand);
						if (bcmd.IsGood || error.IsNoError) {
							info = bcmd.ToString();
							stringBuilder.Append(info);
						}

						// Both branches break, so the last field has no trailing separator.
						if (concat)
							break;
						else
							break;
					default:
						AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
						return false;
				}
			} catch (Exception ex) {
				if (ex is HartException) {
					var hartEx = (HartException)ex;
					AddMessageToErrorQueue(CustomError.HART_Communication_error, commandInfo, hartEx.Error.Message);
					return false;
				}
				AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
				return false;
			}

            // In the "all" chain the seven separators keep the text non-empty, so only a failed
            // single-field query reaches this error.
            if (stringBuilder.Length <= 0)
            {                   
                AddMessageToErrorQueue(ExecutionError.Execution_error, commandInfo);
                return false;
            }

            ScpiListener.Entity.WriteToOutBuffer(stringBuilder.ToString());
            return true;
        }

        /// <summary>
        /// 查询HART设备是否连接
        /// </summary>
        private static bool QueryHartDeviceConnected(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.HARTEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }

            // Replies "1" or "0" and succeeds either way. Only the HART feature flag can make this
            // query fail.
            var isConnect = hartChannel.IsHartConnected ? "1" : "0";
            ScpiListener.Entity.WriteToOutBuffer(isConnect);
            return true;
        }
#endregion
       

        private static bool IsQuoStr(string value)
        {
            // The pattern requires the value to start and end with a double quote, so "\"abc\""
            // and "\"\"" match but a lone quote does not. Because "." does not match a newline, a
            // quoted value containing one does not match. A null value makes Regex.IsMatch throw
            // ArgumentNullException.
            string pattern = "^\".*\"$";
            return Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase);
        }

        private static string ConvertToBase64(object ob, out UInt16 sumBody)
        {
            MemoryStream ms = new MemoryStream();
            // protobuf-net writes the object into the stream and leaves the position at the end.
            // Resetting it to 0 is what lets the following Read copy the bytes; without the reset
            // the array would stay all zeros.
            Serializer.Serialize(ms, ob);
            ms.Position = 0;
            byte[] bytes = new byte[ms.Length];
            //将流信息添加至buff中
            ms.Read(bytes, 0, bytes.Length);

            // The checksum is computed over the raw serialized bytes, not the Base64 text. A
            // receiver must decode the payload before verifying it.
            string base64 = Convert.ToBase64String(bytes);
            CRCEntity crcObj = new CRCEntity(CRCCoding.BTS);
            //校验和
            sumBody = (UInt16)crcObj.Sum(bytes);
            //关闭
            ms.Close();
            ms.Dispose();
            return base64;
        }

        private static string ConvertToHEX(object ob, out UInt16 sumBody)
        {
            // Serializes and checksums the same way as ConvertToBase64, so a given object yields
            // the same checksum from both. Only the text encoding differs.
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, ob);
            ms.Position = 0;
            byte[] bytes = new byte[ms.Length];
            //将流信息添加至buff中
            ms.Read(bytes, 0, bytes.Length);

            string hex = string.Empty;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is written as two digits. For example, 0x0A becomes "0a" and
                // 0xFF becomes "ff", so the text length is twice the byte count.
                hex += bytes[i].ToString("x2");
            }
            // The sum is narrowed to UInt16 by the cast before it is returned.
            CRCEntity crcObj = new CRCEntity(CRCCoding.BTS);
            //校验和
            sumBody = (UInt16)crcObj.Sum(bytes);
            //关闭
            ms.Close();
            ms.Dispose();
            return hex;
        }

        #region DIInstrument
        private static bool QueryInstrumentCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The count is written as plain decimal text.
            int instrumentCount = SCPIManager.GetInstrumentCount();
            ScpiListener.Entity.WriteToOutBuffer(instrumentCount.ToString());
            return true;
        }

        private static bool QueryInstrumentResultCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string instrumentID = commandInfo.ParamInfo[0].Value;
            // The id goes to new Guid as it arrives, without the quote stripping
            // QueryInstrumentInfo does. A malformed id throws FormatException, and nothing here
            // catches it.
            int instrumentResultCount = SCPIManager.GetInstrumentResultCount(new Guid(instrumentID));
            ScpiListener.Entity.WriteToOutBuffer(instrumentResultCount.ToString());
            return true;
        }

        private static bool QueryInstrumentHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // A non-numeric offset or quantity throws from int.Parse before the range check. The
            // check then rejects quantity ≤ 0 or offset < 0: for example offset 0 with quantity 0
            // gives ParameterError, while offset 20 with quantity 10 is passed on unchanged.
            int offset = int.Parse(commandInfo.ParamInfo[0].Value);
            int quantity = int.Parse(commandInfo.ParamInfo[1].Value);
            if (quantity <= 0 || offset < 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            List<DIInstrumentHeader> instrumentList = SCPIManager.LoadInstrumentHeaders(offset, quantity);
            UInt16 sumBody;
            var base64 = ConvertToBase64(instrumentList, out sumBody);
            // The reply is "DIInstrumentHeader,<base64>,<checksum>", with the checksum in decimal.
            // The tag comes from typeof, so it is the same even when the list is empty.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DIInstrumentHeader).Name},{base64},{sumBody}");
            return true;
        }

        private static bool QueryInstrumentResultHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The id is parsed first, so a malformed id throws before offset and quantity are
            // checked.
            Guid instrumentID = new Guid(commandInfo.ParamInfo[0].Value);
            int offset = int.Parse(commandInfo.ParamInfo[1].Value);
            int quantity = int.Parse(commandInfo.ParamInfo[2].Value);
            if (quantity <= 0 || offset < 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            List<DIResult> diResults = SCPIManager.LoadInstrumentResultHeaders(instrumentID,offset, quantity);
            UInt16 sumBody;
            var base64 = ConvertToBase64(diResults, out sumBody);
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DIResult).Name},{base64},{sumBody}");
            return true;
        }

        private static bool QueryInstrumentInfo(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            DIInstrument instrument;
            string paramValue = commandInfo.ParamInfo[0].Value;
            // Trim('"') removes every leading and trailing quote, so "\"id\"" and "\"\"id\"\""
            // both reduce to the bare id.
            if (IsQuoStr(paramValue))
                instrument = SCPIManager.LoadInstrument(new Guid(paramValue.Trim('"')));
            else
                instrument = SCPIManager.LoadInstrument(new Guid(paramValue));
            UInt16 sumBody;
            var base64 = ConvertToBase64(instrument, out sumBody);
            // The tag is the returned object's runtime type name, not the declared DIInstrument.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{instrument.GetType().Name},{base64},{sumBody}");
            return true;
        }

        private static bool ClearInstrumentResults(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            Guid instrumentID = new Guid(commandInfo.ParamInfo[0].Value);
            // On success nothing is written back; the command's only effect is the deletion.
            SCPIManager.DeleteInstrumentAllResult(instrumentID);
            return true;
        }

        private static bool AddInstrument(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string format = commandInfo.ParamInfo[0].Value;
            // The Base64 text is decoded before anything is stored, so invalid Base64 throws
            // FormatException and no record changes. The format string is passed through to
            // LoadDIInstrument together with the decoded bytes.
            byte[] blob = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);
            DIInstrument instrument = SCPIManager.LoadDIInstrument(format, blob);
            // Upsert by Id: a known Id goes to UpdateInstrument, a new one to AddInstrument.
            // Sending the same instrument twice takes the update path the second time.
            if (SCPIManager.IsInstrumentExit(instrument.Id))
                SCPIManager.UpdateInstrument(instrument);
            else
                SCPIManager.AddInstrument(instrument);
            return true;
        }

        private static bool QueryInstrumentSearchCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The filter goes through TrimQuoteStr here and in QueryInstrumentSearchHeader, so a
            // count and its pages see the same filter text.
            string filter = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            int instrumentCount = SCPIManager.GetInstrumentCountByCandition(filter);
            ScpiListener.Entity.WriteToOutBuffer(instrumentCount.ToString());
            return true;
        }

        private static bool QueryInstrumentSearchHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string filter = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // perPage and currentPage are parsed but not range-checked here, unlike the offset and
            // quantity handlers. They reach LoadInstrumentSearchPage as given.
            int perPage = int.Parse(commandInfo.ParamInfo[1].Value);
            int currentPage = int.Parse(commandInfo.ParamInfo[2].Value);
            var pageResults = SCPIManager.LoadInstrumentSearchPage(perPage, currentPage, filter);
            UInt16 sumBody;
            var base64 = ConvertToBase64(pageResults, out sumBody);
            // The page is tagged with the DIInstrumentHeader name.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DIInstrumentHeader).Name},{base64},{sumBody}");
            return true;
        }
        #endregion

        #region DITask
        private static bool QueryTaskCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Writes the task count as decimal text.
            int instrumentCount = SCPIManager.GetTaskCount();
            ScpiListener.Entity.WriteToOutBuffer(instrumentCount.ToString());
            return true;
        }

        private static bool AddTask(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Tasks arrive as a single Base64 parameter with no format argument. Invalid Base64
            // throws before LoadDITask runs.
            byte[] blob = Convert.FromBase64String(commandInfo.ParamInfo[0].Value);
            DITask task = SCPIManager.LoadDITask(blob);
            // Upsert by task Id, as in AddInstrument.
            if (SCPIManager.IsTaskExit(task.Id))
                SCPIManager.UpdateTask(task);
            else
                SCPIManager.AddTask(task);
            return true;
        }

        private static bool QueryTaskResultCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string taskId = commandInfo.ParamInfo[0].Value;
            // The id is not stripped of quotes, and a malformed id throws FormatException out of
            // this handler.
            int taskResultCount = SCPIManager.GetTaskResultCount(new Guid(taskId));
            ScpiListener.Entity.WriteToOutBuffer(taskResultCount.ToString());
            return true;
        }

        private static bool QueryTaskHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Same range rule as the instrument header query: quantity at least 1 and offset at
            // least 0, otherwise ParameterError.
            int offset = int.Parse(commandInfo.ParamInfo[0].Value);
            int quantity = int.Parse(commandInfo.ParamInfo[1].Value);
            if (quantity <= 0 || offset < 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            List<DITask> taskList = SCPIManager.LoadTaskHeaders(offset, quantity);
            UInt16 sumBody;
            var base64 = ConvertToBase64(taskList, out sumBody);
            // The reply is "DITask,<base64>,<checksum>".
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DITask).Name},{base64},{sumBody}");
            return true;
        }

        private static bool QueryTaskResultHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // The task id is parsed before the paging values, so a bad id throws before the range
            // check.
            Guid TaskID = new Guid(commandInfo.ParamInfo[0].Value);
            int offset = int.Parse(commandInfo.ParamInfo[1].Value);
            int quantity = int.Parse(commandInfo.ParamInfo[2].Value);
            if (quantity <= 0 || offset < 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            List<DIResult> diResults = SCPIManager.LoadTaskResultHeaders(TaskID, offset, quantity);
            UInt16 sumBody;
            var base64 = ConvertToBase64(diResults, out sumBody);
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DIResult).Name},{base64},{sumBody}");
            return true;
        }

        private static bool QueryTaskInfo(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            DITask task;
            string paramValue = commandInfo.ParamInfo[0].Value;
            // Quoted and bare ids are both accepted; surrounding quotes are trimmed before
            // parsing.
            if (IsQuoStr(paramValue))
                task = SCPIManager.LoadTask(new Guid(paramValue.Trim('"')));
            else
                task = SCPIManager.LoadTask(new Guid(paramValue));
            UInt16 sumBody;
            var base64 = ConvertToBase64(task, out sumBody);
            // The tag is the task's runtime type name.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{task.GetType().Name},{base64},{sumBody}");
            return true;
        }

        private static bool ClearTaskResults(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            Guid taskId = new Guid(commandInfo.ParamInfo[0].Value);
            // No reply text is written on success.
            SCPIManager.DeleteTaskAllResult(taskId);
            return true;
        }

        private static bool QueryTaskSearchCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string filter = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // The filter is normalised the same way as in QueryTaskSearchHeader.
            int taskCount = SCPIManager.GetTaskCountByCandition(filter);
            ScpiListener.Entity.WriteToOutBuffer(taskCount.ToString());
            return true;
        }

        private static bool QueryTaskSearchHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string filter = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // The page arguments are not validated here and go straight to LoadTaskSearchPage.
            int perPage = int.Parse(commandInfo.ParamInfo[1].Value);
            int currentPage = int.Parse(commandInfo.ParamInfo[2].Value);
            var pageResults = SCPIManager.LoadTaskSearchPage(perPage, currentPage, filter);
            UInt16 sumBody;
            var base64 = ConvertToBase64(pageResults, out sumBody);
            // Pages are tagged with the DITask name.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DITask).Name},{base64},{sumBody}");
            return true;
        }
        #endregion

        #region DIResult
        private static bool AddResult(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Unlike instruments and tasks, results are never checked for an existing Id; every
            // decoded result goes to AddResult.
            byte[] blob = Convert.FromBase64String(commandInfo.ParamInfo[0].Value);
            var diResult = SCPIManager.LoadDIResult(blob);
            SCPIManager.AddResult(diResult);
            return true;
        }

        private static bool QueryResultCount(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Writes the total result count as decimal text.
            int resultCount = SCPIManager.GetResultCount();
            ScpiListener.Entity.WriteToOutBuffer(resultCount.ToString());
            return true;
        }

        private static bool QueryResultHeader(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // quantity must be at least 1 and offset at least 0, otherwise ParameterError and no
            // reply.
            int offset = int.Parse(commandInfo.ParamInfo[0].Value);
            int quantity = int.Parse(commandInfo.ParamInfo[1].Value);
            if (quantity <= 0 || offset < 0)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            List<DIResult> resultList = SCPIManager.LoadResultHeaders(offset, quantity);
            UInt16 sumBody;
            var base64 = ConvertToBase64(resultList, out sumBody);
            // The reply is "DIResult,<base64>,<checksum>".
            ScpiListener.Entity.WriteToOutBuffer(
                $"{typeof(DIResult).Name},{base64},{sumBody}");
            return true;
        }

        private static bool QueryResultInfo(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.TASKEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            DIResult diResult;
            string paramValue = commandInfo.ParamInfo[0].Value;
            // Surrounding quotes are trimmed before the id is parsed, as in the instrument and
            // task info queries.
            if (IsQuoStr(paramValue))
                diResult = SCPIManager.LoadResult(new Guid(paramValue.Trim('"')));
            else
                diResult = SCPIManager.LoadResult(new Guid(paramValue));
            UInt16 sumBody;
            var base64 = ConvertToBase64(diResult, out sumBody);
            // The tag comes from the loaded result's runtime type.
            ScpiListener.Entity.WriteToOutBuffer(
                $"{diResult.GetType().Name},{base64},{sumBody}");
            return true;
        }
        #endregion
    }
}
