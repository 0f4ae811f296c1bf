/*
 * Declares two command builders, insert and replace, each made on the DbConnection the caller
 * passes.
 */
using System.Data.Common;

namespace Editor.DalInterface.EditorDB
{
    /// <summary>
    /// SeniorAndroidMulti: data-access interface.
    /// </summary>
    public interface ISeniorAndroidMulti
    {
        DbCommand GetInsertCommand(DbConnection aConn);

        DbCommand GetReplaceCommand(DbConnection aConn);
    }
}
