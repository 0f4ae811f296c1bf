/*
 * Builds the SQLite command that inserts one row into the JW_SeniorGolden table. GetInsertCommand
 * assembles the statement from fixed column and parameter names, binds it to the caller's
 * connection and returns it with no parameter values, so the caller adds the values and runs it.
 */
using System.Text;
using Editor.DalSQLite.Basic;
using Editor.DalInterface.EditorDB;
using System.Data.Common;
using Editor.Domain.EditorDB;
using System.Data.SQLite;

namespace Editor.DalSQLite.EditorDB
{
    public partial class DSeniorGolden : DBasic, ISeniorGolden
    {
        #region ISeniorGolden 成员

        public System.Data.Common.DbCommand GetInsertCommand(System.Data.Common.DbConnection aConn)
        {
            StringBuilder s = new StringBuilder();
            // The 28 columns are the four key fields followed by six values for each of the LBR,
            // RBR, TBR and BBR groups.
            s.Append(@"INSERT INTO " + JW_SeniorGolden.TableName + @" (");
            s.Append(@"ID");
            s.Append(@",K_Rasterid");
            s.Append(@",K_GenerateTime");
            s.Append(@",K_WriteTime");
            s.Append(@",LBR_B1");
            s.Append(@",LBR_B2");
            s.Append(@",LBR_B3");
            s.Append(@",LBR_B4");
            s.Append(@",LBR_B5");
            s.Append(@",LBR_B7");
            s.Append(@",RBR_B1");
            s.Append(@",RBR_B2");
            s.Append(@",RBR_B3");
            s.Append(@",RBR_B4");
            s.Append(@",RBR_B5");
            s.Append(@",RBR_B7");
            s.Append(@",TBR_B1");
            s.Append(@",TBR_B2");
            s.Append(@",TBR_B3");
            s.Append(@",TBR_B4");
            s.Append(@",TBR_B5");
            s.Append(@",TBR_B7");
            s.Append(@",BBR_B1");
            s.Append(@",BBR_B2");
            s.Append(@",BBR_B3");
            s.Append(@",BBR_B4");
            s.Append(@",BBR_B5");
            s.Append(@",BBR_B7");
            s.Append(@") VALUES (");
            // Placeholders pair with the column list by position, so adding or reordering a column
            // needs the same change here.
            s.Append(@":ID");
            s.Append(@",:rasterid");
            s.Append(@",:generateTime");
            s.Append(@",:writeTime");
            s.Append(@",:lbr_B1");
            s.Append(@",:lbr_B2");
            s.Append(@",:lbr_B3");
            s.Append(@",:lbr_B4");
            s.Append(@",:lbr_B5");
            s.Append(@",:lbr_B7");
            s.Append(@",:rbr_B1");
            s.Append(@",:rbr_B2");
            s.Append(@",:rbr_B3");
            s.Append(@",:rbr_B4");
            s.Append(@",:rbr_B5");
            s.Append(@",:rbr_B7");
            s.Append(@",:tbr_B1");
            s.Append(@",:tbr_B2");
            s.Append(@",:tbr_B3");
            s.Append(@",:tbr_B4");
            s.Append(@",:tbr_B5");
            s.Append(@",:tbr_B7");
            s.Append(@",:bbr_B1");
            s.Append(@",:bbr_B2");
            s.Append(@",:bbr_B3");
            s.Append(@",:bbr_B4");
            s.Append(@",:bbr_B5");
            s.Append(@",:bbr_B7");
            s.Append(@")");
            // The trailing SELECT makes the command, when run as a scalar, return the rowid of the
            // row just inserted on this connection.
            s.Append(@";SELECT last_insert_rowid()");

            SQLiteCommand cmd = new SQLiteCommand();
            // The cast throws InvalidCastException if the connection is not a SQLiteConnection.
            cmd.Connection = (SQLiteConnection)aConn;
            cmd.CommandText = s.ToString();

            
            // No parameters are attached, so a value for each colon-prefixed placeholder must be
            // added before execution.
            return cmd;
        }

        #endregion
    }
}
