using Editor.DalInterface.Basic;

namespace Editor.DalSQLite.Basic
{
    /// <summary>
    /// Base class of the SQLite data-access classes.
    /// </summary>
    public abstract class DBasic : IBasic
    {
    }
}
