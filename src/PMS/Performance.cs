/*
 * Loads, scores and stores employee performance appraisals kept as a header row in PHRPA0047,
 * keyed by employee, appraisal type and Sequence, with appraiser, KPI and qualification rows in
 * PHRPA0048, PHRPA0049 and PHRPA0051 linked to it through HeaderSequence. A separate header and
 * detail pair, PHRPA8001 and PHRPA8002, holds behavior assessments, and each new assessment also
 * gets a talent row in PHRPA9045. Read methods build WhereClause lists, query the shared db handle
 * and return rows, often serialized to JSON inside a SolreraResult. The default builders look for
 * KPIs or qualifications through the employee's position first, then the job, then the job's
 * appraisal object. CalculatePMS and CalculateAssessment only rework the dictionaries they are
 * given and return them. saveAllData and SaveAssessment do the writing: they open a transaction on
 * db, write the header first so its sequence is known, then write the detail rows and commit or
 * roll back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SoldeVex.PriveBex.Data.Access;
using System.Runtime.Serialization;
using System.Configuration;
using SoldeVex.PriveBex.Common;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using SoldeVex.PriveBex.Data.Element;

namespace SoldeVex.PriveBex.Business.PMS
{
    /// <summary>
    /// Holds one IDatabase handle per instance, and most methods read and write through it. The
    /// save and delete methods cast that handle to DatabaseBase to turn on EnableTransaction and to
    /// begin, commit, roll back or close transactions. As a result, every call made on one instance
    /// shares the same transaction state, including calls that one method makes to another.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Performance
    {
        /// <summary>
        /// Created once in the constructor and never replaced. Helpers such as saveData,
        /// saveDataDetail and deleteData work on this same handle, so when a caller has a
        /// transaction open, their writes happen inside it.
        /// </summary>
        IDatabase db;

        /// <summary>
        /// Backing field for Instance; it stays null until the property is first read.
        /// </summary>
        private static Performance instance = null; 

        /// <summary>
        /// Each new Performance gets its own database handle. Callers that go through Instance
        /// share a single object, and with it a single handle and any transaction open on it.
        /// </summary>
        public Performance()
        {
             db = DatabaseFactory.Create();
        }

        public static Performance Instance
        {
            get
            {
                // Creates the shared object on first access; every later read returns that same
                // object.
                if (instance == null)
                    instance = new Performance();
                return instance;
            }
        }

        /// <summary>
        /// Returns the appraisal form type for an employee as of today. It starts from the
        /// PHRPMSDEFFORM general parameter that is currently valid. That value is replaced only
        /// when the employee's current row has no Job, the position links to a job in PHROM0002,
        /// and that job has a valid PHROM0006 row. In every other case, including a non-empty Job
        /// or a lookup that finds nothing, the parameter value is returned, or an empty string if
        /// no parameter row is valid.
        /// </summary>
        public string getFormType(string _empid, IDatabase dbAccess)
        {
            string job=string.Empty;
            string formType = "";
            List<WhereClause> where = new List<WhereClause>();
            // Today's date in the DB8 text format used by the StartDate and EndDate columns. Each
            // lookup below keeps only rows whose validity range, start and end inclusive, covers
            // today.
            string dateStr = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);
            where.Clear();
            where.Add(new WhereClause() { FieldName = "Parameter", Operator = WhereClauseOperator.Equal, TargetValue = "PHRPMSDEFFORM" });
            where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
            where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
            IEnumerable<Dictionary<string, object>> GetFormType = dbAccess.GetData("PCMEPGENPARAM", where);
            // When several parameter rows are valid today, the last one returned wins; with none,
            // formType stays an empty string.
            if (GetFormType.Count() > 0)
            {
                formType = GetFormType.Last()["Value1"].ToString(); 
            }

            //Check Employee Position.

            where.Clear();
            where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = _empid });
            where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
            where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });

            // Takes the first PHRPA0002 row valid today. With no such row, every further lookup is
            // skipped and the parameter value is returned.
            Dictionary<string, object> empInfo = dbAccess.GetData("PHRPA0002", where).FirstOrDefault();
            if (empInfo != null)
            {
                // Job is cast directly to string. A non-empty Job ends the search here, and the
                // parameter value is kept as the result.
                job = (string)empInfo["Job"];
                if (job == "" || job == null)
                {
                    // Without a Job, the employee's position is followed through its PHROM0002
                    // relationship of class J to find the job object.
                    string pos = (string)empInfo["Position"];
                    where.Clear();
                    where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = pos });
                    where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
                    where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
                    where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "P" });
                    where.Add(new WhereClause() { FieldName = "RelationshipClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });

                    Dictionary<string, object> jobInfo = dbAccess.GetData("PHROM0002", where).FirstOrDefault();
                    if (jobInfo != null)
                    {
                        // RelationshipObject holds the job's object ID, which is then used as
                        // ObjectID with class J in PHROM0006.
                        job = jobInfo["RelationshipObject"].ToString();
                        if (job != "" && job != null)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = job });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                            where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
                            where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
                            // When the job has a PHROM0006 row valid today, its FormType overrides
                            // the parameter value. When it has none, the parameter value stays.
                            Dictionary<string, object> ftype = dbAccess.GetData("PHROM0006", where).FirstOrDefault();

                            if (ftype != null) formType = (string)ftype["FormType"];
                        }
                    }
                }
            }
            return formType;
        }
        /// <summary>
        /// Returns the field layout of one appraisal form screen. These are the sdatatablefield
        /// columns that PHRPMFORMPARAM lists for the employee's form type and the requested
        /// appraisal type. IsRequired and IsHidden are derived from PMFieldType, and captions come
        /// from sdatafieldreftxt. _params carries four comma-separated parts, in order: the join
        /// condition on ref, the outer filter on tbl, the employee ID and the appraisal type.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> GetPMSDataField(string _params)
        {
            List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
            // A separate handle used only for the form-type lookup. The query itself runs through
            // DbAccess, which is built from the SolreraDataAccess configuration section.
            IDatabase _db = DatabaseFactory.Create();
            string sqlMessage = string.Empty;
            StringBuilder sqlSelect = new StringBuilder();
            // The configured database type, server, database and credentials are passed straight
            // to DbAccess. DatabaseType also selects which SQL text is built below.
            DataConfigSection config = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            DbAccess _dbUtil = new DbAccess(config.DatabaseType, config.Server, config.Database, config.User, config.Password);
            String dbType = "" + config.DatabaseType;
            // The SQL Server NOLOCK table hint is appended after each table alias, so these reads
            // do not take shared locks.
            string _nolock = " WITH (nolock)";
            string sql = string.Empty;
            string BusinessEntityID = string.Empty;
            string sqlWhere = string.Empty;
            String FormType = string.Empty;
            String paramArray = _params;
            // The string is split on every comma, so none of the four parts may itself contain a
            // comma. Fewer than four parts makes one of the index reads below throw
            // IndexOutOfRangeException.
            string[] paramval = paramArray.Split(',');
            List<DbParameter> conditions = new List<DbParameter>();
            // Both conditions go through BindCondition in this order, so their values become @c0
            // and @c1 and only the identifier text reaches the SQL. Example: "ref.LangId = 'EN'"
            // becomes "ref.LangId = @c0" with @c0 set to EN.
            BusinessEntityID = BindCondition(paramval[0], conditions);
            sqlWhere = BindCondition(paramval[1], conditions);

            // The form type is taken from the employee in the third part and is evaluated as of
            // today.
            FormType = getFormType(paramval[2], _db);
            String AppraisalType = paramval[3];

            // The array is taken only after both conditions are bound, so it holds both @c0 and
            // @c1.
            DbParameter[] param = conditions.ToArray();
            DbParameter[] outParam = new DbParameter[] { };
            // Only the SQLServer type builds a statement. Its NOLOCK hints and ISNULL calls are
            // SQL Server syntax.
            if (dbType == "SQLServer")
            {
                // The inner select joins field definitions to their reference texts and keeps only
                // fields that PHRPMFORMPARAM lists for this table, appraisal type and form type.
                // Those two values are embedded as literals with every single quote doubled, and a
                // null FormType becomes an empty string. ISNULL falls back to the raw field name
                // when no caption row matched. The outer query applies the caller's second
                // condition to tbl and orders by Sequence, then FieldName.
                sql = @" SELECT * FROM (" + "" +
                " SELECT st.TableName , " +
                " st.FieldName , " +
                " st.DataType as FieldDataType , " +
                " st.DataRef , " +
                " st.FixedValue , " +
                " st.Length , " +
                " st.Prec , " +
                " st.Scale , " +
                " st.TableRef , " +
                " st.SearchFunction , " +
                " st.SearchType , " +
                " st.IsPrimaryKey , " +
                " st.IsIdentity , " +
                " st.AllowNull , " +
                " st.SelectFunction , " +
                " st.FormatRef , " +
                " st.DefaultValue , " +
                " CASE WHEN pmsref.PMFieldType = 'M' THEN '1' ELSE '0' END  AS IsRequired , " +
                " CASE WHEN pmsref.PMFieldType = 'H' THEN '1' ELSE '0' END  AS IsHidden , " +
                " st.ReadOnly , " +
                " st.ColumnNo , " +
                " st.Sequence , " +
                " st.GridView , " +
                " st.ValueField , " +
                " st.DisplayValue , " +
                " st.LookupGrid , " +
                " st.LookupFilter , " +
                " st.ParamCombo , " +
                " st.TriggerCombo , " +
                " ref.LangId , " +
                " ref.ShortDescription , "+
                " ISNULL(ref.HeaderTitle,st.FieldName) as HeaderTitle, "+
                " ISNULL(ref.ScreenCaption,st.FieldName) as ScreenCaption, "+
                " st.LookupFunction " +
                " FROM    sdatatablefield AS st" + _nolock + "" +
                " LEFT JOIN sdatafieldreftxt AS ref" + _nolock + "" +
                "ON ref.FieldName = st.DataRef and " + BusinessEntityID +
                " INNER JOIN PHRPMFORMPARAM AS pmsref ON pmsref.TableRef = st.TableName AND pmsref.FieldName = st.FieldName AND pmsref.AppraisalType = '" + AppraisalType.Replace("'", "''") + "' AND pmsref.FormType = '" + (FormType ?? string.Empty).Replace("'", "''") + "') as tbl where " + sqlWhere +
                " order by tbl.Sequence, tbl.FieldName";
            }
            sqlSelect.Append(sql);
            // Runs the statement with the bound parameter array and returns the rows as
            // dictionaries.
            ret = _dbUtil.ExecuteToDictionary(param, ref outParam, sql, ref sqlMessage);
            return ret;
        }
        // A caller's condition, alias.Field = 'value', with its value bound as a parameter.
        private static string BindCondition(string condition, List<DbParameter> param)
        {
            // The pattern accepts one dotted identifier, an equals sign and a single quoted value
            // in which a quote is written doubled. Surrounding whitespace is allowed, and anything
            // else fails, including a second clause. Example: "tbl.IsHidden = 'a''b'" matches with
            // group 1 tbl.IsHidden and group 2 a''b.
            Match match = Regex.Match(condition, @"^\s*([\w.]+)\s*=\s*'((?:[^']|'')*)'\s*$");
            // Any text that is not in this exact shape stops here with ArgumentException, before
            // it can reach the SQL string.
            if (!match.Success) throw new ArgumentException("Not a condition of the form alias.Field = 'value': " + condition);
            // Names are numbered by the list's current count, so each call gets a distinct name:
            // the first bound value is @c0, the second @c1.
            string name = "@c" + param.Count;
            // Doubled quotes are collapsed back to single ones because the value travels as a
            // parameter, not as SQL text. Example: a''b is stored as a'b.
            param.Add(new DbParameter() { ParameterName = name, Value = match.Groups[2].Value.Replace("''", "'") });
            // Returns only the captured identifier and the parameter name, for example
            // "tbl.IsHidden = @c1".
            return match.Groups[1].Value + " = " + name;
        }
        /// <summary>
        /// Lists the distinct TableRef values in PHRPMFORMPARAM for the employee's current form
        /// type and the given appraisal type, that is, the tables from which that form takes
        /// fields.
        /// </summary>
        public List<string> getListTableRef(string _appraisal_type,string _empid)
        {
            List<string> retval = new List<string>();
            List<WhereClause> where = new List<WhereClause> { };
            string FormType = getFormType(_empid,db);
            where.Add(new WhereClause() { FieldName = "FormType", Operator = WhereClauseOperator.Equal, TargetValue = FormType });
            where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = _appraisal_type });
            IEnumerable<Dictionary<string, object>> result = db.GetData("PHRPMFORMPARAM", where);
            // PHRPMFORMPARAM holds one row per form field, so the same table can occur many times.
            // Distinct reduces the result to one entry per table.
            retval = result.Select(a => (String)a["TableRef"]).Distinct().ToList();
            return retval;
        }
        /// <summary>
        /// Returns, as JSON in result.data, the PHRPA0047 header rows that match an employee,
        /// period, appraisal type and sequence. When _action is "1" no header is loaded and data
        /// stays unset. success is set to true at the start and is not changed afterwards.
        /// </summary>
        public SolreraResult getDataAppraiser(string _empid, string _appraisal_type, string _seq, string _st_date, string _en_date, string _action)
        {
            SolreraResult result = new SolreraResult();
            result.success = true;
            List<WhereClause> wheres = new List<WhereClause>();
            string dateStr = DateConverter.Instance.DatetimeToDateStrDB8(DateTime.Now);
            wheres.Clear();
            wheres.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = _empid });
            wheres.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
            wheres.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
            Dictionary<string, object> data = db.GetData("PHRPA0001", wheres).FirstOrDefault();
            Dictionary<string, object> empInfo = db.GetData("PHRPA0002", wheres).FirstOrDefault();
            // The employee needs a PHRPA0002 row valid today; otherwise FirstOrDefault yields null
            // and reading Position throws.
            string pos = (string)empInfo["Position"];

            if (pos != "" && pos != null)
            {
                wheres.Clear();
                wheres.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = pos });
                wheres.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
                wheres.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
                wheres.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "P" });
                wheres.Add(new WhereClause() { FieldName = "RelationshipClass", Operator = WhereClauseOperator.Equal, TargetValue = "K" });
                Dictionary<string, object> dataOm = db.GetData("PHROM0007", wheres).FirstOrDefault();

                if (dataOm == null)
                {
                    string job = (string)empInfo["Job"];
                    if (job == "" || job == null)
                    {
                        wheres.Clear();
                        wheres.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = pos });
                        wheres.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = dateStr });
                        wheres.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = dateStr });
                        wheres.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "P" });
                        wheres.Add(new WhereClause() { FieldName = "RelationshipClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                        Dictionary<string, object> dataOMJob = db.GetData("PHROM0002", wheres).FirstOrDefault();
                        if (dataOMJob != null) job = (string)dataOMJob["RelationshipObject"];
                    }
                }
            }

            // Any action other than "1" loads the header rows.
            if (_action != "1")
            {
                wheres.Clear();
                wheres.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = _empid });
                // The header is matched by a StartDate on or before _st_date together with an
                // exact EndDate, AppraisalType and Sequence.
                wheres.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = _st_date });
                wheres.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = _en_date });
                wheres.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = _appraisal_type });
                wheres.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = _seq });
                IEnumerable<Dictionary<string, object>> dataAppraiser = db.GetData("PHRPA0047", wheres);
                // JSONHelper serializes the matched rows into the string that callers read from
                // result.data.
                result.data = JSONHelper.objectToJson(dataAppraiser);
            }

            return (result);
        }
        /// <summary>
        /// Deletes one appraisal in a single transaction. First it removes the PHRPA0047 header
        /// matched by employee, period, type and sequence. Then it removes every PHRPA0048,
        /// PHRPA0049 and PHRPA0051 row of that employee and type whose HeaderSequence equals the
        /// sequence. Any exception rolls all of this back and returns success false with the
        /// exception text, and the transaction is closed in every case.
        /// </summary>
        public SolreraResult deletePerformanceData(string EmpID, string Seq, string AppType, string StDate, string EnDate)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage msg = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();

            result.success = true;
            ((DatabaseBase)db).EnableTransaction = true;

            try
            {
                ((DatabaseBase)db).Database.BeginTransaction();
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmpID });
                where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = StDate });
                where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = EnDate });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = AppType });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = Seq });
                // The rows are read first and then handed to deleteData, which removes them
                // through SolreraDataTable without committing, so the commit below covers every
                // table.
                IEnumerable<Dictionary<string, object>> rows = db.GetData("PHRPA0047", where);
                // msg is passed by reference, so deleteData writes its error text into the same
                // message before it rethrows into the catch here.
                deleteData("PHRPA0047", rows.ToList(), ref msg);
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmpID });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = AppType });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = Seq });
                // All three detail tables share one filter: employee, appraisal type and
                // HeaderSequence, with no period. Child rows are therefore selected by sequence
                // alone.
                rows = db.GetData("PHRPA0048", where);
                deleteData("PHRPA0048", rows.ToList(), ref msg);
                rows = db.GetData("PHRPA0049", where);
                deleteData("PHRPA0049", rows.ToList(), ref msg);
                rows = db.GetData("PHRPA0051", where);
                deleteData("PHRPA0051", rows.ToList(), ref msg);
                ((DatabaseBase)db).Database.CommitTransaction();

            }
            catch (Exception ex)
            {
                // On failure the message carries the outer exception's text only, unlike the
                // helpers, which dig into inner exceptions.
                result.success = false;
                msg.type = MessageType.Error;
                msg.text = ex.Message;
                result.message = msg;
                ((DatabaseBase)db).Database.RollBackTransaction();
            }
            finally
            {
                ((DatabaseBase)db).Database.CloseTransaction();
            }
            return (result);
        }
        /// <summary>
        /// Saves a whole appraisal in one transaction on db: the pa0047 header first, then pa0048
        /// appraisers, pa0049 KPIs and pa0051 qualifications. An empty header Sequence means an
        /// insert under the next free number for that employee and type; otherwise the header is
        /// updated under its own Sequence. The first failing step rolls back and returns its
        /// message.
        /// </summary>
        public SolreraResult saveAllData(Dictionary<string, object> pa0047, IEnumerable<Dictionary<string, object>> pa0048, IEnumerable<Dictionary<string, object>> pa0049, IEnumerable<Dictionary<string, object>> pa0049a, IEnumerable<Dictionary<string, object>> pa0051, Boolean simulate, string _Token)
        {
            SolreraResult result = new SolreraResult();
            ActionSave Action = ActionSave.Insert;
            SolreraMessage msg = new SolreraMessage();
            // The token's user is passed to saveDataDetail, which stamps CreateBy and ChangeBy on
            // the detail rows.
            UserData user = UserData.GetByToken(_Token);
            List<Dictionary<string, object>> saveRows = new List<Dictionary<string, object>>();
            List<WhereClause> where = new List<WhereClause>();

            result.success = true;

            // The header must carry these five keys as strings. A missing key throws
            // KeyNotFoundException before any transaction starts.
            string startDate = (string)pa0047["StartDate"];
            string endDate = (string)pa0047["EndDate"];
            string employeeId = (string)pa0047["EmployeeID"];
            string appraisalType = (string)pa0047["AppraisalType"];
            string sequence = (string)pa0047["Sequence"];
            // Sequence used when the employee has no header of this type yet.
            string nextSeq = "1";

            // An empty Sequence marks a new header. Only new headers get a computed sequence and
            // have their score fields normalized below.
            if (sequence == "")
            {
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = employeeId });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = appraisalType });
                
                // Reads every header of this employee and appraisal type across all periods, so
                // sequence numbers run per employee and type, not per period.
                IEnumerable<Dictionary<string, object>> PA0047 = db.GetData("PHRPA0047", where);
                if (PA0047.Count() > 0)
                {
                    // The stored Sequence values are ordered from highest to lowest, and the top
                    // one is parsed as a decimal. Example: stored sequences 1, 2 and 3 give max 3,
                    // so nextSeq becomes "4".
                    decimal max = decimal.Parse(PA0047.OrderByDescending(x => x["Sequence"]).First()["Sequence"].ToString());
                    nextSeq = (max + 1).ToString();
                }

                // Each score starts at zero and AdjustedIndex at an empty string. A missing key,
                // or text that does not parse, leaves them there, because TryParse yields zero on
                // failure.
                decimal totalKPIWeight = 0;
                decimal totalKPIScore = 0;
                decimal finalKPIScore = 0;
                decimal totalQualWeight = 0;
                decimal totalQualScore = 0;
                decimal finalQualScore = 0;
                decimal calculateKPI = 0;
                decimal calculateCompetency = 0;
                decimal calculateScore = 0;
                decimal adjustedKPI = 0;
                decimal adjustedCompetency = 0;
                decimal adjustedScore = 0;
                string calculateIndex = string.Empty;

                if(pa0047.ContainsKey("KPITotalWeight"))
                decimal.TryParse(pa0047["KPITotalWeight"].ToString(), out totalKPIWeight);
                if(pa0047.ContainsKey("KPITotalScore"))
                decimal.TryParse(pa0047["KPITotalScore"].ToString(), out totalKPIScore);
                if(pa0047.ContainsKey("KPIFinalScore"))
                decimal.TryParse(pa0047["KPIFinalScore"].ToString(), out finalKPIScore);
                if(pa0047.ContainsKey("QualTotalWeight"))
                decimal.TryParse(pa0047["QualTotalWeight"].ToString(), out totalQualWeight);
                if(pa0047.ContainsKey("QualTotalScore"))
                decimal.TryParse(pa0047["QualTotalScore"].ToString(), out totalQualScore);
                if(pa0047.ContainsKey("QualFinalScore"))
                decimal.TryParse(pa0047["QualFinalScore"].ToString(), out finalQualScore);
                if(pa0047.ContainsKey("CalculatedKPI"))
                decimal.TryParse(pa0047["CalculatedKPI"].ToString(), out calculateKPI);
                if(pa0047.ContainsKey("CalculatedCompetency"))
                decimal.TryParse(pa0047["CalculatedCompetency"].ToString(), out calculateCompetency);
                if(pa0047.ContainsKey("CalculatedScore"))
                decimal.TryParse(pa0047["CalculatedScore"].ToString(), out calculateScore);
                if(pa0047.ContainsKey("AdjustedKPI"))
                decimal.TryParse(pa0047["AdjustedKPI"].ToString(), out adjustedKPI);
                if(pa0047.ContainsKey("AdjustedCompetency"))
                decimal.TryParse(pa0047["AdjustedCompetency"].ToString(), out adjustedCompetency);
                if(pa0047.ContainsKey("AdjustedScore"))
                decimal.TryParse(pa0047["AdjustedScore"].ToString(), out adjustedScore);
                if(pa0047.ContainsKey("AdjustedIndex"))
                calculateIndex = pa0047["AdjustedIndex"].ToString();


                // Writing every parsed value back makes each score key present and decimal typed
                // on insert. Example: a KPITotalScore of "" becomes 0, and "82.5" becomes 82.5.
                pa0047["KPITotalWeight"] = totalKPIWeight;
                pa0047["KPITotalScore"] = totalKPIScore;
                pa0047["KPIFinalScore"] = finalKPIScore;
                pa0047["QualTotalWeight"] = totalQualWeight;
                pa0047["QualTotalScore"] = totalQualScore;
                pa0047["QualFinalScore"] = finalQualScore;
                pa0047["CalculatedKPI"] = calculateKPI;
                pa0047["CalculatedCompetency"] = calculateCompetency;
                pa0047["CalculatedScore"] = calculateScore;
                pa0047["AdjustedKPI"] = adjustedKPI;
                pa0047["AdjustedCompetency"] = adjustedCompetency;
                pa0047["AdjustedScore"] = adjustedScore;
                pa0047["AdjustedIndex"] = calculateIndex;
            }
            else
            {
                // A non-empty Sequence means an update. The score fields pass through exactly as
                // the caller sent them.
                Action = ActionSave.Update;
                nextSeq = sequence;
            }

            // The sequence is stored as an int. A non-numeric Sequence throws FormatException
            // here, outside the try block, so it reaches the caller directly.
            pa0047["Sequence"] = Convert.ToInt32(nextSeq);

            // saveData takes a list, so the single header goes in a one-element list.
            saveRows.Add(pa0047);

            try
            {
                ((DatabaseBase)db).EnableTransaction = true;
                ((DatabaseBase)db).Database.BeginTransaction();
                // The header is written first, so the detail calls below can use nextSeq as their
                // HeaderSequence.
                msg = saveData("PHRPA0047", saveRows, Action, _Token);

                // Save header
                if (msg.type != MessageType.Valid)
                {
                    // Any header result other than Valid counts as failure. The detail results
                    // below count as failure only when they are Error.
                    result.success = false;
                    result.message = msg;
                    ((DatabaseBase)db).Database.RollBackTransaction();
                    return result;
                }
                
                // Save appraisers
                if (pa0048 != null)
                {
                    // saveDataDetail begins and commits its own transaction on the same db while
                    // this one is open. On its own failure it rolls back and reports Error, and
                    // this method then rolls back and returns too.
                    msg = saveDataDetail("PHRPA0048", pa0048, employeeId, nextSeq, appraisalType, user);
                    if (msg.type == MessageType.Error)
                    {
                        result.success = false;
                        result.message = msg;
                        ((DatabaseBase)db).Database.RollBackTransaction();
                        return result;
                    }
                }

                // pa0049 and pa0051 follow the same pattern. A null list leaves that table's
                // stored rows untouched, while a non-null list replaces all of them.
                if (pa0049 != null)
                {
                    msg = saveDataDetail("PHRPA0049", pa0049, employeeId, nextSeq, appraisalType, user);
                    if (msg.type == MessageType.Error)
                    {
                        result.success = false;
                        result.message = msg;
                        ((DatabaseBase)db).Database.RollBackTransaction();
                        return result;
                    }
                }

                if (pa0051 != null)
                {
                    msg = saveDataDetail("PHRPA0051", pa0051, employeeId, nextSeq, appraisalType, user);
                    if (msg.type == MessageType.Error)
                    {
                        result.success = false;
                        result.message = msg;
                        ((DatabaseBase)db).Database.RollBackTransaction();
                        return result;
                    }
                }
                ((DatabaseBase)db).Database.CommitTransaction();
            }
            catch(Exception ex)
            {
                // Exceptions, including those from saveData, roll the transaction back and return
                // the exception text.
                result.success = false;
                msg.type = MessageType.Error;
                msg.text = ex.Message;
                result.message = msg;
                ((DatabaseBase)db).Database.RollBackTransaction();
            }

            return (result);
        }
        /// <summary>
        /// Writes header-shaped rows to tableName without committing. If any row already exists for
        /// EmpID, Sequence and appType, every row in data is sent as an update with ChangeBy and
        /// ChangeDate refreshed. Otherwise the rows are inserted with identity columns removed and
        /// the Create and Change fields stamped. Errors fill errorMessage and are rethrown.
        /// </summary>
        public void saveHeader(string tableName, IEnumerable<Dictionary<string, object>> data,string EmpID, string HeaderSeq, string appType, UserData user, ref SolreraMessage errorMessage)
        {
            try
            {
                // A null list does nothing. An empty list still runs the existence query and then
                // saves nothing.
                if (data == null) return;

                SolreraDataTable dataTable = new SolreraDataTable(db, tableName);
                List<TableStructure> stru = dataTable.FieldStructure = db.GetTableStructure(tableName).ToList();
                List<TableKey> key = db.GetTableKey(tableName).ToList();
                // Identity columns are read from the table definition so they can be removed from
                // inserted rows, leaving their values to the database.
                List<TableIndentity> identity = db.GetTableIndentity(tableName).ToList();


                List<WhereClause> where = new List<WhereClause>();   
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmpID });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSeq });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = appType });
                
                IEnumerable<Dictionary<string, object>> items = db.GetData(tableName, where);

                // Insert or update is decided once for the whole batch, not per row.
                if (items != null && items.Count() > 0)
                {
                    foreach (Dictionary<string, object> row in data)
                    {

                        // Only keys the row already has are stamped; a row without ChangeBy gets
                        // none added.
                        if (row.ContainsKey("ChangeBy"))
                        {
                            row["ChangeBy"] = user.UserName;
                        }
                        if (row.ContainsKey("ChangeDate"))
                        {
                            row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                        }
                    }
                    // The edited dictionaries are handed over as update rows. SaveNonCommit leaves
                    // the commit to the surrounding transaction.
                    dataTable.UpdateDataRows = data.ToList();
                    dataTable.SaveNonCommit();
                }
                else
                {
                    // Every identity field is removed from every incoming row before the insert.
                    if (identity.Count > 0)
                    {
                        foreach (TableIndentity row in identity)
                        {
                            foreach (Dictionary<string, object> row1 in data)
                            {
                                if (row1.ContainsKey(row.Field)) { row1.Remove(row.Field); }
                            }
                        }

                    }
                 
                    foreach (Dictionary<string, object> row in data)
                    {
                        if (row.ContainsKey("CreateBy"))
                        { row["CreateBy"] = user.UserName; }
                        if (row.ContainsKey("CreateDate"))
                        { row["CreateDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now); }


                        if (row.ContainsKey("ChangeBy"))
                        { row["ChangeBy"] = user.UserName; }
                        if (row.ContainsKey("ChangeDate"))
                        { row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now); }
                      
                    }
                    dataTable.NewDataRows = data.ToList();
                    dataTable.SaveNonCommit();
                }
            }
            catch (Exception ex)
            {
                errorMessage.type = MessageType.Error;
                errorMessage.text = ex.Message;
                // The rethrown text is the deepest of at most two inner levels:
                // ex.InnerException.InnerException if present, else ex.InnerException, else ex
                // itself.
                throw new Exception(ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message);
            }
        }

        /// <summary>
        /// Merges a detail list into tableName for one header without committing. Incoming rows
        /// whose Sequence is not stored yet are inserted; for PHRPA0049 the match also needs
        /// SequenceSubKPI. Stored rows absent from the list are deleted, and incoming rows carrying
        /// a HeaderSequence are sent as updates. Errors are rethrown with the innermost message.
        /// </summary>
        public void saveDetailData(string tableName, IEnumerable<Dictionary<string, object>> detail, string EmpID, string HeaderSeq, string appType, UserData user, ref SolreraMessage errorMessage)
        {
            try
            {
                // An empty list changes nothing, so sending no rows never deletes the stored ones.
                if (detail.Count() > 0)
                {
                    List<Dictionary<string, object>> insertDt = new List<Dictionary<string, object>>();
                    List<Dictionary<string, object>> deleteDt = new List<Dictionary<string, object>>();

                    List<WhereClause> where = new List<WhereClause>();

                    where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmpID });
                    where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSeq });
                    where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = appType });
                    // The stored rows for this header are used both to detect new incoming rows
                    // and to detect stored rows that must be deleted.
                    IEnumerable<Dictionary<string, object>> items = db.GetData(tableName, where);

                    SolreraDataTable dataTable = new SolreraDataTable(db, tableName);
                    List<TableStructure> stru = dataTable.FieldStructure = db.GetTableStructure(tableName).ToList();

                    // Every decimal column is made present and non-empty on every incoming row
                    // before any matching or saving. Example: a Weight of "" becomes 0, and a row
                    // lacking a decimal column gets it with value 0.
                    foreach (TableStructure st in stru.Where(a => a.FieldDataType == DataType.Decimal))
                    {

                        foreach (Dictionary<string, object> row in detail)
                        {
                            if (row.ContainsKey(st.FieldName))
                            {
                                string value = row[st.FieldName].ToString();
                                if (value == null || value == "") row[st.FieldName] = 0;
                            }
                            else
                                row.Add(st.FieldName, 0);
                        }
                    }

                    foreach (Dictionary<string, object> rowKPI in detail)
                    {
                        decimal count = 0;
                        // Each row must carry Sequence. It is read before the key columns are
                        // rewritten.
                        string seq = rowKPI["Sequence"].ToString();

                        // The key columns are removed and added again, so each row carries this
                        // method's EmpID, HeaderSeq and appType rather than the caller's values.
                        if (rowKPI.ContainsKey("EmployeeID")) rowKPI.Remove("EmployeeID");
                        if (rowKPI.ContainsKey("HeaderSequence")) rowKPI.Remove("HeaderSequence");
                        if (rowKPI.ContainsKey("AppraisalType")) rowKPI.Remove("AppraisalType");

                        rowKPI.Add("EmployeeID", EmpID);
                        rowKPI.Add("HeaderSequence", HeaderSeq);
                        rowKPI.Add("AppraisalType", appType);

                        // PHRPA0049 rows are identified by Sequence plus SequenceSubKPI, other
                        // tables by Sequence alone. Example: an incoming row with Sequence 2 and
                        // SequenceSubKPI 3 counts as new only when no stored row has both values.
                        if (tableName == "PHRPA0049")
                        {
                            string subSeq = rowKPI["SequenceSubKPI"].ToString();
                            count = items.Where(x => x["Sequence"].ToString() == seq && x["SequenceSubKPI"].ToString() == subSeq).Count();
                        }
                        else
                            count = items.Where(x => x["Sequence"].ToString() == seq).Count();

                        if (count == 0)
                        {
                            insertDt.Add(rowKPI);    
                        }
                    }

                    // Stored rows are checked for removal only when they outnumber the incoming
                    // rows.
                    if (items.Count() > detail.Count())
                    {
                        foreach (Dictionary<string, object> fromDB in items)
                        {
                            string seq = fromDB["Sequence"].ToString();
                            string subSeq = tableName == "PHRPA0049" ? fromDB["SequenceSubKPI"].ToString() : "";
                            // A stored row is kept when some incoming row has the same Sequence
                            // and, for PHRPA0049, the same SequenceSubKPI.
                            Int32 count = detail.Where(x => x["Sequence"].ToString() == seq && (tableName != "PHRPA0049" || x["SequenceSubKPI"].ToString() == subSeq)).Count();
                            if (count == 0)
                            {
                                deleteDt.Add(fromDB);
                            }
                        }

                    }
                    // The three row lists are cleared so that this SaveNonCommit sends only the
                    // deletions.
                    if (deleteDt.Count() > 0)
                    {
                        if (dataTable.DeleteDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                        }
                        if (dataTable.UpdateDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.UpdateDataRows).Clear();
                        }
                        if (dataTable.NewDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.NewDataRows).Clear();
                        }
                        dataTable.DeleteDataRows = deleteDt.ToList();
                        dataTable.SaveNonCommit();
                    }

                    // Every incoming row was given HeaderSequence = HeaderSeq above, so this set
                    // is the whole list unless HeaderSeq is blank. These rows, including those
                    // queued for insertion, are sent as updates before the insert step runs.
                    IEnumerable<Dictionary<string, object>> childs = detail.Where(x => x["HeaderSequence"].ToString() != "" || !string.IsNullOrWhiteSpace(x["HeaderSequence"].ToString()));
                    if (childs.Count() > 0)
                    {
                        // Each step gets a fresh SolreraDataTable so that row lists from an
                        // earlier step are not sent again.
                        dataTable = new SolreraDataTable(db, tableName);
                        if (dataTable.DeleteDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                        }
                        if (dataTable.UpdateDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.UpdateDataRows).Clear();
                        }
                        if (dataTable.NewDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.NewDataRows).Clear();
                        }
                        foreach (Dictionary<string, object> row in childs)
                        {
                            if (row.ContainsKey("ChangeBy"))
                            {
                                row["ChangeBy"] = user.UserName;
                            }
                            if (row.ContainsKey("ChangeDate"))
                            {
                                row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                            }
                        }
                        dataTable.UpdateDataRows = childs.ToList();
                        dataTable.SaveNonCommit();
                    }

                    if (insertDt.Count() > 0)
                    {
                        dataTable = new SolreraDataTable(db, tableName);
                        if (dataTable.DeleteDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                        }
                        if (dataTable.UpdateDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.UpdateDataRows).Clear();
                        }
                        if (dataTable.NewDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.NewDataRows).Clear();
                        }
                        // Inserted rows get the key columns once more, with HeaderSequence
                        // converted to an int, and all four audit fields stamped with the user and
                        // the current DB14 timestamp.
                        foreach (Dictionary<string, object> row in insertDt)
                        {
                            if (row.ContainsKey("EmployeeID"))
                            {
                                row["EmployeeID"] = EmpID;
                            }
                            if (row.ContainsKey("HeaderSequence"))
                            {
                                row["HeaderSequence"] = Convert.ToInt32(HeaderSeq);
                            }
                            if (row.ContainsKey("AppraisalType"))
                            {
                                row["AppraisalType"] = appType;
                            }
                            if (row.ContainsKey("CreateBy"))
                            {
                                row["CreateBy"] = user.UserName;
                            }
                            if (row.ContainsKey("CreateDate"))
                            {
                                row["CreateDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                            }
                            if (row.ContainsKey("ChangeBy"))
                            {
                                row["ChangeBy"] = user.UserName;
                            }
                            if (row.ContainsKey("ChangeDate"))
                            {
                                row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                            }
                        }
                        dataTable.NewDataRows = insertDt.ToList();
                        dataTable.SaveNonCommit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Same innermost-message rethrow as saveHeader, but errorMessage is not filled
                // here.
                throw new Exception(ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message);
            }
        }

        /// <summary>
        /// Deletes the given rows from tableName through SolreraDataTable without committing, so it
        /// relies on a caller's transaction for atomicity. A null or empty list deletes nothing,
        /// but the table's field structure is still read first.
        /// </summary>
        public void deleteData(string tableName, List<Dictionary<string, object>> delete_data, ref SolreraMessage errorMessage)
        {
            try
            {
                SolreraDataTable dataTable = new SolreraDataTable(db, tableName);
                List<TableStructure> stru = dataTable.FieldStructure = db.GetTableStructure(tableName).ToList();

                // Null and empty lists are both treated as nothing to delete.
                if (delete_data != null)
                {
                    if (delete_data.Count() > 0)
                    {
                        
                        if (dataTable.DeleteDataRows != null)
                        {
                            ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                        }
                        dataTable.DeleteDataRows = delete_data.ToList();
                        dataTable.SaveNonCommit();
                    }

                }
            }
            catch (Exception ex)
            {
                // errorMessage is filled before rethrowing, so callers see the text both in their
                // ref message and in the exception that reaches their catch.
                errorMessage.type = MessageType.Error;
                errorMessage.text = ex.Message;
                throw new Exception(ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message);
            }

        }

        /// <summary>
        /// Returns every PHRPA0049 row of one appraisal header, main KPIs and sub-KPIs alike. Each
        /// row gets SubKPIDescription from its KPI's PHROM0001 object description and gets leaf set
        /// to false. On an exception, _msg is set to Error and the rows as loaded so far are
        /// returned.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> getKPI(string empID, string HeaderSeq, string appType,  string _Token, ref SolreraMessage _msg)
        {
            List<WhereClause> where = new List<WhereClause>();

            IEnumerable<Dictionary<string, object>> listData = new List<Dictionary<string, object>>();

            try
            {
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = empID });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = appType });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSeq });
                listData = db.GetData("PHRPA0049", where);

                if (listData != null)
                {
                    if (listData.Count() > 0)
                    {
                        where.Clear();
                        where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "K" });
                        // All objects of class K are read once and searched in memory for each
                        // row, rather than queried row by row.
                        IEnumerable<Dictionary<string, object>> kpiList = db.GetData("PHROM0001", where);
                        where.Clear();
                        where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "KG" });
                        IEnumerable<Dictionary<string, object>> subKpiList = db.GetData("PHROM0001", where);

                        foreach (Dictionary<string, object> _data in listData)
                        {
                            // The description is matched on ObjectID equal to the row's KPI. With
                            // no match, null is stored.
                            string subKPIDescription = kpiList.Where(a => (string)a["ObjectID"] == (string)_data["KPI"]).Select(a => (string)a["ObjectDescription"]).FirstOrDefault();

                            _data["SubKPIDescription"] = subKPIDescription;
                            _data["leaf"] = false;
                        }
                    }

                }
            }
            catch(Exception ex)
            {
                // The message keeps the deepest of at most two inner exception levels. No
                // exception escapes this method.
                _msg.type = MessageType.Error;
                _msg.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }

            return listData;
        }
        /// <summary>
        /// Returns the sub-KPI rows, those with IsSubKPI "1", of one KPI under one header. They are
        /// ordered by ScoreC from highest to lowest and each is marked leaf true. Errors set _msg
        /// instead of throwing.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> getSubKPI(string empID, string HeaderSeq, string appType, string KPIID, string KPISeq, string _Token, ref SolreraMessage _msg)
        {
            
             List<WhereClause> where = new List<WhereClause>();
            IEnumerable<Dictionary<string, object>> listData = new List<Dictionary<string, object>>();

            try
            {
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = empID });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = appType });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSeq });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = KPISeq });
                where.Add(new WhereClause() { FieldName = "IsSubKPI", Operator = WhereClauseOperator.Equal, TargetValue = "1" });
                where.Add(new WhereClause() { FieldName = "KPI", Operator = WhereClauseOperator.Equal, TargetValue = KPIID });
                listData = db.GetData("PHRPA0049", where);

                if (listData != null)
                {
                    if (listData.Count() > 0)
                    {
                        // The ordering is deferred: ScoreC text is converted to decimal when the
                        // loop below enumerates it, so a non-numeric ScoreC throws inside the try.
                        // The returned value is the ordered query itself, so each enumeration by
                        // the caller sorts again over the same dictionaries. Example: ScoreC
                        // values 3, 5, 4 come out as 5, 4, 3.
                        listData = listData.OrderByDescending(
                            a => Convert.ToDecimal(a["ScoreC"].ToString())
                            );

                        foreach (Dictionary<string, object> _data in listData)
                        {
                            _data["leaf"] = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                _msg.type = MessageType.Error;
                _msg.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }

            return listData;
        }
        /// <summary>
        /// Starts the message as Valid and lets InsertData.SaveTableData write the rows with the
        /// given action on this instance's db, reporting problems through the ref message. Callers
        /// treat any type other than Valid as a failure.
        /// </summary>
        public SolreraMessage saveData(string TableName, List<Dictionary<string, object>> data, ActionSave Action, string Token)
        {
            SolreraMessage msg = new SolreraMessage();
            msg.type = MessageType.Valid;
            // Passing db means the write joins whatever transaction the caller has open on it.
            InsertData.Instance.SaveTableData(TableName, data, Action, Token, ref msg, db);

            return msg;
        }
        /// <summary>
        /// Replaces every row of one header in TableName within its own transaction on db. It first
        /// deletes all stored rows for EmployeeID, HeaderSequence and AppraisalType, then inserts
        /// Data. Before the insert, decimal columns default to 0, rows are sorted by numeric
        /// Sequence, the header keys are set and the audit fields stamped. Any exception rolls back
        /// and returns Error with the innermost message.
        /// </summary>
        public SolreraMessage saveDataDetail(string TableName, IEnumerable<Dictionary<string, object>> Data, string EmployeeID, string HeaderSequence, string AppraisalType, UserData User)
        {
            SolreraMessage msg = new SolreraMessage();

            msg.type = MessageType.Valid;
            try
            {
                ((DatabaseBase)db).EnableTransaction = true;
                ((DatabaseBase)db).Database.BeginTransaction();
                SolreraDataTable dataTable = new SolreraDataTable(db, TableName);

                List<WhereClause> where = new List<WhereClause>();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSequence });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = AppraisalType });
                IEnumerable<Dictionary<string, object>> items = db.GetData(TableName, where);

                dataTable.FieldStructure = db.GetTableStructure(TableName).ToList();

                // The delete is saved before the inserts, so rows with the same keys can be
                // inserted again.
                dataTable.DeleteDataRows = items.ToList();
                dataTable.Save();

                List<TableStructure> stru = dataTable.FieldStructure = db.GetTableStructure(TableName).ToList();


                foreach (TableStructure st in stru.Where(a => a.FieldDataType == DataType.Decimal))
                {

                    foreach (Dictionary<string, object> row in Data)
                    {
                        if (row.ContainsKey(st.FieldName))
                        {
                            string value = row[st.FieldName].ToString();
                            if (value == null || value == "") row[st.FieldName] = 0;
                        }
                        else
                            row.Add(st.FieldName, 0);
                    }
                }


                int i = 1;
                // Rows are sorted by Sequence parsed as a decimal, and the result is materialized
                // as a list, so the renumbering below follows that order. Example: sequences 10, 2
                // and 5 sort as 2, 5, 10 and, outside PHRPA0049 and PHRPA0051, are renumbered 1,
                // 2, 3.
                Data = Data.OrderBy(a => Decimal.Parse(a["Sequence"].ToString())).ToList();
                foreach (Dictionary<string, object> row in Data)
                {
                    // PHRPA0049 and PHRPA0051 keep the caller's Sequence, which their sub rows
                    // share with the main row they belong to. The other tables get consecutive
                    // numbers starting at 1.
                    if (TableName != "PHRPA0049" && TableName != "PHRPA0051")
                    {
                        row.Remove("Sequence");
                        row.Add("Sequence", i);
                        i++;
                    }
                    if (row.ContainsKey("EmployeeID")) row.Remove("EmployeeID");
                    if (row.ContainsKey("HeaderSequence")) row.Remove("HeaderSequence");
                    if (row.ContainsKey("AppraisalType")) row.Remove("AppraisalType");
                    row.Add("EmployeeID", EmployeeID);
                    row.Add("HeaderSequence", HeaderSequence);
                    row.Add("AppraisalType", AppraisalType);

                    // CreateBy and CreateDate are filled only when blank, so rows inserted again
                    // after the delete keep their original creator. ChangeBy and ChangeDate are
                    // always overwritten.
                    if (row.ContainsKey("CreateBy")) if (row["CreateBy"].ToString() == "" || row["CreateBy"].ToString() == null) row["CreateBy"] = User.UserName;
                    if (row.ContainsKey("CreateDate")) if (row["CreateDate"].ToString() == "" || row["CreateDate"].ToString() == null) row["CreateDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                    if (row.ContainsKey("ChangeBy")) row["ChangeBy"] = User.UserName;
                    if (row.ContainsKey("ChangeDate")) row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                }

                ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                // The delete list is cleared first so this Save sends only the inserts.
                dataTable.NewDataRows = Data.ToList();
                dataTable.Save();
                ((DatabaseBase)db).Database.CommitTransaction();
            }
            catch (Exception ex)
            {
                ((DatabaseBase)db).Database.RollBackTransaction();
                msg.type = MessageType.Error;
                msg.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }

            return (msg);
        }
        /// <summary>
        /// Deletes the rows of one KPI under one header in TableName and saves through Save. A
        /// SequenceSubKPI of "0" deletes every row with that Sequence; any other value deletes only
        /// the matching sub row. Errors set Message to Error instead of throwing.
        /// </summary>
        public void DeleteSubKPI(string TableName, string EmployeeID, string AppraisalType, string HeaderSequence, string SequenceKPI, string SequenceSubKPI, ref SolreraMessage Message)
        {
            Message.type = MessageType.Valid;
            try
            {
                SolreraDataTable dataTable = new SolreraDataTable(db, TableName);
                List<WhereClause> where = new List<WhereClause>();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = HeaderSequence });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = AppraisalType });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = SequenceKPI });
                // "0" is the main row's sub-sequence, so the filter drops SequenceSubKPI and the
                // main KPI is removed together with all of its sub-KPIs.
                if(SequenceSubKPI!="0")
                where.Add(new WhereClause() { FieldName = "SequenceSubKPI", Operator = WhereClauseOperator.Equal, TargetValue = SequenceSubKPI });

                IEnumerable<Dictionary<string, object>> items = db.GetData(TableName, where);


                dataTable.FieldStructure = db.GetTableStructure(TableName).ToList();

                dataTable.DeleteDataRows = items.ToList();

                dataTable.Save();
            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }
        }

        /// <summary>
        /// Counts the calendar months from end to start, inclusive, ignoring the days. start must
        /// be the later date for a positive result.
        /// </summary>
        public static int TotalMonths(DateTime start, DateTime end)
        {
            // Example: start in month 3 and end in month 1 of the same year gives 3 - 1 + 1 = 3;
            // two dates in the same month give 1.
            return (start.Year * 12 + start.Month) - (end.Year * 12 + end.Month) + 1;
        }

        /// <summary>
        /// Computes appraisal scores in memory and returns the header, appraisers, KPIs and
        /// qualifications together as one JSON list; nothing is written to the database. Each
        /// item's appraiser values are weighted by that appraiser's weight percent and summed, then
        /// weighted by the item's own Weight percent. The header totals are scaled by the WEIGHTPMS
        /// shares and mapped to an index band. Header, DataKPI and DataQual are ref, so the caller
        /// holds the same modified dictionaries.
        /// </summary>
        public SolreraResult CalculatePMS(ref Dictionary<string, object> Header, IEnumerable<Dictionary<string, object>> Appraiser, ref IEnumerable<Dictionary<string, object>> DataKPI, ref IEnumerable<Dictionary<string, object>> DataQual, string Token)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage msg = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            result.success = true;
            msg.type = MessageType.Valid;
            UserData u = UserData.GetByToken(Token);
            decimal pKPIWeight = 0;
            decimal pQualWeight = 0;

            // An empty header or an empty appraiser list returns at once with a message from
            // GetMessageWithParam in the user's language.
            if (Header.Count() == 0)
            {
                result.success = false;
                msg = GetMessage.GetMessageWithParam("", u.LangId, "");
                result.message = msg;
                return result;
            }
            else if (Appraiser.Count() == 0)
            {
                result.success = false;
                msg = GetMessage.GetMessageWithParam("", u.LangId, "");
                result.message = msg;
                return result;
            }

            // The header must hold AppraisalDate, StartDate and EndDate as DB8 strings. They are
            // read outside the try block, so a missing or malformed date reaches the caller as an
            // exception.
            DateTime AppraisalDate = DateConverter.Instance.DateStrDB8ToDatetime(Header["AppraisalDate"].ToString());
            DateTime dateStart = DateConverter.Instance.DateStrDB8ToDatetime(Header["StartDate"].ToString());
            DateTime dateEnd = DateConverter.Instance.DateStrDB8ToDatetime(Header["EndDate"].ToString());
            decimal dtPeriod = TotalMonths(AppraisalDate, dateStart);
            decimal dtStart = TotalMonths(dateEnd, dateStart);

            //Save Header
            if (Header.ContainsKey("Tablename")) Header.Remove("Tablename");
            // The Tablename tag records each row's source table in the combined JSON: 0047 for the
            // header, 0048 for appraisers, 0049 for KPIs and 0051 for qualifications.
            Header.Add("Tablename", "0047");

            // Tags every appraiser row with 0048.
            foreach (Dictionary<string,object> apprdata in Appraiser)
            {
                decimal appraiserKPIWeight = 0;
                decimal appraiserQualWeight = 0;
                decimal.TryParse( apprdata["KPIWeight"].ToString(),out appraiserKPIWeight);
                decimal.TryParse(apprdata["QualificationWeight"].ToString(),out appraiserQualWeight);
                pKPIWeight += appraiserKPIWeight;
                pQualWeight += appraiserQualWeight;
                apprdata["Tablename"] = "0048";
            }

            try
            {
                if (DataKPI != null)
                {
                    if (DataKPI.Count() > 0)
                    {
                        // Every key that is not a PHRPA0049 column is removed from every KPI row,
                        // including tree keys such as leaf, children or expanded when the table
                        // has no such column. Tablename and the score keys are added after this
                        // step, so they remain.
                        List<TableStructure> PA0049 = db.GetTableStructure("PHRPA0049").ToList();
                        IEnumerable<string> tablePA0049 = PA0049.Select(a => a.FieldName);
                        foreach (Dictionary<string, object> rowKPI in DataKPI)
                        {
                            List<string> x = rowKPI.Keys.Except(tablePA0049).ToList();
                            foreach (string s in x)
                            {
                                rowKPI.Remove(s);
                            }
                        }

                        decimal totalKPI = 0;
                        decimal totalSubKPI = 0;

                        // Only main rows, those with IsSubKPI "0", are scored. Sub-KPI rows stay
                        // in DataKPI with only the key stripping applied.
                        var mainKpi = DataKPI.Where(x=>x["IsSubKPI"].ToString() == "0");
                        foreach (Dictionary<string, object> kpi in mainKpi)
                        {
                            kpi["Tablename"] = "0049";
                            decimal mainKpiWeight = 0;
                            // A Weight that does not parse counts as 0, which zeroes this KPI's
                            // weighted score.
                            decimal.TryParse(kpi["Weight"].ToString(), out mainKpiWeight);
                                totalKPI += mainKpiWeight;

                            decimal score1 = 0;
                            decimal score2 = 0;
                            decimal score3 = 0;
                            decimal score4 = 0;
                            decimal score5 = 0;
                            decimal.TryParse(kpi["App1Value"].ToString(), out score1);
                            decimal.TryParse(kpi["App2Value"].ToString(), out score2);
                            decimal.TryParse(kpi["App3Value"].ToString(), out score3);
                            decimal.TryParse(kpi["App4Value"].ToString(), out score4);
                            decimal.TryParse(kpi["App5Value"].ToString(), out score5);
                            decimal kpiScore = 0;
                            // Each appraiser contributes only to the App slot named by its
                            // AppraiserNo. An appraiser whose number is not App1 to App5 adds 0.
                            foreach (Dictionary<string, object> data in Appraiser)
                            {
                                decimal currentScore = 0;

                                decimal appraiserWeight = 0;
                                decimal.TryParse(data["KPIWeight"].ToString(), out appraiserWeight);



                                if (data["AppraiserNo"].ToString() == "App1")
                                {
                                    currentScore = score1 * (appraiserWeight / 100);
                                    kpi["App1Score"] = currentScore;
                                }

                                if (data["AppraiserNo"].ToString() == "App2")
                                {
                                    currentScore = score2 * (appraiserWeight / 100);
                                    kpi["App2Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App3")
                                {
                                    currentScore = score3 * (appraiserWeight / 100);
                                    kpi["App3Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App4")
                                {
                                    currentScore = score4 * (appraiserWeight / 100);
                                    kpi["App4Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App5")
                                {
                                    currentScore = score5 * (appraiserWeight / 100);
                                    kpi["App5Score"] = currentScore;
                                }
                                kpiScore += currentScore;
                            }
                            // Example: App1 with KPIWeight 60 gives 4, and App2 with KPIWeight 40
                            // gives 5. That makes App1Score 2.4 and App2Score 2.0, so
                            // AppraiserScore is 4.4. With a KPI Weight of 50, the WeightedScore is
                            // 2.2.
                            kpi["AppraiserScore"] = kpiScore;
                            decimal weightedScore = kpiScore * (mainKpiWeight / 100);
                            kpi["WeightedScore"] = weightedScore;
                            totalSubKPI += weightedScore;
                        }

                        // Existing totals are removed and added again. KPITotalScore and
                        // KPIFinalScore both receive the sum of weighted scores, and
                        // KPITotalWeight receives the sum of KPI weights until it is replaced
                        // further down.
                        if (Header.ContainsKey("KPIFinalScore")) Header.Remove("KPIFinalScore");
                        if (Header.ContainsKey("KPITotalWeight")) Header.Remove("KPITotalWeight");
                        if (Header.ContainsKey("KPITotalScore")) Header.Remove("KPITotalScore");
                        Header.Add("KPITotalScore", totalSubKPI);
                        Header.Add("KPITotalWeight", totalKPI);
                        Header.Add("KPIFinalScore", totalSubKPI);
                    }

                }

                if (DataQual != null)
                {
                    if (DataQual.Count() > 0)
                    {
                        List<TableStructure> PA0051 = db.GetTableStructure("PHRPA0051").ToList();
                        IEnumerable<string> tablePA0051 = PA0051.Select(a => a.FieldName);
                        foreach (Dictionary<string, object> rowQual in DataQual)
                        {
                            List<string> x = rowQual.Keys.Except(tablePA0051).ToList();
                            foreach (string s in x)
                            {
                                rowQual.Remove(s);
                            }
                        }

                        decimal totalQual = 0;
                        decimal totalIndicator = 0;
                        // Unlike the KPIs, every qualification row is scored. Scoring uses
                        // App1Level to App5Level and each appraiser's QualificationWeight, with
                        // the same arithmetic as the KPI loop.
                        foreach (Dictionary<string, object> qualification in DataQual)
                        {
                            qualification["Tablename"] = "0051";
                            decimal qualificationWeight = 0;
                            decimal.TryParse(qualification["Weight"].ToString(), out qualificationWeight);

                            totalQual += qualificationWeight;
                            decimal score1 = 0;
                            decimal score2 = 0;
                            decimal score3 = 0;
                            decimal score4 = 0;
                            decimal score5 = 0;
                            decimal.TryParse(qualification["App1Level"].ToString(), out score1);
                            decimal.TryParse(qualification["App2Level"].ToString(), out score2);
                            decimal.TryParse(qualification["App3Level"].ToString(), out score3);
                            decimal.TryParse(qualification["App4Level"].ToString(), out score4);
                            decimal.TryParse(qualification["App5Level"].ToString(), out score5);
                            decimal qualificationScore = 0;
                            foreach (Dictionary<string, object> data in Appraiser)
                            {
                                decimal currentScore = 0;

                                decimal appraiserWeight = 0;
                                decimal.TryParse(data["QualificationWeight"].ToString(), out appraiserWeight);

                                if (data["AppraiserNo"].ToString() == "App1")
                                {
                                    currentScore = score1 * (appraiserWeight / 100);
                                    qualification["App1Score"] = currentScore;
                                }

                                if (data["AppraiserNo"].ToString() == "App2")
                                {
                                    currentScore = score2 * (appraiserWeight / 100);
                                    qualification["App2Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App3")
                                {
                                    currentScore = score3 * (appraiserWeight / 100);
                                    qualification["App3Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App4")
                                {
                                    currentScore = score4 * (appraiserWeight / 100);
                                    qualification["App4Score"] = currentScore;
                                }
                                if (data["AppraiserNo"].ToString() == "App5")
                                {
                                    currentScore = score5 * (appraiserWeight / 100);
                                    qualification["App5Score"] = currentScore;
                                }
                                qualificationScore += currentScore;
                            }
                            qualification["AppraiserScore"] = qualificationScore;
                            decimal weightedScore = qualificationScore * (qualificationWeight / 100);
                            qualification["WeightedScore"] = weightedScore;
                            totalIndicator += weightedScore;
                        }



                        if (Header.ContainsKey("QualFinalScore")) Header.Remove("QualFinalScore");
                        if (Header.ContainsKey("QualTotalWeight")) Header.Remove("QualTotalWeight");
                        if (Header.ContainsKey("QualTotalScore")) Header.Remove("QualTotalScore");
                        // The qualification totals mirror the KPI ones: QualTotalScore and
                        // QualFinalScore hold the sum of weighted scores, and QualTotalWeight
                        // holds the sum of weights.
                        Header.Add("QualTotalScore", totalIndicator);
                        Header.Add("QualTotalWeight", totalQual);
                        Header.Add("QualFinalScore", totalIndicator);
                    }
                }

                decimal paramKPIWeight = 0;
                decimal paramQualWeight = 0;

                where.Clear();
                where.Add(new WhereClause() { FieldName = "Parameter", Operator = WhereClauseOperator.Equal, TargetValue = "WEIGHTPMS" });
                // The WEIGHTPMS parameter gives the KPI share in Value1 and the qualification
                // share in Value2, in percent. With no such row, both shares are 0, and the
                // calculated KPI and competency scores below become 0.
                IEnumerable<Dictionary<string, object>> weightData = db.GetData("PCMEPGENPARAM", where);
                if (weightData.Count() > 0)
                {
                    var app = weightData.FirstOrDefault();
                    decimal.TryParse(app["Value1"].ToString(), out paramKPIWeight);
                    decimal.TryParse(app["Value2"].ToString(), out paramQualWeight);
                }

                // The header's total weights are replaced by these parameter shares, not by the
                // summed item weights.
                Header["KPITotalWeight"] = paramKPIWeight;
                Header["QualTotalWeight"] = paramQualWeight;

                decimal totKPIScore = 0;
                decimal totQualScore = 0;
                decimal totkpiCal = 0;
                decimal totQualCal = 0;
                if(Header.ContainsKey("KPIFinalScore"))decimal.TryParse(Header["KPIFinalScore"].ToString(), out totKPIScore);
                if(Header.ContainsKey("QualFinalScore"))decimal.TryParse(Header["QualFinalScore"].ToString(), out totQualScore);

                // A final score of zero or less leaves its calculated part at 0. Example:
                // KPIFinalScore 4.4 with a KPI share of 70 gives CalculatedKPI 3.08.
                // QualFinalScore 3 with a share of 30 gives 0.9, so CalculatedScore is 3.98.
                if(totKPIScore>0)totkpiCal = totKPIScore * paramKPIWeight / 100;
                // The adjusted KPI and competency values are reset to the calculated ones on every
                // calculation.
                Header["CalculatedKPI"] = totkpiCal;
                Header["AdjustedKPI"] = totkpiCal;
                if(totQualScore>0)totQualCal = totQualScore * paramQualWeight / 100;
                Header["CalculatedCompetency"] = totQualCal;
                Header["AdjustedCompetency"] = totQualCal;

                decimal PerformanceScore = totkpiCal + totQualCal;
                Header["CalculatedScore"] = PerformanceScore;
                decimal adjustedScore = 0;
                string adjustedIndex = string.Empty;
                if (Header.ContainsKey("AdjustedScore")) decimal.TryParse(Header["AdjustedScore"].ToString(), out adjustedScore);
                if (Header.ContainsKey("AdjustedIndex")) adjustedIndex = Convert.ToString(Header["AdjustedIndex"]);
                // An AdjustedScore of 0, whether missing or unparseable, falls back to the
                // calculated score; a non-zero one set earlier is kept.
                if (adjustedScore == 0) adjustedScore = PerformanceScore;
                Header["AdjustedScore"] = adjustedScore;
                
                where.Clear();
                where.Add(new WhereClause() { FieldName = "Type", Operator = WhereClauseOperator.GreaterEqual, TargetValue = "Total" });
                // Score bands from PHRPMIDXSCOR, each giving MinScore, MaxScore and IndexScore.
                IEnumerable<Dictionary<string, object>> index = db.GetData("PHRPMIDXSCOR", where);
                if (index.Count() > 0)
                {
                    try
                    {
                        // A band matches when MinScore <= score <= MaxScore, both ends inclusive,
                        // and the first match sets CalculatedIndex. With no match, the key keeps
                        // whatever value it had. Example: a score of 3.98 matches a band from 3.5
                        // to 4.49.
                        IEnumerable<Dictionary<string, object>> indexResult = index.Where(a => decimal.Parse(a["MinScore"].ToString()) <=
                                PerformanceScore && decimal.Parse(a["MaxScore"].ToString()) >= PerformanceScore);
                        if (indexResult.Count() > 0)
                            Header["CalculatedIndex"] = indexResult.FirstOrDefault()["IndexScore"].ToString();

                        // AdjustedIndex is looked up from the adjusted score only when the header
                        // has none, so an index set by hand is kept.
                        if (string.IsNullOrEmpty(adjustedIndex))
                        {
                            indexResult = index.Where(a => decimal.Parse(a["MinScore"].ToString()) <=
                                adjustedScore && decimal.Parse(a["MaxScore"].ToString()) >= adjustedScore);
                            if (indexResult.Count() > 0)
                                Header["AdjustedIndex"] = indexResult.FirstOrDefault()["IndexScore"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                        // A band whose bounds fail to parse clears both indexes instead of failing
                        // the whole calculation.
                        Header["CalculatedIndex"] = "";
                        Header["AdjustedIndex"] = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch keeps only one inner exception level. Execution continues, so the
                // rows are still returned as JSON in whatever state the failure left them.
                msg.type = MessageType.Error;
                msg.text = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                result.success = false;
                result.message = msg;
            }

            // The combined list is ordered as header, appraisers, KPIs, then qualifications.
            List<Dictionary<string, object>> saveData = new List<Dictionary<string, object>>();

            if (Header != null)
                saveData.Add(Header);
            if(Appraiser!=null)
            saveData.AddRange(Appraiser);
            if (DataKPI != null)
            saveData.AddRange(DataKPI);
            if (DataQual != null)
            saveData.AddRange(DataQual);

            result.data = JSONHelper.objectToJson(saveData);

            return result;
        }

        /// <summary>
        /// Finds the G-type header for exactly this employee, StartDate and EndDate and returns its
        /// PHRPA0048 appraiser rows as JSON. With no such header, result.data stays unset and
        /// success stays true.
        /// </summary>
        public SolreraResult SetDefaultAppraiser(string EmployeeID, string StartDate, string EndDate)
        {
            SolreraResult result = new SolreraResult();
            List<WhereClause> where = new List<WhereClause>();

            result.success = true;
            where.Clear();
            where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
            where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = StartDate });
            where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = EndDate });
            where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = "G" });
            IEnumerable<Dictionary<string, object>> data = db.GetData("PHRPA0047", where);

            if (data.Count() > 0)
            {
                // When several G headers share the period, the first one returned supplies the
                // sequence.
                Dictionary<string, object> grd = data.FirstOrDefault();
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = "G" });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = grd["Sequence"].ToString() });
                IEnumerable<Dictionary<string, object>> pa0048 = db.GetData("PHRPA0048", where);
                result.data = JSONHelper.objectToJson(pa0048);
            }

            return result;
        }
        /// <summary>
        /// Returns, as JSON, the main KPI rows of the employee's G-type header for the period,
        /// meaning those with IsSubKPI other than "1". Each row carries its sub-KPI rows under
        /// children, with leaf false and expanded true. Any exception sets success to false without
        /// a message.
        /// </summary>
        public SolreraResult SetDefaultKPI(string EmployeeID, string StartDate, string EndDate)
        {
            SolreraResult result = new SolreraResult();
            List<WhereClause> where = new List<WhereClause>();
            IEnumerable<Dictionary<string, object>> subData = new List<Dictionary<string, object>>();

            result.success = true;
            try
            {
                where.Clear();

                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = StartDate });
                where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = EndDate });
                where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = "G" });

                IEnumerable<Dictionary<string, object>> data = db.GetData("PHRPA0047", where);

                if (data.Count() > 0)
                {
                    Dictionary<string, object> grd = data.FirstOrDefault();

                    where.Clear();
                    where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                    where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = "G" });
                    where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = grd["Sequence"].ToString() });
                    where.Add(new WhereClause() { FieldName = "IsSubKPI", Operator = WhereClauseOperator.NotEqual, TargetValue = "1" });
                    // Main rows are read first, then one query per main row below fetches its
                    // children.
                    IEnumerable<Dictionary<string, object>> pa0049 = db.GetData("PHRPA0049", where);

                    if (pa0049.Count() > 0)
                    {
                        foreach (Dictionary<string, object> row in pa0049)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                            where.Add(new WhereClause() { FieldName = "AppraisalType", Operator = WhereClauseOperator.Equal, TargetValue = "G" });
                            where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = grd["Sequence"].ToString() });
                            where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = row["Sequence"].ToString() });
                            where.Add(new WhereClause() { FieldName = "IsSubKPI", Operator = WhereClauseOperator.Equal, TargetValue = "1" });
                            // Sub rows are matched to their parent by the parent's Sequence
                            // together with IsSubKPI "1".
                            subData = db.GetData("PHRPA0049", where);

                            row["leaf"] = false;
                            row["children"] = subData;
                            row["expanded"] = true;

                        }
                    }

                    result.data = JSONHelper.objectToJson(pa0049);
                }
            }
            catch(Exception)
            {
                // The exception text is discarded; callers only see success false.
                result.success = false;
            }
            return result;
        }

        /// <summary>
        /// Wraps GetQualificationKeyData and returns its rows as JSON. An Error message from it
        /// becomes success false with that message, while the rows built so far are still
        /// serialized.
        /// </summary>
        public SolreraResult GetQualificationKey(string TableName, string Qualification,  Dictionary<string, object> Data)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
            List<WhereClause> where = new List<WhereClause>();

            result.success = true;
            Message.type = MessageType.Valid;



            ret = GetQualificationKeyData(TableName, Qualification, Data, ref Message);
            if (Message.type == MessageType.Error)
            {
                result.success = false;
                result.message = Message;
            }

            result.data = JSONHelper.objectToJson(ret);
            return result;
        }
        /// <summary>
        /// Builds one new row per key behavior of Qualification, read as PHROM0027 rows with
        /// ObjectClass Q, each shaped like TableName. VarChar columns start as "", Decimal, Int and
        /// Numeric columns start as 0, and columns that also appear in Data are then copied from it
        /// as text. Errors set Message and return the rows built so far.
        /// </summary>
        public List<Dictionary<string, object>> GetQualificationKeyData(string TableName, string Qualification, Dictionary<string, object> Data, ref SolreraMessage Message)
        {
            List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
            List<WhereClause> where = new List<WhereClause>();
            try
            {
                where.Clear();

                where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Qualification });
                where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "Q" });

                IEnumerable<Dictionary<string, object>> qkey = db.GetData("PHROM0027", where);
                if (qkey.Count() > 0)
                {
                    List<TableStructure> structures = db.GetTableStructure(TableName).ToList();
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    foreach (Dictionary<string, object> key in qkey)
                    {
                        // A fresh dictionary per key behavior keeps the returned rows independent
                        // of each other.
                        row = new Dictionary<string, object>();
                        foreach (TableStructure stru in structures)
                        {
                            if (stru.FieldDataType == DataType.VarChar)
                                row[stru.FieldName] = "";

                            if (stru.FieldDataType == DataType.Decimal || stru.FieldDataType == DataType.Int || stru.FieldDataType == DataType.Numeric)
                                row[stru.FieldName] = 0;
                        }

                        // Only keys already created from the table structure are copied, so Data
                        // cannot add columns. Values are stored as text; for example, a Sequence
                        // of 1 becomes "1".
                        foreach (KeyValuePair<string, object> rowAdd in Data)
                        {
                            if (row.ContainsKey(rowAdd.Key)) row[rowAdd.Key] = rowAdd.Value.ToString();
                        }

                        // Each row is tied to its qualification and numbered by the key behavior's
                        // own Sequence.
                        row["SequenceSub"] = key["Sequence"].ToString();
                        row["QualificationID"] = Qualification;

                        // For PHRPA0051 the behavior text becomes Description and the row is
                        // marked leaf true. For any other table it goes to KeyBehavior.
                        if (TableName == "PHRPA0051")
                        {
                            row["Description"] = key["KeyBehavior"].ToString();
                            row["leaf"] = true;
                        }
                        else
                            row["KeyBehavior"] = key["KeyBehavior"].ToString();

                        ret.Add(row);
                    }
                }

            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
            }
            return ret;
        }
        #region Behavior Competency

        /// <summary>
        /// Handles the PHRPA8001 assessment header and its PHRPA8002 details, chosen by Action. "1"
        /// inserts a header with a new sequence, a PHRPA9045 talent row and the details. "2"
        /// updates the header and replaces the details. "3" deletes the header and its details. Any
        /// other value does nothing and returns success.
        /// </summary>
        public SolreraResult SaveAssessment(Dictionary<string, object> DataHeader, List<Dictionary<string, object>> DataDetail, string Action, string _Token)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage msg = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            UserData user = UserData.GetByToken(_Token);

            result.success = true;
            msg.type = MessageType.Valid;

            switch (Action)
            {

                case "1":

                    SolreraDataTable dataTable = new SolreraDataTable(db, "PHRPA8001");
                    
                    List<Dictionary<string, object>> dt = new List<Dictionary<string, object>>();


                    try
                    {
                        string stDate = (string)DataHeader["StartDate"];

                        string enDate = (string)DataHeader["EndDate"];
                        string employeeId = (string)DataHeader["EmployeeID"];
                        string seq = (string)DataHeader["Sequence"];
                        string nextSeq = "1";
                        // An empty Sequence means a new header, numbered one above the highest
                        // PHRPA8001 sequence of this employee across all periods. Example: stored
                        // sequences 1 and 2 give "3".
                        if (seq == "")
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = employeeId });
                            IEnumerable<Dictionary<string, object>> maxSeq = db.GetData("PHRPA8001", where);
                            if (maxSeq.Count() > 0)
                            {
                                decimal bigestSeq = decimal.Parse(maxSeq.OrderByDescending(x => x["Sequence"]).First()["Sequence"].ToString());
                                nextSeq = (++bigestSeq).ToString();
                            }
                        }
                        else
                        {
                            nextSeq = seq;
                        }
                        // The sequence is stored back as text, unlike saveAllData, which stores an
                        // int.
                        DataHeader["Sequence"] = nextSeq;

                        dt.Add(DataHeader);
                        ((DatabaseBase)db).EnableTransaction = true;
                        ((DatabaseBase)db).Database.BeginTransaction();
                        // Inside the transaction the header goes first, then the talent row, then
                        // the details. A failure in either of the first two rolls back and
                        // returns.
                        msg = saveData("PHRPA8001", dt, ActionSave.Insert, _Token);

                        if (msg.type != MessageType.Valid)
                        {
                            result.success = false;
                            result.message = msg;
                            ((DatabaseBase)db).Database.RollBackTransaction();
                            return result;
                        }

                        // DataHeader's Sequence is already set above, so SaveTalentAction reuses
                        // that number rather than computing one from PHRPA9045.
                        SolreraResult talent = SaveTalentAction("PHRPA9045", DataHeader,_Token);
                        if (!talent.success)
                        {
                            result.success = false;
                            result.message = talent.message;
                            ((DatabaseBase)db).Database.RollBackTransaction();
                            return result;
                        }
                        // SaveDetailAssessment opens and commits its own transaction on db. An
                        // Error from it marks this result as failed, and the CommitTransaction
                        // call below still runs.
                        SaveDetailAssessment(DataHeader, DataDetail, user, ref msg);
                        if (msg.type == MessageType.Error)
                        {
                            result.success = false;
                            msg.type = MessageType.Error;
                            result.message = msg;
                        }                        
                        ((DatabaseBase)db).Database.CommitTransaction();
                    }
                    catch(Exception)
                    {
                        ((DatabaseBase)db).Database.RollBackTransaction();
                        result.success = false;
                        msg.type = MessageType.Error;
                        result.message = msg;
                    }
                    break;
                case "2":
                    try
                    {
                         // The update path uses DataHeader's Sequence exactly as given and writes
                         // no PHRPA9045 row.
                         dataTable = new SolreraDataTable(db, "PHRPA8001");                        
                         dt = new List<Dictionary<string, object>>();
                        dt.Add(DataHeader);
                        ((DatabaseBase)db).EnableTransaction = true;
                        ((DatabaseBase)db).Database.BeginTransaction();
                        msg = saveData("PHRPA8001", dt, ActionSave.Update, _Token);


                        if (msg.type != MessageType.Valid)
                        {
                            result.success = false;
                            result.message = msg;
                            ((DatabaseBase)db).Database.RollBackTransaction();
                        }
                        else
                        {
                            SaveDetailAssessment(DataHeader, DataDetail, user, ref msg);
                            if (msg.type == MessageType.Error)
                            {
                                result.success = false;
                                result.message = msg;
                            }
                        }
                        ((DatabaseBase)db).Database.CommitTransaction();

                    }
                    catch(Exception ex)
                    {
                        result.success = false;
                        msg.type= MessageType.Error;
                        msg.text = ex.Message;
                        result.message = msg;
                        ((DatabaseBase)db).Database.RollBackTransaction();
                    }                
                    break;
                case "3":

                    ((DatabaseBase)db).EnableTransaction = true;
                    try
                    {
                        where.Clear();
                        where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["StartDate"].ToString() });
                        where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EndDate"].ToString() });
                        where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EmployeeID"].ToString() });
                        where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["Sequence"].ToString() });
                        ((DatabaseBase)db).Database.BeginTransaction();
                        // The header is selected by period, employee and Sequence. Its PHRPA8002
                        // rows are then selected by the same period and employee with a matching
                        // HeaderSequence, and both deletes share one transaction that is closed in
                        // finally.
                        IEnumerable<Dictionary<string, object>> PA8001 = db.GetData("PHRPA8001", where);
                        deleteData("PHRPA8001", PA8001.ToList(), ref msg);

                        if (msg.type != MessageType.Valid)
                        {
                            result.success = false;
                            result.message = msg;
                        }
                        else
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["StartDate"].ToString() });
                            where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EndDate"].ToString() });
                            where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EmployeeID"].ToString() });
                            where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["Sequence"].ToString() });
                            IEnumerable<Dictionary<string, object>> PA8002 = db.GetData("PHRPA8002", where);
                            deleteData("PHRPA8002", PA8002.ToList(), ref msg);
                        }
                        ((DatabaseBase)db).Database.CommitTransaction();

                    }
                    catch (Exception ex)
                    {
                        result.success = false;
                        msg.type = MessageType.Error;
                        msg.text = ex.Message;
                        result.message = msg;
                        ((DatabaseBase)db).Database.RollBackTransaction();
                    }
                    finally
                    {
                        ((DatabaseBase)db).Database.CloseTransaction();
                    }                    
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Scores a behavior assessment in memory and saves nothing. Keys that are not PHRPA8002
        /// columns are stripped from every row. Each main row, with SequenceSub "0", is scored as
        /// its Appraiser value times its Weight, rounded to 2 places. DataHeader's TotalScore
        /// becomes the average of the unrounded products, and header and rows are returned together
        /// as JSON.
        /// </summary>
        public SolreraResult CalculateAssessment(Dictionary<string, object> DataHeader, IEnumerable<Dictionary<string, object>> DataQual)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage msg = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            result.success = true;

            try
            {
                if (DataQual != null)
                {
                    if (DataQual.Count() > 0)
                    {
                        List<TableStructure> stru = db.GetTableStructure("PHRPA8002").ToList();
                        IEnumerable<string> tablePA8002 = stru.Select(a => a.FieldName);
                        foreach (Dictionary<string, object> row in DataQual)
                        {
                            // Keys such as tree fields are dropped here unless PHRPA8002 has a
                            // matching column. The TableName tags are added afterwards, so they
                            // survive.
                            List<string> x = row.Keys.Except(tablePA8002).ToList();
                            foreach (string s in x)
                            {
                                row.Remove(s);
                            }
                        }
                        

                        // Main rows carry SequenceSub "0". Their key behavior rows share the same
                        // QualificationID and Sequence but have a non-zero SequenceSub.
                        IEnumerable<Dictionary<string, object>> mainSeq = DataQual.Where(a => a["SequenceSub"].ToString() == "0");



                        if (mainSeq.Count() > 0)
                        {

                            decimal totalScore = 0;

                            foreach (Dictionary<string, object> row in mainSeq)
                            {
                                row["TableName"] = "8002";
                                decimal Score = 0;
                                string appScore = string.Empty;
                                IEnumerable<Dictionary<string, object>> detailSeq = DataQual.Where(x=>x["QualificationID"].ToString()==
                                    row["QualificationID"].ToString() && x["Sequence"].ToString() ==
                                    row["Sequence"].ToString() && x["SequenceSub"].ToString()!="0");
                                foreach (Dictionary<string, object> details in detailSeq)
                                {
                                    details["TableName"] = "8002";
                                    appScore=details["Appraiser"].ToString();
                                    decimal tmp = 0;
                                    decimal.TryParse(appScore, out tmp);
                                    Score += tmp;
                                }
                                row["Score"] = Score;
                                decimal weight = 0;
                                decimal.TryParse(row["Weight"].ToString(), out weight);
                                decimal appScoreTot = 0;
                                decimal.TryParse(row["Appraiser"].ToString(), out appScoreTot);
                                // The stored Score is the main row's own Appraiser value times its
                                // Weight, rounded to 2 places, while the total adds the unrounded
                                // product. Example: Appraiser 4 and Weight 2 give a Score of 8.00.
                                row["Score"] = Math.Round(appScoreTot * weight, 2);
                                totalScore += (appScoreTot * weight);

                            }

                            // The sum is divided by the number of main rows, not by the sum of
                            // weights; the check above rules out division by zero. Example:
                            // products 8 and 6 give (8 + 6) / 2 = 7.00.
                            decimal total = Math.Round((totalScore / mainSeq.Count()), 2);                           

                            DataHeader["TotalScore"] = total;
                            DataHeader["TableName"] = "8001";
                        }
                    }
                }
              
            }

            catch (Exception ex)
            {
                result.success = false;
                msg.type = MessageType.Error;
                msg.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }

            List<Dictionary<string, object>> data= new List<Dictionary<string, object>>();
            if (DataHeader!= null)
                data.Add(DataHeader);
            if(DataQual!= null)
                data.AddRange(DataQual);
            
            result.data = JSONHelper.objectToJson(data);

            return result;
        }

        /// <summary>
        /// Replaces all PHRPA8002 rows of one assessment header within its own transaction. It
        /// deletes the rows matching the header's period, employee and Sequence, then inserts
        /// DataDetail. Before the insert, rows are sorted by numeric Sequence, given EmployeeID and
        /// HeaderSequence from the header, have decimal columns defaulted to 0 and have the audit
        /// fields stamped. Failures roll back and set Message to Error with the innermost text.
        /// </summary>
        public void SaveDetailAssessment(Dictionary<string, object> DataHeader, List<Dictionary<string, object>> DataDetail, UserData User, ref SolreraMessage Message)
        {
            try
            {
                List<WhereClause> where = new List<WhereClause>();

                ((DatabaseBase)db).EnableTransaction = true;
                ((DatabaseBase)db).Database.BeginTransaction();
                SolreraDataTable dataTable = new SolreraDataTable(db, "PHRPA8002");
                where.Clear();
                where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["StartDate"].ToString() });
                where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EndDate"].ToString() });
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["EmployeeID"].ToString() });
                where.Add(new WhereClause() { FieldName = "HeaderSequence", Operator = WhereClauseOperator.Equal, TargetValue = DataHeader["Sequence"].ToString() });
                IEnumerable<Dictionary<string, object>> PA8002 = db.GetData("PHRPA8002", where);

                dataTable.FieldStructure = db.GetTableStructure("PHRPA8002").ToList();
                dataTable.DeleteDataRows = PA8002.ToList();
                dataTable.Save();

                List<TableStructure> stru = dataTable.FieldStructure = db.GetTableStructure("PHRPA8002").ToList();



                foreach (TableStructure st in stru.Where(a => a.FieldDataType == DataType.Decimal))
                {
                    foreach (Dictionary<string, object> row in DataDetail)
                    {
                        if (row.ContainsKey(st.FieldName))
                        {
                            string value = row[st.FieldName].ToString();
                            if (value == null || value == "") row[st.FieldName] = 0;
                        }
                        else
                            row.Add(st.FieldName, 0);
                    }
                }


                // Unlike saveDataDetail, Sequence values are kept as given; sorting only fixes the
                // order of insertion.
                DataDetail = DataDetail.OrderBy(a => decimal.Parse(a["Sequence"].ToString())).ToList();
                foreach (Dictionary<string, object> row in DataDetail)
                {                    
                    if (row.ContainsKey("EmployeeID")) row.Remove("EmployeeID");
                    if (row.ContainsKey("HeaderSequence")) row.Remove("HeaderSequence");                    
                    if (row.ContainsKey("AppraisalType")) row.Remove("AppraisalType");
                    row.Add("EmployeeID", DataHeader["EmployeeID"].ToString());
                    row.Add("HeaderSequence", DataHeader["Sequence"].ToString());

                    // CreateBy and CreateDate are filled only when blank, and ChangeBy and
                    // ChangeDate are always refreshed, as in saveDataDetail.
                    if (row.ContainsKey("CreateBy")) if (row["CreateBy"].ToString() == "" || row["CreateBy"].ToString() == null) row["CreateBy"] = User.UserName;
                    if (row.ContainsKey("CreateDate")) if (row["CreateDate"].ToString() == "" || row["CreateDate"].ToString() == null) row["CreateDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                    if (row.ContainsKey("ChangeBy")) row["ChangeBy"] = User.UserName;
                    if (row.ContainsKey("ChangeDate")) row["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                }
                dataTable.FieldStructure = db.GetTableStructure("PHRPA8002").ToList();
                ((List<Dictionary<string, object>>)dataTable.DeleteDataRows).Clear();
                dataTable.NewDataRows = DataDetail.ToList();
                dataTable.Save();
                ((DatabaseBase)db).Database.CommitTransaction();
            }
            catch (Exception ex)
            {
                ((DatabaseBase)db).Database.RollBackTransaction();
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
            }
        }

        /// <summary>
        /// Builds one default PHRPA0048 appraiser row for an employee from PCMEPOMRECAP. VarChar
        /// columns start as "" and numeric columns as 0. The row is then set to App1 of type DS,
        /// with AppraisalD from DirectSupervisor1, Sequence 1 and an empty HeaderSequence. With no
        /// PCMEPOMRECAP row, the JSON is of an empty dictionary.
        /// </summary>
        public SolreraResult GetDefaultAppraiser(string EmployeeID, string StartDate, string EndDate, string AppraisalType)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            Dictionary<string, object> ret = new Dictionary<string, object>();

            result.success = true;
            try
            {
                List<Dictionary<string, object>> wIssues = new List<Dictionary<string, object>>();
                List<WhereClause> where = new List<WhereClause>();
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                IEnumerable<Dictionary<string, object>> data = db.GetData("PCMEPOMRECAP", where);

                if (data != null)
                {
                    if (data.Count() > 0)
                    {

                        List<TableStructure> structures = db.GetTableStructure("PHRPA0048").ToList();

                        foreach (TableStructure stru in structures)
                        {
                            if (stru.FieldDataType == DataType.VarChar)
                                ret[stru.FieldName] = "";

                            if (stru.FieldDataType == DataType.Decimal || stru.FieldDataType == DataType.Int || stru.FieldDataType == DataType.Numeric)
                                ret[stru.FieldName] = 0;
                        }
                        ret["EmployeeID"] = EmployeeID;
                        ret["AppraisalType"] = AppraisalType;

                        ret["AppraiserNo"] = "App1";
                        ret["AppraiserType"] = "DS";
                        ret["AppraisalD"] = data.FirstOrDefault()["DirectSupervisor1"].ToString();
                        ret["Sequence"] = 1;
                        ret["HeaderSequence"] = "";
                        // With both weights at 100, this single appraiser carries the full weight
                        // in CalculatePMS, which divides each weight by 100.
                        ret["KPIWeight"] = "100";
                        ret["QualificationWeight"] = "100";
                    }
                }                
            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
                result.message = Message;
                result.success = false;
            }
            result.data = JSONHelper.objectToJson(ret);
            return result;
        }

        /// <summary>
        /// Returns in result.data the KPI group linked to a K object as of StartDate. That is the
        /// RelationshipObject of the first valid PHROM0002 row with relationship directory B, type
        /// 001 and class KG. data stays unset when there is none.
        /// </summary>
        public SolreraResult GetKPIGroup(string ObjectID, string StartDate)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            result.success = true;

            try
            {
                List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                List<WhereClause> where = new List<WhereClause>();
                where.Clear();

                where.Add(new WhereClause() { FieldName = "StartDate", Operator = WhereClauseOperator.LessEqual, TargetValue = StartDate });
                where.Add(new WhereClause() { FieldName = "EndDate", Operator = WhereClauseOperator.GreaterEqual, TargetValue = StartDate });
                where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = ObjectID });
                where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "K" });
                where.Add(new WhereClause() { FieldName = "RelationshipDirectory", Operator = WhereClauseOperator.Equal, TargetValue = "B" });
                where.Add(new WhereClause() { FieldName = "RelationshipType", Operator = WhereClauseOperator.Equal, TargetValue = "001" });
                where.Add(new WhereClause() { FieldName = "RelationshipClass", Operator = WhereClauseOperator.Equal, TargetValue = "KG" });
                IEnumerable<Dictionary<string, object>> data = db.GetData("PHROM0002", where);

                if (data != null)
                {
                    if (data.Count() > 0)
                    {
                        // Only the first matching relationship is used when several are valid on
                        // that date.
                        result.data = data.FirstOrDefault()["RelationshipObject"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.InnerException == null ? ex.InnerException.Message : ex.InnerException.InnerException.Message;
                result.message = Message;
                result.success = false;
            }

            return result;
        }

        /// <summary>
        /// Copies rows into TableName one insert at a time. Each row starts from a template of the
        /// table's VarChar columns as "" and numeric columns as 0, takes matching values from the
        /// input row and then applies table-specific mappings. It stops at the first failed insert
        /// and returns that message.
        /// </summary>
        public SolreraResult SaveToMD(string TableName, List<Dictionary<string, object>> DataDetail, string Token)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            result.success = true;

            try
            {
                Dictionary<string, object> ret = new Dictionary<string, object>();
                List<TableStructure> structures = db.GetTableStructure(TableName).ToList();
                foreach (TableStructure stru in structures)
                {
                    if (stru.FieldDataType == DataType.VarChar)
                        ret[stru.FieldName] = "";

                    if (stru.FieldDataType == DataType.Decimal || stru.FieldDataType == DataType.Int || stru.FieldDataType == DataType.Numeric)
                        ret[stru.FieldName] = 0;
                }

                foreach (Dictionary<string, object> data in DataDetail)
                {
                    List<Dictionary<string, object>> dt = new List<Dictionary<string, object>>();

                    Dictionary<string, object> tmp = new Dictionary<string, object>();

                    // Only template columns are copied, so input keys that are not VarChar or
                    // numeric columns of the table are dropped.
                    foreach (KeyValuePair<string, object> row in ret)
                    {
                        if (data.ContainsKey(row.Key))
                            tmp[row.Key] = data[row.Key];
                        else
                            tmp[row.Key] = row.Value;
                    }

                    // For PHRPA0045, TargetProficiency is stored as Proficiency.
                    if (TableName == "PHRPA0045")
                        tmp["Proficiency"] = data["TargetProficiency"].ToString();
                    else if(TableName=="PHRPA0029")
                    {
                        // For PHRPA0029, Period holds the first four characters of AppraisalDate,
                        // or "" when that date is empty. The stored weights and scores come from
                        // the appraisal header's total weights and adjusted values.
                        if (data["AppraisalDate"].ToString() != "")
                            tmp["Period"] = data["AppraisalDate"].ToString().Substring(0,4);
                        else
                            tmp["Period"] = "";
                        tmp["KPIWeight"] = data["KPITotalWeight"];
                        tmp["QualificationWeight"] = data["QualTotalWeight"];
                        tmp["KPIScore"] =data["AdjustedKPI"];
                        tmp["QualScore"] = data["AdjustedCompetency"];
                        tmp["FinalScore"] = data["AdjustedScore"];
                        tmp["IndexScore"] = data["AdjustedIndex"];
                    }

                    dt.Add(tmp);
                    // Rows are saved one by one without a transaction opened here, so rows
                    // inserted before a failure are not undone by this method.
                    Message = saveData(TableName, dt, ActionSave.Insert, Token);
                    if (Message.type != MessageType.Valid)
                    {
                        result.success = false;
                        result.message = Message;
                        return result;
                    }

                }
            }
            catch (Exception)
            {
                result.success = false;
                Message.type = MessageType.Error;
                result.message = Message;
            }
            return result;
        }

        /// <summary>
        /// Builds the default qualification tree for an appraisal from the employee's PHRPA0002 row
        /// that covers the whole period. It takes the qualifications that PHROM0008 links to the
        /// position. If there are none, it takes those of the job, and if still none, those of the
        /// appraisal object that the job points to through PHROM0018. Each becomes a main row with
        /// Sequence 1..n, SequenceSub "0" and Target 1, with its key behaviors as children.
        /// </summary>
        public SolreraResult GetQualificationDefaulORM(string EmployeeID, string HeaderSequence, string AppraisalType, string StartDate, string EndDate)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            List<Dictionary<string, object>> ListObject = new List<Dictionary<string, object>>();
            Message.type = MessageType.Valid;
            result.success = true;
            try
            {
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                IEnumerable<Dictionary<string, object>> EmployeeObject = db.GetData("PHRPA0002", where);

                where.Clear();
                where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "Q" });
                IEnumerable<Dictionary<string, object>> AllQualification = db.GetData("PHROM0001", where);
                // A row counts as valid when it starts on or before StartDate and ends on or after
                // EndDate, so it must cover the entire period. The dates are compared as strings,
                // which orders them correctly when both sides use the same fixed-width digit
                // format.
                AllQualification = AllQualification.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);

                if (EmployeeObject.Count() > 0)
                {
                    EmployeeObject = EmployeeObject.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                    if (EmployeeObject.Count() > 0)
                    {
                        Dictionary<string, object> employee = EmployeeObject.FirstOrDefault();
                        string Position= employee["Position"].ToString();
                        string Job= employee["Job"].ToString();
                        string Appraisal = string.Empty;
                        if (!string.IsNullOrEmpty(Position))
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Position });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "P" });
                            IEnumerable<Dictionary<string, object>> QualPosition = db.GetData("PHROM0008", where);
                            if (QualPosition.Count() > 0)
                            {
                                QualPosition = QualPosition.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (QualPosition.Count() > 0)
                                {
                                    int i = 1;
                                    foreach (Dictionary<string, object> qKey in QualPosition)
                                    {
                                        string Qualification = qKey["Qualification"].ToString();
                                        Dictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("EmployeeID", EmployeeID);
                                        data.Add("HeaderSequence", HeaderSequence);
                                        data.Add("Sequence", i);
                                        data.Add("AppraisalType", AppraisalType);
                                        data.Add("QualificationID", Qualification);
                                        // The description needs the qualification to be among the
                                        // Q objects covering the period. Otherwise FirstOrDefault
                                        // yields null, the indexer throws, and the catch ends the
                                        // whole build.
                                        string Description = (AllQualification.Where(a => a["ObjectID"].ToString() == Qualification).FirstOrDefault())["ObjectDescription"].ToString();
                                        data.Add("Description", Description);
                                        data.Add("SequenceSub", "0");
                                        data.Add("Weight", qKey["Weight"].ToString());
                                        data.Add("leaf", false);
                                        data.Add("Target", 1);

                                        // Message is passed by reference, so an error in the key
                                        // lookup is written there while the loop goes on.
                                        // result.message is set only by this method's own catch.
                                        data.Add("children", GetQualificationKeyData("PHRPA0051", Qualification, data, ref Message));
                                        data.Add("expanded", true);
                                        ListObject.Add(data);
                                        i++;
                                    }
                                    result.data = JSONHelper.objectToJson(ListObject);
                                }
                            }
                        }
                        // The job is tried only when the position gave no rows. Its PHROM0018
                        // appraisal is looked up whenever this branch runs, and is used only if
                        // the job also gave nothing.
                        if (!string.IsNullOrEmpty(Job) && ListObject.Count() == 0)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Job });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                            IEnumerable<Dictionary<string, object>> QualJ = db.GetData("PHROM0008", where);
                            if (QualJ.Count() > 0)
                            {
                                QualJ = QualJ.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (QualJ.Count() > 0)
                                {
                                    int i = 1;
                                    foreach (Dictionary<string, object> qKey in QualJ)
                                    {
                                        string Qualification = qKey["Qualification"].ToString();
                                        Dictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("EmployeeID", EmployeeID);
                                        data.Add("HeaderSequence", HeaderSequence);
                                        data.Add("Sequence", i);
                                        data.Add("AppraisalType", AppraisalType);
                                        data.Add("QualificationID", Qualification);
                                        string Description = (AllQualification.Where(a => a["ObjectID"].ToString() == Qualification).FirstOrDefault())["ObjectDescription"].ToString();
                                        data.Add("Description", Description);
                                        data.Add("SequenceSub", "0");
                                        data.Add("Weight", qKey["Weight"].ToString());
                                        data.Add("leaf", false);
                                        data.Add("Target", 1);

                                        data.Add("children", GetQualificationKeyData("PHRPA0051", Qualification, data, ref Message));
                                        data.Add("expanded", true);
                                        ListObject.Add(data);
                                        i++;
                                    }
                                    result.data = JSONHelper.objectToJson(ListObject);
                                }
                            }


                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Job });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                            IEnumerable<Dictionary<string, object>> AppraisalJ = db.GetData("PHROM0018", where);
                            if (AppraisalJ.Count() > 0)
                            {
                                AppraisalJ = AppraisalJ.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (AppraisalJ.Count() > 0)
                                {
                                    Appraisal = AppraisalJ.FirstOrDefault()["AppraisalID"].ToString();
                                }
                            }

                        }

                        if (!string.IsNullOrEmpty(Appraisal) && ListObject.Count() == 0)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Appraisal });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "AP" });
                            // The same filter, ObjectID equal to the appraisal and ObjectClass AP,
                            // serves both the PHROM0001 existence check and the PHROM0008
                            // qualification read below.
                            IEnumerable<Dictionary<string, object>> AllAppraisal = db.GetData("PHROM0001", where);
                            if (AllAppraisal.Count() > 0)
                            {
                                AllAppraisal = AllAppraisal.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (AllAppraisal.Count() > 0)
                                {
                                    IEnumerable<Dictionary<string, object>> QualAP = db.GetData("PHROM0008", where);
                                    if (QualAP.Count() > 0)
                                    {
                                        QualAP = QualAP.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                        if (QualAP.Count() > 0)
                                        {
                                            int i = 1;
                                            foreach (Dictionary<string, object> qKey in QualAP)
                                            {
                                                string Qualification = qKey["Qualification"].ToString();
                                                Dictionary<string, object> data = new Dictionary<string, object>();
                                                data.Add("EmployeeID", EmployeeID);
                                                data.Add("HeaderSequence", HeaderSequence);
                                                data.Add("Sequence", i);
                                                data.Add("AppraisalType", AppraisalType);
                                                data.Add("QualificationID", Qualification);
                                                string Description = (AllQualification.Where(a => a["ObjectID"].ToString() == Qualification).FirstOrDefault())["ObjectDescription"].ToString();
                                                data.Add("Description", Description);
                                                data.Add("SequenceSub", "0");
                                                data.Add("Weight", qKey["Weight"].ToString());
                                                data.Add("leaf", false);
                                                data.Add("Target", 1);

                                                data.Add("children", GetQualificationKeyData("PHRPA0051", Qualification, data, ref Message));
                                                data.Add("expanded", true);
                                                ListObject.Add(data);
                                                i++;
                                            }
                                            result.data = JSONHelper.objectToJson(ListObject);
                                        }
                                    }

                                }

                            }

                        }
                    }
                } 
            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                result.success = false;
                result.message = Message;
            }

            return result;
        }

        /// <summary>
        /// Builds the default KPI tree in the same way as the qualification tree, from PHROM0007
        /// links of the position, then the job, then the job's appraisal object, each covering the
        /// whole period. Each KPI becomes a main row with IsSubKPI "0", SequenceSubKPI "0" and
        /// Sequence 1..n. It gets five placeholder sub-KPI children scored from 5 down to 1.
        /// </summary>
        public SolreraResult GetKPIDefaultORM(string EmployeeID, string HeaderSequence, string AppraisalType, string StartDate, string EndDate)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            List<Dictionary<string, object>> ListObject = new List<Dictionary<string, object>>();
            Message.type = MessageType.Valid;
            result.success = true;
            try
            {
                where.Clear();
                where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = EmployeeID });
                IEnumerable<Dictionary<string, object>> EmployeeObject = db.GetData("PHRPA0002", where);

                where.Clear();
                where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "K" });
                IEnumerable<Dictionary<string, object>> AllKPI = db.GetData("PHROM0001", where);
                AllKPI = AllKPI.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);

                if (EmployeeObject.Count() > 0)
                {
                    EmployeeObject = EmployeeObject.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                    if (EmployeeObject.Count() > 0)
                    {
                        Dictionary<string, object> employee = EmployeeObject.FirstOrDefault();
                        string Position= employee["Position"].ToString();
                        string Job= employee["Job"].ToString();
                        string Appraisal = string.Empty;
                        if (!string.IsNullOrEmpty(Position))
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Position });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "P" });
                            IEnumerable<Dictionary<string, object>> KPIPosition = db.GetData("PHROM0007", where);
                            if (KPIPosition.Count() > 0)
                            {
                                KPIPosition = KPIPosition.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (KPIPosition.Count() > 0)
                                {
                                    int i = 1;
                                    foreach (Dictionary<string, object> qKey in KPIPosition)
                                    {
                                        string KPI = qKey["KPI"].ToString();
                                        Dictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("EmployeeID", EmployeeID);
                                        data.Add("HeaderSequence", HeaderSequence);
                                        data.Add("Sequence", i);
                                        data.Add("AppraisalType", AppraisalType);
                                        data.Add("KPI", KPI);
                                        string Description = (AllKPI.Where(a => a["ObjectID"].ToString() == KPI).FirstOrDefault())["ObjectDescription"].ToString();
                                        data.Add("ObjectDescription", Description);
                                        data.Add("SequenceSubKPI", "0");
                                        data.Add("Weight", qKey["Weight"].ToString());
                                        data.Add("leaf", false);
                                        data.Add("Target", 1);
                                        data.Add("expanded", true);
                                        data.Add("IsSubKPI", "0");

                                        List<Dictionary<string, object>>  listChild = new List<Dictionary<string, object>>();


                                        // Children are created counting down, so SequenceSubKPI
                                        // and ScoreC both run 5, 4, 3, 2, 1 in list order. Each
                                        // child shares its parent's Sequence, with Weight 0 and an
                                        // empty SubKPIDescription.
                                        for (int ii = 5; ii > 0; ii--)
                                        {
                                            Dictionary<string, object> child = new Dictionary<string, object>();
                                            child.Add("EmployeeID", EmployeeID);
                                            child.Add("AppraisalType", AppraisalType);
                                            child.Add("KPI", KPI);                                            
                                            child.Add("Sequence", i);
                                            child.Add("SubKPIDescription", "");
                                            child.Add("HeaderSequence", HeaderSequence);
                                            child.Add("SequenceSubKPI", ii);
                                            child.Add("IsSubKPI", "1");
                                            child.Add("leaf", true);                                           
                                            child.Add("Target", 1);
                                            child.Add("ScoreC", ii);
                                            child.Add("Weight", 0);
                                            child.Add("ObjectDescription", Description);
                                            listChild.Add(child);
                                        }


                                        data.Add("children", listChild);
                                        ListObject.Add(data);
                                        i++;
                                    }
                                    result.data = JSONHelper.objectToJson(ListObject);
                                }
                            }
                        }
                        // The job path repeats the position path with ObjectClass J, and also
                        // records the job's appraisal object for the last fallback.
                        if (!string.IsNullOrEmpty(Job) && ListObject.Count() == 0)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Job });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                            IEnumerable<Dictionary<string, object>> KPIJ = db.GetData("PHROM0007", where);
                            if (KPIJ.Count() > 0)
                            {
                                KPIJ = KPIJ.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (KPIJ.Count() > 0)
                                {
                                    int i = 1;
                                    foreach (Dictionary<string, object> qKey in KPIJ)
                                    {
                                        string KPI = qKey["KPI"].ToString();
                                        Dictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("EmployeeID", EmployeeID);
                                        data.Add("HeaderSequence", HeaderSequence);
                                        data.Add("Sequence", i);
                                        data.Add("AppraisalType", AppraisalType);
                                        data.Add("KPI", KPI);
                                        string Description = (AllKPI.Where(a => a["ObjectID"].ToString() == KPI).FirstOrDefault())["ObjectDescription"].ToString();
                                        data.Add("ObjectDescription", Description);
                                        data.Add("SequenceSubKPI", "0");
                                        data.Add("Weight", qKey["Weight"].ToString());
                                        data.Add("leaf", false);
                                        data.Add("Target", 1);
                                        data.Add("expanded", true);
                                        data.Add("IsSubKPI", "0");

                                        List<Dictionary<string, object>>  listChild = new List<Dictionary<string, object>>();


                                        for (int ii = 5; ii > 0; ii--)
                                        {
                                            Dictionary<string, object> child = new Dictionary<string, object>();
                                            child.Add("EmployeeID", EmployeeID);
                                            child.Add("AppraisalType", AppraisalType);
                                            child.Add("KPI", KPI);
                                            child.Add("Sequence", i);
                                            child.Add("SubKPIDescription", "");
                                            child.Add("HeaderSequence", HeaderSequence);
                                            child.Add("SequenceSubKPI", ii);
                                            child.Add("IsSubKPI", "1");
                                            child.Add("leaf", true);
                                            child.Add("Target", 1);
                                            child.Add("ScoreC", ii);
                                            child.Add("Weight", 0);
                                            child.Add("ObjectDescription", Description);
                                            listChild.Add(child);
                                        }

                                        data.Add("children", listChild);



                                        ListObject.Add(data);
                                        i++;
                                    }
                                    result.data = JSONHelper.objectToJson(ListObject);
                                }
                            }


                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Job });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "J" });
                            IEnumerable<Dictionary<string, object>> AppraisalJ = db.GetData("PHROM0018", where);
                            if (AppraisalJ.Count() > 0)
                            {
                                AppraisalJ = AppraisalJ.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (AppraisalJ.Count() > 0)
                                {
                                    Appraisal = AppraisalJ.FirstOrDefault()["AppraisalID"].ToString();
                                }
                            }

                        }

                        if (!string.IsNullOrEmpty(Appraisal) && ListObject.Count() == 0)
                        {
                            where.Clear();
                            where.Add(new WhereClause() { FieldName = "ObjectID", Operator = WhereClauseOperator.Equal, TargetValue = Appraisal });
                            where.Add(new WhereClause() { FieldName = "ObjectClass", Operator = WhereClauseOperator.Equal, TargetValue = "AP" });
                            IEnumerable<Dictionary<string, object>> AllAppraisal = db.GetData("PHROM0001", where);
                            if (AllAppraisal.Count() > 0)
                            {
                                AllAppraisal = AllAppraisal.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                if (AllAppraisal.Count() > 0)
                                {
                                    // KPIs of the appraisal object are read from PHROM0007 with
                                    // the AP filter, the same filter that confirmed the object
                                    // exists.
                                    IEnumerable<Dictionary<string, object>> KPIAP = db.GetData("PHROM0007", where);
                                    if (KPIAP.Count() > 0)
                                    {
                                        KPIAP = KPIAP.Where(a => a["StartDate"].ToString().CompareTo(StartDate) <= 0 && a["EndDate"].ToString().CompareTo(EndDate) >= 0);
                                        if (KPIAP.Count() > 0)
                                        {
                                            int i = 1;
                                            foreach (Dictionary<string, object> qKey in KPIAP)
                                            {
                                                string KPI = qKey["KPI"].ToString();
                                                Dictionary<string, object> data = new Dictionary<string, object>();
                                                data.Add("EmployeeID", EmployeeID);
                                                data.Add("HeaderSequence", HeaderSequence);
                                                data.Add("Sequence", i);
                                                data.Add("AppraisalType", AppraisalType);
                                                data.Add("KPI", KPI);
                                                string Description = (AllKPI.Where(a => a["ObjectID"].ToString() == KPI).FirstOrDefault())["ObjectDescription"].ToString();
                                                data.Add("ObjectDescription", Description);
                                                data.Add("SequenceSubKPI", "0");
                                                data.Add("Weight", qKey["Weight"].ToString());
                                                data.Add("leaf", false);
                                                data.Add("Target", 1);
                                                data.Add("expanded", true);
                                                data.Add("IsSubKPI", "0");

                                                

                                                List<Dictionary<string, object>>  listChild = new List<Dictionary<string, object>>();


                                                for (int ii = 5; ii > 0; ii--)
                                                {
                                                    Dictionary<string, object> child = new Dictionary<string, object>();
                                                    child.Add("EmployeeID", EmployeeID);
                                                    child.Add("AppraisalType", AppraisalType);
                                                    child.Add("KPI", KPI);
                                                    child.Add("Sequence", i);
                                                    child.Add("SubKPIDescription", "");
                                                    child.Add("HeaderSequence", HeaderSequence);
                                                    child.Add("SequenceSubKPI", ii);
                                                    child.Add("IsSubKPI", "1");
                                                    child.Add("leaf", true);
                                                    child.Add("Target", 1);
                                                    child.Add("ScoreC", ii);
                                                    child.Add("Weight", 0);
                                                    child.Add("ObjectDescription", Description);
                                                    listChild.Add(child);
                                                }

                                                data.Add("children", listChild);




                                                ListObject.Add(data);
                                                i++;
                                            }
                                            result.data = JSONHelper.objectToJson(ListObject);
                                        }
                                    }

                                }

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.type = MessageType.Error;
                Message.text = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                result.success = false;
                result.message = Message;
            }

            return result;
        }


        /// <summary>
        /// Inserts one talent row built from an assessment header. It reads three
        /// ASSESSMENTCODEFORTALENT parameter rows, sequences 1, 2 and 3, whose Value2 gives the
        /// tools, action status and analysis. It settles the header's Sequence and, for PHRPA9045,
        /// copies the period, employee, sequence, talent action, assessment date, total score,
        /// notes and audit fields. Any exception returns success false with an Error message and no
        /// text.
        /// </summary>
        public SolreraResult SaveTalentAction(string TableName, Dictionary<string, object> DataHeader, string Token)
        {
            SolreraResult result = new SolreraResult();
            SolreraMessage Message = new SolreraMessage();
            List<WhereClause> where = new List<WhereClause>();
            UserData User = UserData.GetByToken(Token);
            result.success = true;
            try
            {
                Dictionary<string, object> ret = new Dictionary<string, object>();
                List<TableStructure> structures = db.GetTableStructure(TableName).ToList();
                foreach (TableStructure st in structures)
                {
                    if (st.FieldDataType == DataType.VarChar)
                        ret[st.FieldName] = "";

                    if (st.FieldDataType == DataType.Decimal || st.FieldDataType == DataType.Int || st.FieldDataType == DataType.Numeric)
                        ret[st.FieldName] = 0;
                }

                where.Clear();
                where.Add(new WhereClause() { FieldName = "Parameter", Operator = WhereClauseOperator.Equal, TargetValue = "ASSESSMENTCODEFORTALENT" });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = "1" });
                IEnumerable<Dictionary<string, object>> tools = db.GetData("PCMEPGENPARAM", where);

                // Each of the three parameter rows must exist. Otherwise FirstOrDefault yields
                // null and reading Value2 throws into the catch.
                string talenttools = tools.FirstOrDefault()["Value2"].ToString();

                where.Clear();
                where.Add(new WhereClause() { FieldName = "Parameter", Operator = WhereClauseOperator.Equal, TargetValue = "ASSESSMENTCODEFORTALENT" });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = "2" });
                IEnumerable<Dictionary<string, object>> action = db.GetData("PCMEPGENPARAM", where);

                string talentAction = action.FirstOrDefault()["Value2"].ToString();

                where.Clear();
                where.Add(new WhereClause() { FieldName = "Parameter", Operator = WhereClauseOperator.Equal, TargetValue = "ASSESSMENTCODEFORTALENT" });
                where.Add(new WhereClause() { FieldName = "Sequence", Operator = WhereClauseOperator.Equal, TargetValue = "3" });
                IEnumerable<Dictionary<string, object>> score = db.GetData("PCMEPGENPARAM", where);
                string scr = score.FirstOrDefault()["Value2"].ToString();

                List<Dictionary<string, object>> ListObject = new List<Dictionary<string, object>>();

                Dictionary<string, object> data = new Dictionary<string, object>();


                string nextSeq = "1";
                string Seq = (string)DataHeader["Sequence"];
                string employeeId = (string)DataHeader["EmployeeID"];
                // An empty Sequence takes one above the highest PHRPA9045 sequence of the
                // employee. When called from SaveAssessment, the sequence is already filled in and
                // is kept.
                if (Seq == "")
                {
                    where.Clear();
                    where.Add(new WhereClause() { FieldName = "EmployeeID", Operator = WhereClauseOperator.Equal, TargetValue = employeeId });
                    IEnumerable<Dictionary<string, object>> maxSeq = db.GetData("PHRPA9045", where);
                    if (maxSeq.Count() > 0)
                    {
                        decimal bigestSeq = decimal.Parse(maxSeq.OrderByDescending(x => x["Sequence"]).First()["Sequence"].ToString());
                        nextSeq = (++bigestSeq).ToString();
                    }
                }
                else
                {
                    nextSeq = Seq;
                }

                // The sequence is written back into the caller's header dictionary.
                DataHeader["Sequence"] = nextSeq;


                // Only PHRPA9045 gets field mappings; for any other TableName, data stays empty.
                if (TableName == "PHRPA9045")
                {
                    data["StartDate"] = DataHeader["StartDate"];
                    data["EndDate"] = DataHeader["EndDate"];
                    data["EmployeeID"] = DataHeader["EmployeeID"];
                    data["Sequence"] = DataHeader["Sequence"];
                    data["TalentAction"] = DataHeader["TalentAction"];
                    data["AnalysisDate"] = DataHeader["AssessmentDate"];
                    data["Score"] = DataHeader["TotalScore"];
                    data["Notes"] = DataHeader["Notes"];
                    data["TalentActionStatus"] = talentAction;
                    data["TalentAnalysis"] = scr;
                    data["TalentTools"] = talenttools;

                    // The audit fields are stamped on DataHeader itself and then copied, so the
                    // caller's header also receives them. The copy below requires DataHeader to
                    // hold all four audit keys.
                    if (DataHeader.ContainsKey("CreateBy")) if (DataHeader["CreateBy"].ToString() == "" || DataHeader["CreateBy"].ToString() == null) DataHeader["CreateBy"] = User.UserName;
                    if (DataHeader.ContainsKey("CreateDate")) if (DataHeader["CreateDate"].ToString() == "" || DataHeader["CreateDate"].ToString() == null) DataHeader["CreateDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                    if (DataHeader.ContainsKey("ChangeBy")) DataHeader["ChangeBy"] = User.UserName;
                    if (DataHeader.ContainsKey("ChangeDate")) DataHeader["ChangeDate"] = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                    data["CreateBy"] = DataHeader["CreateBy"];
                    data["CreateDate"] = DataHeader["CreateDate"];
                    data["ChangeBy"] = DataHeader["ChangeBy"];
                    data["ChangeDate"] = DataHeader["ChangeDate"];

                }
                ListObject.Add(data);

                // Inserted through saveData on db, so when called inside SaveAssessment it joins
                // that transaction.
                Message = saveData(TableName, ListObject, ActionSave.Insert,Token);

                if (Message.type != MessageType.Valid)
                {
                    result.success = false;
                    result.message = Message;
                    return result;
                }
            }
            catch (Exception)
            {
                result.success = false;
                Message.type = MessageType.Error;
                result.message = Message;
            }
            return result;
        }
                #endregion
    }
}
