/*
 * Supplies one SQL string that runs the QuerywordReport_alter procedure with @userid= left without
 * a value, so the caller must append a user id; if an exception is thrown, it is logged and null
 * is returned.
 */
using System;
using System.Collections.Generic;
using Report.Bll.Log;

namespace Report.Bll.UpdateDB.Account
{
    public class QuerywordReport_20180106 : IUpdateCommand
    {
        public List<string> GetCommand()
        {
            try
            {
                List<string> cmd = new List<string>();
                //查询词表添加列
                String lr1par1 = @"EXEC [QuerywordReport_alter] @userid=";
                cmd.Add(lr1par1);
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
