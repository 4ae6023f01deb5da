namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Names a DiagnosisLogger log file for reading.
    /// </summary>
    public class DiagnosisLogBrower
    {
        private readonly string _fileName;

        public DiagnosisLogBrower(string fileName)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get { return _fileName; }
        }
    }
}
