using System.Collections.Generic;

namespace ALVENEX.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A HART command of a device description: its number, the variables its request carries (in order)
    /// and the variables its reply carries at their byte offsets, and the response codes it defines.
    /// </summary>
    public class Command
    {
        private readonly List<Param> requestParams = new List<Param>();
        private readonly List<KeyValuePair<int, Param>> replyParams = new List<KeyValuePair<int, Param>>();
        private readonly List<ResponseCode> responseCodes = new List<ResponseCode>();

        public Command(byte number)
        {
            Number = number;
        }

        public byte Number { get; private set; }

        public List<Param> RequestParams
        {
            get { return requestParams; }
        }

        public List<ResponseCode> ResponseCodes
        {
            get { return responseCodes; }
        }

        /// <summary>Adds a variable the reply carries at the offset of its data (after response code and status).</summary>
        public void AddReplyParam(int offset, Param param)
        {
            replyParams.Add(new KeyValuePair<int, Param>(offset, param));
        }

        /// <summary>The request's data: the variables' values in order; null when the request carries none.</summary>
        public byte[] GetRequestData()
        {
            if (requestParams.Count == 0) return null;
            List<byte> data = new List<byte>();
            foreach (Param p in requestParams)
                p.Encode(data);
            return data.ToArray();
        }

        /// <summary>Takes the variables' values from the reply's data; a variable beyond the data's end keeps its value.</summary>
        public void ParseReply(byte[] payload)
        {
            foreach (KeyValuePair<int, Param> pair in replyParams)
                pair.Value.Decode(payload, pair.Key);
        }

        /// <summary>The command's own meaning of the code, else the meaning all commands share.</summary>
        public ResponseCode FindResponseCode(int code)
        {
            ResponseCode own = responseCodes.Find(r => r.Code == code);
            return own ?? ResponseCode.Common(code);
        }

        /// <summary>The same command with one request variable replaced (the copy of a variable being written).</summary>
        internal Command WithRequestParam(Param original, Param replacement)
        {
            Command copy = new Command(Number);
            foreach (Param p in requestParams)
                copy.requestParams.Add(p == original ? replacement : p);
            copy.replyParams.AddRange(replyParams);
            copy.responseCodes.AddRange(responseCodes);
            return copy;
        }
    }
}
