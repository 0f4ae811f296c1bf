using System.Collections.Generic;

namespace Report.Bll.UpdateDB
{
    /// <summary>
    /// One upgrade script: the SQL statements that bring a database to its version.
    /// </summary>
    public interface IUpdateCommand
    {
        List<string> GetCommand();
    }
}
