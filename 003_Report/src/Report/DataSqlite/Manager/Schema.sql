-- Schema of an account's report database, applied by DbConnectionManager when it first opens the file.
-- Every statement only creates what is missing. Column names are those the data-access classes write;
-- the unique keys are what their REPLACE commands overwrite (one row per account/plan/... and day).
CREATE TABLE IF NOT EXISTS DatabaseVersion (Version TEXT);
-- a new file has the current schema, so no upgrade script of UpdateVersion applies to it
INSERT INTO DatabaseVersion (Version) SELECT '1.0.0.1' WHERE NOT EXISTS (SELECT 1 FROM DatabaseVersion);

CREATE TABLE IF NOT EXISTS accountrpt (ID INTEGER PRIMARY KEY, AccountID INTEGER, AccountName TEXT, RDate DATETIME,
  RCost REAL, RImpression INTEGER, RClick INTEGER, RCpc REAL, RCtr INTEGER, UNIQUE (AccountID, RDate));

-- plan, with the two earlier periods its report query compares against
CREATE TABLE IF NOT EXISTS plan (c_uuid INTEGER PRIMARY KEY, c_plan_id INTEGER, c_plan_name TEXT, c_rdate DATETIME, c_rcost REAL,
  c_rimpression INTEGER, c_rclick INTEGER, c_rctr INTEGER, c_rcpc REAL, c_isdeleted INTEGER NOT NULL DEFAULT 0, UNIQUE (c_plan_id, c_rdate));
CREATE TABLE IF NOT EXISTS planPrevious (c_uuid INTEGER PRIMARY KEY, c_plan_id INTEGER, c_plan_name TEXT, c_rdate DATETIME, c_rcost REAL,
  c_rimpression INTEGER, c_rclick INTEGER, c_rctr INTEGER, c_rcpc REAL, c_isdeleted INTEGER NOT NULL DEFAULT 0, UNIQUE (c_plan_id, c_rdate));
CREATE TABLE IF NOT EXISTS planSecondPrevious (c_uuid INTEGER PRIMARY KEY, c_plan_id INTEGER, c_plan_name TEXT, c_rdate DATETIME, c_rcost REAL,
  c_rimpression INTEGER, c_rclick INTEGER, c_rctr INTEGER, c_rcpc REAL, c_isdeleted INTEGER NOT NULL DEFAULT 0, UNIQUE (c_plan_id, c_rdate));

CREATE TABLE IF NOT EXISTS grouprpt (UUID INTEGER PRIMARY KEY, PlanID INTEGER, PlanName TEXT, GroupID INTEGER, GroupName TEXT, RDate DATETIME,
  RCost REAL, RImpression INTEGER, RClick INTEGER, RCtr INTEGER, RCpc REAL, DataSources INTEGER NOT NULL DEFAULT 0, UNIQUE (GroupID, RDate));

CREATE TABLE IF NOT EXISTS keyword (ID INTEGER PRIMARY KEY, PlanID INTEGER, PlanName TEXT, GroupID INTEGER, GroupName TEXT,
  KeywordID INTEGER, KeywordName TEXT, RDate DATETIME, RCost REAL, RImpression INTEGER, RClick INTEGER, RCtr INTEGER, RCpc REAL,
  RAvgPosition REAL, UNIQUE (KeywordID, RDate));

CREATE TABLE IF NOT EXISTS templaterpt (ID INTEGER PRIMARY KEY, AccountID INTEGER, AccountName TEXT, TemplateID INTEGER, TemIdeaID INTEGER,
  TemIdeaDes TEXT, PlanID INTEGER, PlanName TEXT, GroupID INTEGER, GroupName TEXT, RDate DATETIME, RCost REAL, RImpression INTEGER,
  RClick INTEGER, RCpc REAL, RCtr INTEGER, UNIQUE (TemplateID, TemIdeaID, RDate));

CREATE TABLE IF NOT EXISTS queryword (ID INTEGER PRIMARY KEY, RDate DATETIME, Queryword TEXT, Keyword TEXT, AccountID INTEGER,
  AccountName TEXT, PlanID INTEGER, PlanName TEXT, GroupID INTEGER, GroupName TEXT, IdeaID INTEGER, IdeaName TEXT, KeywordID INTEGER,
  RCost REAL, RImpression INTEGER, RClick INTEGER, RCtr INTEGER, RCpc REAL, UNIQUE (RDate, Queryword, GroupID, KeywordID, IdeaID));

CREATE TABLE IF NOT EXISTS sumqueryword (ID INTEGER PRIMARY KEY, RStartDate DATETIME, REndDate DATETIME, Queryword TEXT, Keyword TEXT,
  AccountID INTEGER, AccountName TEXT, PlanID INTEGER, PlanName TEXT, GroupID INTEGER, GroupName TEXT, IdeaID INTEGER, IdeaName TEXT,
  KeywordID INTEGER, RCost REAL, RImpression INTEGER, RClick INTEGER, RCtr INTEGER, RCpc REAL,
  UNIQUE (RStartDate, REndDate, Queryword, GroupID, KeywordID, IdeaID));

CREATE TABLE IF NOT EXISTS invalidclick (ID INTEGER PRIMARY KEY, RDate DATETIME UNIQUE, Clicks INTEGER, InvalidClicks INTEGER,
  InvalidCost REAL, InvalidCtr INTEGER);

CREATE TABLE IF NOT EXISTS accountregion (ID INTEGER PRIMARY KEY, RegionID INTEGER, RegionName TEXT, PlanID INTEGER, PlanName TEXT,
  RDate DATETIME, RCost REAL, RImpression INTEGER, RClick INTEGER, RCtr INTEGER, RCpc REAL, UNIQUE (PlanID, RegionID, RDate));

CREATE TABLE IF NOT EXISTS cityreport (ID INTEGER PRIMARY KEY, City_ID INTEGER, City_Name TEXT, Province_Name TEXT, Plan_ID INTEGER,
  Plan_Name TEXT, R_Date DATETIME, R_Cost REAL, R_Impression INTEGER, R_Click INTEGER, R_Ctr INTEGER, R_Cpc REAL,
  UNIQUE (Plan_ID, City_ID, R_Date));

-- the days whose reports were downloaded
CREATE TABLE IF NOT EXISTS MReportDay (ID INTEGER PRIMARY KEY, RType INTEGER, RDateTime DATETIME, DeviceType INTEGER,
  UNIQUE (RType, RDateTime, DeviceType));

-- the report-file list and its download tasks
CREATE TABLE IF NOT EXISTS reportfile (ID INTEGER PRIMARY KEY, AccountID INTEGER, AccountName TEXT, FileUuid TEXT UNIQUE, FileName TEXT,
  FileExtension TEXT, FileStatus INTEGER, FileCreateTime DATETIME, ReportType INTEGER, ReportStartDate DATETIME, ReportEndDate DATETIME,
  ReportDetails TEXT, Remark TEXT);
CREATE TABLE IF NOT EXISTS reporttask (ID INTEGER PRIMARY KEY, AccountID INTEGER, TaskUuid TEXT UNIQUE, TaskStatus INTEGER,
  TaskCreateTime DATETIME, FileName TEXT, FileExtension TEXT, ReportStartDate DATETIME, ReportEndDate DATETIME, ReportDetails TEXT,
  Remark TEXT);
