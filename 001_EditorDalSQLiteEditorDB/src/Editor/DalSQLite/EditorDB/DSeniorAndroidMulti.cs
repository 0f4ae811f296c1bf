/*
 * Builds, without running it, a parameterized SQLite INSERT for the table named by
 * JW_SeniorAndroidMulti.TableName. The statement lists 37 columns, with one named placeholder for
 * each. The text is assembled piece by piece in a StringBuilder and then placed on a new command
 * tied to the caller's connection. No parameter values are attached here, so each @ name needs a
 * value bound before the command is executed.
 */
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using Editor.DalSQLite.Basic;

using Editor.Domain.EditorDB;

using System.Data.SQLite;
using System.Data.Common;
using Editor.DalInterface.EditorDB;



namespace Editor.DalSQLite.EditorDB
{
    public partial class DSeniorAndroidMulti : DBasic, ISeniorAndroidMulti
    {
        /// <summary>
        /// Keeps the JIT from inlining this method, so it stays its own call frame.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
public DbCommand GetInsertCommand(DbConnection aConn)
{
      StringBuilder lSql;
      DbCommand        lCmd;

      lSql = new StringBuilder();

      // The column list starts here, and its order matches the VALUES list below one for one. A
      // column added, removed or moved here needs the same change in the placeholder list.
      lSql.Append("INSERT INTO " + JW_SeniorAndroidMulti.TableName + "(");
      lSql.Append("CustomerID,");
      lSql.Append("EquipmentName,");
      lSql.Append("AndroidMultiMeasureFreq,");
      lSql.Append("AndroidMultiCollectUnitNumber,");
      lSql.Append("AndroidMultiState,");
      lSql.Append("AndroidMultiAirWaveForming,");
      lSql.Append("AndroidMultiProtocol,");
      lSql.Append("AndroidMultiSoftwareVersion,");
      lSql.Append("AndroidMultiPowerSystem,");
      lSql.Append("AndroidMultiCollectWorkTime,");
      lSql.Append("AndroidMultiCollectInterval,");
      lSql.Append("AndroidMultiMaxCount,");
      lSql.Append("AndroidMultiControllerVerion,");
      lSql.Append("AndroidMultiWCDMAVerion,");
      lSql.Append("AndroidMultiMonitorVerion,");
      lSql.Append("AndroidMultiIPlatformVerion,");
      lSql.Append("AndroidMultiProtocolClass,");
      lSql.Append("AndroidMultiPowerBoard,");
      lSql.Append("AndroidMultiMonitorBoard,");
      lSql.Append("AndroidMultiControllerCoreBoard,");
      lSql.Append("AndroidMultiCommunicationBoard,");
      lSql.Append("AndroidMultiLocalListVerion,");
      lSql.Append("AndroidMultiEarlyWarningListVerion,");
      lSql.Append("AndroidMultiShutListVerion,");
      lSql.Append("AndroidMultiMaintenanceScheduleVerion,");
      lSql.Append("AndroidMultiProtocolVerion,");
      lSql.Append("AndroidMultiCurrentLocalListVerion,");
      lSql.Append("AndroidMultiCurrentShutListVerion,");
      lSql.Append("AndroidMultiRenovateCount,");
      lSql.Append("AndroidMulti3AirWaveForming,");
      lSql.Append("AndroidMulti4GWaveForming,");
      lSql.Append("AndroidMultiAP,");
      lSql.Append("AndroidMultiDataStore,");
      lSql.Append("AndroidMultiIFlashVerion,");
      lSql.Append("AndroidMultiBIOSHostName,");
      lSql.Append("AndroidMultiBIOSPort,");
      // The last column closes the list with a parenthesis instead of a comma. Appending a column
      // after it means moving that parenthesis to the new last entry.
      lSql.Append("AndroidMultiBTVerion)");

      // Each placeholder is the column's own name after @, so @CustomerID stands for CustomerID.
      // Values must be bound under exactly these names.
      lSql.Append(" VALUES (");
      lSql.Append("@CustomerID,");
      lSql.Append("@EquipmentName,");
      lSql.Append("@AndroidMultiMeasureFreq,");
      lSql.Append("@AndroidMultiCollectUnitNumber,");
      lSql.Append("@AndroidMultiState,");
      lSql.Append("@AndroidMultiAirWaveForming,");
      lSql.Append("@AndroidMultiProtocol,");
      lSql.Append("@AndroidMultiSoftwareVersion,");
      lSql.Append("@AndroidMultiPowerSystem,");
      lSql.Append("@AndroidMultiCollectWorkTime,");
      lSql.Append("@AndroidMultiCollectInterval,");
      lSql.Append("@AndroidMultiMaxCount,");
      lSql.Append("@AndroidMultiControllerVerion,");
      lSql.Append("@AndroidMultiWCDMAVerion,");
      lSql.Append("@AndroidMultiMonitorVerion,");
      lSql.Append("@AndroidMultiIPlatformVerion,");
      lSql.Append("@AndroidMultiProtocolClass,");
      lSql.Append("@AndroidMultiPowerBoard,");
      lSql.Append("@AndroidMultiMonitorBoard,");
      lSql.Append("@AndroidMultiControllerCoreBoard,");
      lSql.Append("@AndroidMultiCommunicationBoard,");
      lSql.Append("@AndroidMultiLocalListVerion,");
      lSql.Append("@AndroidMultiEarlyWarningListVerion,");
      lSql.Append("@AndroidMultiShutListVerion,");
      lSql.Append("@AndroidMultiMaintenanceScheduleVerion,");
      lSql.Append("@AndroidMultiProtocolVerion,");
      lSql.Append("@AndroidMultiCurrentLocalListVerion,");
      lSql.Append("@AndroidMultiCurrentShutListVerion,");
      lSql.Append("@AndroidMultiRenovateCount,");
      lSql.Append("@AndroidMulti3AirWaveForming,");
      lSql.Append("@AndroidMulti4GWaveForming,");
      lSql.Append("@AndroidMultiAP,");
      lSql.Append("@AndroidMultiDataStore,");
      lSql.Append("@AndroidMultiIFlashVerion,");
      lSql.Append("@AndroidMultiBIOSHostName,");
      lSql.Append("@AndroidMultiBIOSPort,");
      lSql.Append("@AndroidMultiBTVerion)");

      // A concrete SQLiteCommand is created but returned as the general DbCommand type.
      lCmd             = new SQLiteCommand();
      
      // The connection is only assigned here, not opened. It has to be open by the time the
      // command is executed.
      lCmd.Connection = aConn;
      lCmd.CommandText = lSql.ToString();

      // The command is returned unexecuted and without parameters, so running and disposing it are
      // left to the caller.
      return lCmd;
}

    }
}
