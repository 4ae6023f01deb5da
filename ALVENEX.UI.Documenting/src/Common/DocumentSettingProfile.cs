/*
 * Holds a settings profile whose one setting, the stability criterion, starts as None. The type's
 * static constructor fixes where the profile file lives and makes sure its task folder exists.
 */
using System.IO; using ALVENEX.Core; using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Common
{
    public class DocumentSettingProfile
    {
        static DocumentSettingProfile()
        {
            FILEPATH = string.Format("{0}\\task\\DocumentSettings.json", FilePath.Profiles);
            // This runs once before the type is first used, so the folder exists before any code
            // uses FILEPATH.
            if (!Directory.Exists(string.Format("{0}\\task", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task", FilePath.Profiles));
        }


        internal static readonly string FILEPATH;

        private StabilityCriteria _stableType;

        public StabilityCriteria StableType
        {
            get { return _stableType; }
            set { _stableType = value; }
        }

        public DocumentSettingProfile()
        {
            StableType = StabilityCriteria.None;
        }
    }
}
