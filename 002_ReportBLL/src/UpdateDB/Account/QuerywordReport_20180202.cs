/*
 * Builds three SQL strings that must run in order: drop QuerywordReport_alter2 if it exists,
 * create it again, then an EXEC ending in @userid= for the caller to complete. The procedure
 * targets the table QuerywordRpt_ plus the user id and adds impression and click segment columns
 * defaulting to 0. It does this only when Impression1 is absent, so running it again does not
 * alter the table twice.
 */
using System;
using System.Collections.Generic;
using Report.Bll.Log;

namespace Report.Bll.UpdateDB.Account
{
    public class QuerywordReport_20180202 : IUpdateCommand
    {
        public List<string> GetCommand()
        {
            try
            {
                List<string> cmd = new List<string>();
                //查询词表添加列
                string ls = @"
IF   EXISTS (SELECT *   FROM   sys.objects   WHERE   name = 'QuerywordReport_alter2')  DROP  PROC  QuerywordReport_alter2;  ";
                string ls2 = @"
Create PROC [dbo].[QuerywordReport_alter2]
(@userid bigint)
as 
begin try 
declare @add_table varchar(100),@addsql varchar(1000)
set @add_table='QuerywordRpt_'+convert(varchar,@userid)

--添加展现、点击分段列
set @addsql='alter table '+@add_table+' add Impression1 bigint default 0,Impression2 bigint default 0,Impression3 bigint default 0,Impression4 bigint default 0,Click2 int default 0,Click3 int default 0,Click4 int default 0'
if not exists(select column_name from information_schema.columns where Table_Name=@add_table and Column_Name='Impression1')
    exec (@addsql)

end try 
begin catch
    print 'QuerywordReport_alter2|UserID='+convert(varchar,@userid)
end catch  ";
                String lr1par1 = @"EXEC [QuerywordReport_alter2] @userid=";
                // The drop must come before the create, because CREATE PROC fails when the
                // procedure already exists.
                cmd.Add(ls);
                cmd.Add(ls2);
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
