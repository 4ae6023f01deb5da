using System;
using System.Data.SQLite;
using System.IO;
using ProtoBuf;
using ALVENEX.Documenting.DIErrors;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.Documenting.DataAccess
{
    /// <summary>
    /// The errors of instruments kept apart from them: one row per error data Id, the
    /// DITErrorDataInfo serialized with protobuf-net in binaryData.
    /// </summary>
    public class TableErrors
    {
        private static readonly string tableName = "Errors";

        static TableErrors()
        {
            string[] columns =
            {
                "id VARCHAR(36) PRIMARY KEY NOT NULL UNIQUE",
                "binaryData BLOB"
            };
            TSQLiteHelper.CreateTable(tableName, columns);
        }

        public static bool IsContainID(Guid id)
        {
            return TSQLiteHelper.GetCount(tableName, "id", id.ToString()) > 0;
        }

        /// <summary>
        /// The errors stored under this Id, or null when there is no such row.
        /// </summary>
        public static DITErrorDataInfo Load(Guid id)
        {
            DITErrorDataInfo result = null;
            using (SQLiteCommand cmd = new SQLiteCommand(string.Format("SELECT binaryData FROM {0} WHERE id = @id", tableName), TSQLiteHelper.Connection))
            {
                cmd.Parameters.AddWithValue("@id", id.ToString());
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        using (Stream stream = TSQLiteHelper.GetStream(reader, 0))
                            result = Serializer.Deserialize<DITErrorDataInfo>(stream);
                    }
                }
            }
            return result;
        }

        public static void FactoryReset()
        {
            TSQLiteHelper.FactoryReset(tableName);
        }
    }
}
