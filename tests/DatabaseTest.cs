/*
 * Base for the database tests. Its constructor maps the SQL Server provider name to the test
 * provider, rebuilds the database file that configuration names, and opens the product's
 * DatabaseBase on it. Tests then seed rows with raw SQL through Sql or SeedAppraisal, call
 * Performance, and read tables back through Rows, which uses the product's own GetData. The other
 * helpers build the row dictionaries that Performance methods take, for employee E001, appraisal
 * type G and a one-year period. Parallel test runs are turned off for the assembly because every
 * test rebuilds and uses the same database file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using Newtonsoft.Json;
using SoldeVex.PriveBex.Business.PMS;
using SoldeVex.PriveBex.Data.Access;
using Stubs;
using Xunit;
using DbParameter = SoldeVex.PriveBex.Data.Access.DbParameter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoldeVex.PriveBex.Tests
{
    // Each test starts on a fresh stand-in database made from the schema and the sample data, as the host would set it up.
    public abstract class DatabaseTest
    {
        /// <summary>
        /// Save tests expect this token's user name, hradmin, in CreateBy.
        /// </summary>
        protected const string Token = "TOKEN-HR";
        protected readonly DatabaseBase db;
        protected readonly Performance performance;

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test. Order matters:
        /// the provider has to be registered before DatabaseFactory.Create builds its DbInstance.
        /// </summary>
        protected DatabaseTest()
        {
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlServerStandIn.Instance);
            DataConfigSection config = (DataConfigSection)ConfigurationManager.GetSection("SolreraDataAccess");
            // The schema runs first and the sample data second, because CreateDatabase runs the
            // scripts in the order given.
            SqlServerStandIn.CreateDatabase(config.Database, Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql"), Path.Combine(AppContext.BaseDirectory, "sample-data.sql"));
            db = DatabaseFactory.Create();
            performance = Performance.Instance;
        }

        protected void Sql(string sql)
        {
            string message = "";
            // No parameters go in; the same empty array also fills the ref argument.
            DbParameter[] none = new DbParameter[0];
            db.Database.ExecuteToDictionary(none, ref none, sql, ref message);
            // Any text left in message fails the test and shows that text in the assertion.
            Assert.Equal("", message);
        }

        /// <summary>
        /// With no field, no clause is passed, and tests read the whole table that way; otherwise
        /// there is one Equal test of the field against the value given as a string.
        /// </summary>
        protected List<Dictionary<string, object>> Rows(string table, string field = null, string value = null)
        {
            List<WhereClause> where = new List<WhereClause>();
            if (field != null) where.Add(new WhereClause() { FieldName = field, Operator = WhereClauseOperator.Equal, TargetValue = value });
            return new List<Dictionary<string, object>>(db.GetData(table, where));
        }

        /// <summary>
        /// Newtonsoft gives whole numbers as long and nested arrays as JArray, which is why tests
        /// compare with L suffixes and cast children to JArray.
        /// </summary>
        protected static List<Dictionary<string, object>> Json(string data)
        {
            return JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data);
        }

        // An appraisal of E001 with one appraiser, a KPI with two sub-KPIs, and a qualification.
        protected void SeedAppraisal(string type, int sequence)
        {
            // For type G and sequence 1 this is "'E001', 'G', 1". It fills Sequence in PHRPA0047
            // but HeaderSequence in the detail tables, tying the details to the header.
            string key = "'E001', '" + type + "', " + sequence;
            // In PHRPA0049, SequenceSubKPI 0 is the KPI itself (IsSubKPI '0', Weight 60, ScoreC
            // 0), and 1 and 2 are its sub-KPIs with ScoreC 1 and 2. The ordering and delete tests
            // rely on these values.
            Sql("INSERT INTO PHRPA0047 (EmployeeID, AppraisalType, Sequence, StartDate, EndDate, AppraisalDate) VALUES (" + key + ", '20260101', '20261231', '20261210');"
                + "INSERT INTO PHRPA0048 (EmployeeID, AppraisalType, HeaderSequence, Sequence, AppraiserNo, AppraisalD, KPIWeight, QualificationWeight) VALUES (" + key + ", 1, 'App1', 'E900', 100, 100);"
                + "INSERT INTO PHRPA0049 (EmployeeID, AppraisalType, HeaderSequence, Sequence, SequenceSubKPI, KPI, IsSubKPI, Weight, ScoreC) VALUES"
                + " (" + key + ", 1, 0, 'K001', '0', 60, 0), (" + key + ", 1, 1, 'K001', '1', 0, 1), (" + key + ", 1, 2, 'K001', '1', 0, 2);"
                + "INSERT INTO PHRPA0051 (EmployeeID, AppraisalType, HeaderSequence, Sequence, SequenceSub, QualificationID, Weight) VALUES (" + key + ", 1, 0, 'Q001', 50);");
        }

        /// <summary>
        /// A header row with no audit or score fields; tests add those when they need them.
        /// </summary>
        protected static Dictionary<string, object> Header(string sequence)
        {
            return new Dictionary<string, object> { { "EmployeeID", "E001" }, { "AppraisalType", "G" }, { "Sequence", sequence }, { "StartDate", "20260101" }, { "EndDate", "20261231" }, { "AppraisalDate", "20261210" } };
        }

        /// <summary>
        /// Sequence is always 1, so a second appraiser needs its Sequence changed, as
        /// SaveHeaderInsertsThenUpdatesAndDetailRowsAreMerged does. AppraisalD E900 matches the
        /// seeded appraiser.
        /// </summary>
        protected static Dictionary<string, object> Appraiser(string number, decimal kpiWeight, decimal qualificationWeight)
        {
            return new Dictionary<string, object> { { "Sequence", 1 }, { "AppraiserNo", number }, { "AppraiserType", "DS" }, { "AppraisalD", "E900" }, { "KPIWeight", kpiWeight }, { "QualificationWeight", qualificationWeight } };
        }

        /// <summary>
        /// SequenceSubKPI 0 and IsSubKPI "0" make this a top-level KPI. App1Value and App2Value are
        /// the two appraisers' scores, and App3 to App5 stay zero.
        /// </summary>
        protected static Dictionary<string, object> Kpi(int sequence, string kpi, decimal weight, decimal app1, decimal app2)
        {
            return new Dictionary<string, object> { { "Sequence", sequence }, { "SequenceSubKPI", 0 }, { "KPI", kpi }, { "IsSubKPI", "0" }, { "Weight", weight },
                { "App1Value", app1 }, { "App2Value", app2 }, { "App3Value", 0 }, { "App4Value", 0 }, { "App5Value", 0 } };
        }

        /// <summary>
        /// Same shape as Kpi, but with App1Level to App5Level holding the appraisers' levels.
        /// </summary>
        protected static Dictionary<string, object> Qualification(int sequence, string id, decimal weight, decimal app1, decimal app2)
        {
            return new Dictionary<string, object> { { "Sequence", sequence }, { "SequenceSub", 0 }, { "QualificationID", id }, { "Weight", weight },
                { "App1Level", app1 }, { "App2Level", app2 }, { "App3Level", 0 }, { "App4Level", 0 }, { "App5Level", 0 } };
        }

        /// <summary>
        /// TotalScore starts at 3.5; AssessmentTotalScore expects CalculateAssessment to replace
        /// it.
        /// </summary>
        protected static Dictionary<string, object> Assessment(string sequence)
        {
            return new Dictionary<string, object> { { "EmployeeID", "E001" }, { "Sequence", sequence }, { "StartDate", "20260101" }, { "EndDate", "20261231" },
                { "AssessmentDate", "20261210" }, { "TalentAction", "PROMOTE" }, { "TotalScore", 3.5m }, { "Notes", "Ready" } };
        }

        protected static List<Dictionary<string, object>> AssessmentDetail()
        {
            // Both rows are under Sequence 1 and qualification Q001. Row 0 carries Weight 1 and
            // appraiser score 4; row 1 is a key behaviour with no Weight.
            return new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { { "Sequence", 1 }, { "SequenceSub", 0 }, { "StartDate", "20260101" }, { "EndDate", "20261231" }, { "QualificationID", "Q001" }, { "Weight", 1 }, { "Appraiser", 4 } },
                new Dictionary<string, object> { { "Sequence", 1 }, { "SequenceSub", 1 }, { "StartDate", "20260101" }, { "EndDate", "20261231" }, { "QualificationID", "Q001" }, { "KeyBehavior", "Listens before answering" }, { "Appraiser", 4 } }
            };
        }
    }
}
