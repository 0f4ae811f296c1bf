using System.Data.Common;

namespace Report.Model.SQL.Model
{
	/// <summary>
	/// DbReader  CallBack
	/// </summary>
	/// <param name="aRead">DbReader</param>
	public delegate void IDbDataReaderCallBack(DbDataReader aRead);
}
