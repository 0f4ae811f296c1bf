/*
 * Builds the SQL text for writing one row to the table named by JW_SeniorAndroidMulti.TableName
 * through SQLite's REPLACE INTO. That statement inserts a new row, or deletes the old row and
 * inserts this one when a unique or primary key constraint conflicts. The method appends a fixed
 * column list and a matching list of named placeholders, then wraps the text in a command bound to
 * the caller's connection. The returned command has no parameters attached, so the caller adds one
 * per placeholder before executing it.
 */
using System.Text;
using Pro.Common;
using Editor.DalInterface;
using Editor.DalInterface.Basic;
using Editor.DalInterface.EditorDB;
using Editor.Domain.EditorDB;
using Editor.DalSQLite.Basic;

namespace Editor.DalSQLite.EditorDB
{
/// <summary>
/// The wrapper class for accessing linkage of the database table 'SENIOR_ANDROID_MULTI'
/// </summary>
public partial class DSeniorAndroidMulti : DBasic, ISeniorAndroidMulti, IBasic
{
#region Methods
	/// <summary>
    /// Gets the database replace command with named parameter placeholders.
    /// </summary>
    /// <param name="aConn">
    /// The database connection.
    /// </param>
    /// <returns>
    /// The SQL command.
    /// </returns>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public System.Data.Common.DbCommand GetReplaceCommand(System.Data.Common.DbConnection aConn)
    {
		// The capacity of 1000 is only a starting size; the builder grows if the text gets longer,
		// so adding columns needs no change here.
		StringBuilder sb = new StringBuilder(1000);
        // The table name is concatenated into the text rather than bound as a parameter, because
        // SQLite placeholders can stand only for values, not identifiers.
        sb.Append("REPLACE INTO " + JW_SeniorAndroidMulti.TableName + " ( ");
		// The column list and the VALUES list pair up by position: 60 columns here and 60
		// placeholders below, in the same order. A column added or removed must change in both
		// lists at the same position. Otherwise values land in the wrong column, or SQLite rejects
		// the statement for a count mismatch.
		sb.Append("ID" + ", ");
		sb.Append("V_ID" + ", ");
		sb.Append("ROW_ID_L" + ", ");
		sb.Append("ROW_ID_T" + ", ");
		sb.Append("ROW_ID_W" + ", ");
		sb.Append("ROW_ID_H" + ", ");
		sb.Append("IS_GRAY" + ", ");
		sb.Append("ACT_X" + ", ");
		sb.Append("ACT_Y" + ", ");
		sb.Append("ACT_W" + ", ");
		sb.Append("ACT_H" + ", ");
		sb.Append("WAIT_TIME" + ", ");
		sb.Append("STOP_TIME" + ", ");
		sb.Append("SIM_IP" + ", ");
		sb.Append("SIM_PORT" + ", ");
		sb.Append("SIM_PIN" + ", ");
		sb.Append("SIM_PUK" + ", ");
		sb.Append("CUSTOM_HEAD" + ", ");
		sb.Append("CUSTOM_LINE" + ", ");
		sb.Append("JAVA_HIP" + ", ");
		sb.Append("JAVA_PORT" + ", ");
		sb.Append("JAVA_TIMEOUT" + ", ");
		sb.Append("JAVA_CHARSET" + ", ");
		sb.Append("GPRS_APN" + ", ");
		sb.Append("CTWAP_IP" + ", ");
		sb.Append("CTWAP_PORT" + ", ");
		sb.Append("CMWAP_IP" + ", ");
		sb.Append("CMWAP_PORT" + ", ");
		sb.Append("IS_LIST_SELECTED" + ", ");
		sb.Append("IS_LIST_IGNGRP" + ", ");
		sb.Append("IS_LIST_MAINCARD" + ", ");
		sb.Append("IS_LIST_PARSECHAR" + ", ");
		sb.Append("IS_LIST_WAITING" + ", ");
		sb.Append("IS_LIST_REPEAT_STOP" + ", ");
		sb.Append("IS_LIST_USEIP" + ", ");
		sb.Append("IS_LIST_CHECKJAVA" + ", ");
		sb.Append("IS_LIST_CHECKSUBMIT" + ", ");
		sb.Append("IS_LIST_RESENTAPPROVE" + ", ");
		sb.Append("IS_LIST_OPENPEOPLEPHONE" + ", ");
		sb.Append("IS_LIST_REPEAT_DWRLOG" + ", ");
		sb.Append("GPRS_NAME" + ", ");
		sb.Append("GPRS_AUTHORITY" + ", ");
		sb.Append("GPRS_USER" + ", ");
		sb.Append("GPRS_PSW" + ", ");
		sb.Append("ACCOUNT_PASSWD" + ", ");
		sb.Append("SUBMIT_PERSON_NUM" + ", ");
		sb.Append("SUBMIT_PERSON_TYPE" + ", ");
		sb.Append("DOMINANT_FLAG" + ", ");
		sb.Append("COMM_MODE" + ", ");
		sb.Append("COMM_SPEED" + ", ");
		sb.Append("INTERFACE_TIMEOUT" + ", ");
		sb.Append("INTERFACE_HIP" + ", ");
		sb.Append("INTERFACE_PORT" + ", ");
		sb.Append("MENU_TYPE" + ", ");
		sb.Append("WORK_TYPE" + ", ");
		sb.Append("SIMNUM_REFER" + ", ");
		sb.Append("TXT_PASW" + ", ");
		sb.Append("UDP_SWITCH" + ", ");
		sb.Append("SIGN_SWITCH" + ", ");
		// The last column has no trailing separator. A column appended after it must add ", "
		// here, or the SQL fails to parse.
		sb.Append("HAND_SWITCH" );
        sb.Append(") VALUES (");
		// Each placeholder is the column name with an @ prefix, for example @ID for ID, so a
		// parameter added to the command must use exactly this name.
		sb.Append("@ID" + ", ");
		sb.Append("@V_ID" + ", ");
		sb.Append("@ROW_ID_L" + ", ");
		sb.Append("@ROW_ID_T" + ", ");
		sb.Append("@ROW_ID_W" + ", ");
		sb.Append("@ROW_ID_H" + ", ");
		sb.Append("@IS_GRAY" + ", ");
		sb.Append("@ACT_X" + ", ");
		sb.Append("@ACT_Y" + ", ");
		sb.Append("@ACT_W" + ", ");
		sb.Append("@ACT_H" + ", ");
		sb.Append("@WAIT_TIME" + ", ");
		sb.Append("@STOP_TIME" + ", ");
		sb.Append("@SIM_IP" + ", ");
		sb.Append("@SIM_PORT" + ", ");
		sb.Append("@SIM_PIN" + ", ");
		sb.Append("@SIM_PUK" + ", ");
		sb.Append("@CUSTOM_HEAD" + ", ");
		sb.Append("@CUSTOM_LINE" + ", ");
		sb.Append("@JAVA_HIP" + ", ");
		sb.Append("@JAVA_PORT" + ", ");
		sb.Append("@JAVA_TIMEOUT" + ", ");
		sb.Append("@JAVA_CHARSET" + ", ");
		sb.Append("@GPRS_APN" + ", ");
		sb.Append("@CTWAP_IP" + ", ");
		sb.Append("@CTWAP_PORT" + ", ");
		sb.Append("@CMWAP_IP" + ", ");
		sb.Append("@CMWAP_PORT" + ", ");
		sb.Append("@IS_LIST_SELECTED" + ", ");
		sb.Append("@IS_LIST_IGNGRP" + ", ");
		sb.Append("@IS_LIST_MAINCARD" + ", ");
		sb.Append("@IS_LIST_PARSECHAR" + ", ");
		sb.Append("@IS_LIST_WAITING" + ", ");
		sb.Append("@IS_LIST_REPEAT_STOP" + ", ");
		sb.Append("@IS_LIST_USEIP" + ", ");
		sb.Append("@IS_LIST_CHECKJAVA" + ", ");
		sb.Append("@IS_LIST_CHECKSUBMIT" + ", ");
		sb.Append("@IS_LIST_RESENTAPPROVE" + ", ");
		sb.Append("@IS_LIST_OPENPEOPLEPHONE" + ", ");
		sb.Append("@IS_LIST_REPEAT_DWRLOG" + ", ");
		sb.Append("@GPRS_NAME" + ", ");
		sb.Append("@GPRS_AUTHORITY" + ", ");
		sb.Append("@GPRS_USER" + ", ");
		sb.Append("@GPRS_PSW" + ", ");
		sb.Append("@ACCOUNT_PASSWD" + ", ");
		sb.Append("@SUBMIT_PERSON_NUM" + ", ");
		sb.Append("@SUBMIT_PERSON_TYPE" + ", ");
		sb.Append("@DOMINANT_FLAG" + ", ");
		sb.Append("@COMM_MODE" + ", ");
		sb.Append("@COMM_SPEED" + ", ");
		sb.Append("@INTERFACE_TIMEOUT" + ", ");
		sb.Append("@INTERFACE_HIP" + ", ");
		sb.Append("@INTERFACE_PORT" + ", ");
		sb.Append("@MENU_TYPE" + ", ");
		sb.Append("@WORK_TYPE" + ", ");
		sb.Append("@SIMNUM_REFER" + ", ");
		sb.Append("@TXT_PASW" + ", ");
		sb.Append("@UDP_SWITCH" + ", ");
		sb.Append("@SIGN_SWITCH" + ", ");
		// Like HAND_SWITCH in the column list, this final placeholder must stay without a trailing
		// separator.
		sb.Append("@HAND_SWITCH" );
        sb.Append(")");
        // The cast throws InvalidCastException if aConn is any other DbConnection type. A null
        // aConn passes the cast and leaves Connection null. The command is only built here, not
        // executed, and disposing it falls to the caller.
        return new System.Data.SQLite.SQLiteCommand() { Connection = (System.Data.SQLite.SQLiteConnection)aConn, CommandText = sb.ToString() };
    }
	#endregion
}
}
