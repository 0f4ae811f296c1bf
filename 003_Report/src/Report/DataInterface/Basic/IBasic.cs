using System.Data.Common;

namespace Report.DataInterface.Basic
{
    /// <summary>Runs the commands that the data-access classes build, on the command's own connection.</summary>
    public interface IBasic
    {
        int ExecuteNonQuery(DbCommand aComm);
        DbDataReader ExecuteReader(DbCommand aComm);
        object ExecuteScalar(DbCommand aComm);
        void SetParameter(DbCommand aComm, string aParameterName, object aValue);
    }
}
