/*
 * Returns one statement that changes the ReportClient table's APIVersion column to int; if an
 * exception is thrown while building the list, it is logged and null is returned.
 */
using System;
using System.Collections.Generic;
using Report.Bll.Log;

namespace Report.Bll.UpdateDB.Account
{
    public class ReportClient_20180106 : IUpdateCommand
    {
        public List<string> GetCommand()
        {
            try
            {
                List<string> cmd = new List<string>();
                String lr1 = @"alter table [ReportClient] alter column [APIVersion] int";
                cmd.Add(lr1);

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
