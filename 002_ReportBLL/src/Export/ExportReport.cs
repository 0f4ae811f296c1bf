using CsvHelper;
using System.Collections.Generic;

namespace Report.Bll.Export
{
    /// <summary>
    /// Report rows to CSV.
    /// </summary>
    public class ExportReport
    {
        /// <summary>
        /// Writes the fields of one record; the caller ends the record.
        /// </summary>
        public static void SaveDataToCSV(List<string> aFields, CsvWriter aWriter)
        {
            foreach (string field in aFields)
            {
                aWriter.WriteField(field);
            }
        }
    }
}
