/*
 * Returns one SQL batch that sets RPlatformID to 1 on every RegionReport row and then adds a
 * unique_index VARCHAR(100) column; if an exception is thrown, it is logged and null is returned.
 */
using System;
using System.Collections.Generic;
using Report.Bll.Log;

namespace Report.Bll.UpdateDB.Account
{
    public class RegionReport_20180106 : IUpdateCommand
    {
        public List<string> GetCommand()
        {
            try
            {
                List<string> cmd = new List<string>();
                String lrAll = @"UPDATE RegionReport SET RPlatformID=1;ALTER TABLE RegionReport ADD unique_index VARCHAR(100)";
                cmd.Add(lrAll);

                return cmd;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
    }
}
