using System;
using System.Collections.Generic;

namespace Report.Bll.UpdateDB.Account
{
    public class GroupReport_20180106 : IUpdateCommand
    {
        public List<string> GetCommand()
        {
            try
            {
                List<string> tCommandList = new List<string>();
                string tSql = "";
                tCommandList.Add(tSql);
                return tCommandList;
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                // Null tells Update to run nothing for this version.
                return null;
            }
        }
    }
}
