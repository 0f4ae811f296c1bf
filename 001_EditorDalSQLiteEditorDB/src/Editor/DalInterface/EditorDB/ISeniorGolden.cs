/*
 * Like ISeniorAndroidMulti, declares insert and replace command builders on a DbConnection the
 * caller passes.
 */
using System.Data.Common;

namespace Editor.DalInterface.EditorDB
{
    /// <summary>
    /// SeniorGolden: data-access interface.
    /// </summary>
    public interface ISeniorGolden
    {
        DbCommand GetInsertCommand(DbConnection aConn);

        DbCommand GetReplaceCommand(DbConnection aConn);
    }
}
