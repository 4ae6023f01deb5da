using ALVENEX.Core;
using SelreFen.IO.Profile;

namespace App.Updater
{
    /// <summary>
    /// The A/B application slots in FilePathHelper.Boot_Dll: the slot the bootloader starts (current) and the
    /// other one (backup) that an update writes before it is made current.
    /// </summary>
    public static class BootDll
    {
        private static readonly string[] SlotNames = new string[] { "A", "B" };

        public static int GetCurrentSlotIndex()
        {
            int index;
            string value = new iProfile(FilePathHelper.Boot_Dll).GetValue("Boot", "CurrentSlot", "0");
            if (!int.TryParse(value, out index) || index < 0 || index >= SlotNames.Length)
                index = 0;
            return index;
        }

        public static int GetBackupSlotIndex()
        {
            return (GetCurrentSlotIndex() + 1) % SlotNames.Length;
        }

        public static void SetCurrentSlot(int index)
        {
            new iProfile(FilePathHelper.Boot_Dll).SetValue("Boot", "CurrentSlot", index.ToString());
        }

        public static string GetSlotName(int index)
        {
            return SlotNames[index];
        }

        /// <summary>
        /// The program the bootloader starts: ALVENEX.exe in the current slot.
        /// </summary>
        public static string GetStartupFileName()
        {
            return string.Format(@"{0}\{1}\ALVENEX.exe", FilePath.Root, GetSlotName(GetCurrentSlotIndex()));
        }
    }
}
