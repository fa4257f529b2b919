/*
 * Tests the appraisal and assessment rules against a seeded database through the shared
 * `performance` service. Each test seeds or edits tables, calls the service, then reads the tables
 * back with `Rows` to check what was stored or left alone. Several tests force a failure, such as
 * a duplicate detail key or an unknown token, to show that nothing was written. Others check how
 * default KPIs and qualifications are looked up from job and appraisal rows. The last test checks
 * that `SolreraDataTable` writes stop at a transaction rollback.
 */
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Common;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;
using Xunit;

namespace SoldeVex.PriveBex.Tests
{
    // The rules that the jobs rest on, each on a path that the job tests don't take.
    public class RuleTests : DatabaseTest
    {
        // Job J001's appraisal AP01: where the defaults come from when neither position nor job has any.
        private const string JobAppraisal = "INSERT INTO PHROM0018 (ObjectClass, ObjectID, StartDate, EndDate, AppraisalID) VALUES ('J', 'J001', '20200101', '99991231', 'AP01');"
            + "INSERT INTO PHROM0001 (ObjectClass, ObjectID, StartDate, EndDate, ObjectDescription) VALUES ('AP', 'AP01', '20200101', '99991231', 'Officer appraisal');";

        /// <summary>
        /// An empty appraiser list is enough to refuse the calculation. On refusal the header is
        /// not given a `CalculatedScore`.
        /// </summary>
        [Fact]
        public void CalculationRefusesAnAppraisalWithNoAppraiser()
        {
            Dictionary<string, object> header = Header("");
            IEnumerable<Dictionary<string, object>> kpis = new[] { Kpi(1, "K001", 60, 4, 0) };
            IEnumerable<Dictionary<string, object>> qualifications = null;

            SolreraResult result = performance.CalculatePMS(ref header, new List<Dictionary<string, object>>(), ref kpis, ref qualifications, Token);

            Assert.False(result.success);
            Assert.Equal(MessageType.Error, result.message.type);
            Assert.Equal("The appraisal cannot be calculated: it has no appraiser.", result.message.text);
            Assert.False(header.ContainsKey("CalculatedScore"));

            Dictionary<string, object> empty = new Dictionary<string, object>();
            // An empty header is refused even with a valid appraiser, so having an appraiser does
            // not by itself let the calculation run.
            result = performance.CalculatePMS(ref empty, new[] { Appraiser("App1", 100, 100) }, ref kpis, ref qualifications, Token);
            Assert.False(result.success);
            Assert.Equal(MessageType.Error, result.message.type);
        }

        /// <summary>
        /// `Header("1")` points at the appraisal that `SeedAppraisal("G", 1)` stored. Saving
        /// updates that one header row and replaces its appraisers and KPIs with the ones passed
        /// in, so the tables end with appraiser sequences 1 and 2 and the single KPI K002.
        /// </summary>
        [Fact]
        public void SaveUpdatesAnExistingAppraisalAndReplacesTheDetailItIsGiven()
        {
            SeedAppraisal("G", 1);
            Dictionary<string, object> header = Header("1");
            header["AppraisalDate"] = "20261215";

            SolreraResult result = performance.saveAllData(header, new[] { Appraiser("App1", 100, 100), Appraiser("App2", 50, 50) }, new[] { Kpi(1, "K002", 40, 3, 0) }, null, null, false, Token);

            Assert.True(result.success);
            Assert.Equal("20261215", Assert.Single(Rows("PHRPA0047"))["AppraisalDate"]);
            Assert.Equal(new object[] { 1L, 2L }, Rows("PHRPA0048").Select(a => a["Sequence"]));
            Assert.Equal("K002", Assert.Single(Rows("PHRPA0049"))["KPI"]);
            Assert.Single(Rows("PHRPA0051"));
        }

        [Fact]
        public void SaveWhoseDetailCannotBeWrittenLeavesTheStoredAppraisalAsItWas()
        {
            SeedAppraisal("G", 1);
            // Two KPI rows with the same sequence and KPI make the detail write fail.
            IEnumerable<Dictionary<string, object>> sameKPITwice = new[] { Kpi(1, "K002", 40, 3, 0), Kpi(1, "K002", 40, 3, 0) };

            Assert.Equal(MessageType.Error, performance.saveDataDetail("PHRPA0049", sameKPITwice, "E001", "1", "G", UserData.GetByToken(Token)).type);
            // After the failed `saveDataDetail`, the three seeded KPI rows are still stored.
            Assert.Equal(3, Rows("PHRPA0049").Count);

            Dictionary<string, object> header = Header("1");
            header["AppraisalDate"] = "20261215";
            sameKPITwice = new[] { Kpi(1, "K002", 40, 3, 0), Kpi(1, "K002", 40, 3, 0) };
            // The same duplicate KPIs go into a full save that would also change the header date
            // and the appraisers.
            SolreraResult result = performance.saveAllData(header, new[] { Appraiser("App1", 100, 100), Appraiser("App2", 50, 50) }, sameKPITwice, null, null, false, Token);

            Assert.False(result.success);
            Assert.Equal("20261210", Assert.Single(Rows("PHRPA0047"))["AppraisalDate"]);
            Assert.Single(Rows("PHRPA0048"));
            Assert.Equal(3, Rows("PHRPA0049").Count);
        }

        [Fact]
        public void SaveWithAnUnknownTokenIsRefusedAndWritesNothing()
        {
            // The token matches no user. The call is refused before any header or appraiser row is
            // written.
            SolreraResult result = performance.saveAllData(Header(""), new[] { Appraiser("App1", 100, 100) }, null, null, null, false, "NO-SUCH-TOKEN");

            Assert.False(result.success);
            Assert.Equal(MessageType.Error, result.message.type);
            Assert.Empty(Rows("PHRPA0047"));
            Assert.Empty(Rows("PHRPA0048"));
        }

        /// <summary>
        /// The position is passed as empty, so the lookup starts at job J001. Each step first
        /// clears PHROM0007, so only the row inserted in that step can be returned.
        /// </summary>
        [Fact]
        public void DefaultKPIsFallBackFromPositionToJobToTheJobsAppraisal()
        {
            Sql("DELETE FROM PHROM0007; INSERT INTO PHROM0007 (ObjectClass, ObjectID, StartDate, EndDate, RelationshipClass, KPI, Weight) VALUES ('J', 'J001', '20200101', '99991231', 'K', 'K002', 100);");
            Assert.Equal(new[] { "K002" }, DefaultKPIs());

            // With no KPI row left for J001, linking J001 to appraisal AP01 through `JobAppraisal`
            // makes the lookup return AP01's K001.
            Sql("DELETE FROM PHROM0007; " + JobAppraisal + "INSERT INTO PHROM0007 (ObjectClass, ObjectID, StartDate, EndDate, RelationshipClass, KPI, Weight) VALUES ('AP', 'AP01', '20200101', '99991231', 'K', 'K001', 100);");
            Assert.Equal(new[] { "K001" }, DefaultKPIs());
        }

        [Fact]
        public void DefaultQualificationsFallBackFromPositionToJobToTheJobsAppraisal()
        {
            Sql("DELETE FROM PHROM0008; INSERT INTO PHROM0008 (ObjectClass, ObjectID, StartDate, EndDate, Qualification, Weight) VALUES ('J', 'J001', '20200101', '99991231', 'Q002', 100);");
            Assert.Equal(new[] { "Q002" }, DefaultQualifications());

            // This is the same fallback as for KPIs, but it reads qualification rows from
            // PHROM0008.
            Sql("DELETE FROM PHROM0008; " + JobAppraisal + "INSERT INTO PHROM0008 (ObjectClass, ObjectID, StartDate, EndDate, Qualification, Weight) VALUES ('AP', 'AP01', '20200101', '99991231', 'Q001', 100);");
            Assert.Equal(new[] { "Q001" }, DefaultQualifications());
        }

        [Fact]
        public void AssessmentIsUpdatedThenDeletedWithItsDetail()
        {
            // A header with an empty key creates a new assessment with two behaviour rows; its
            // third argument is "1".
            performance.SaveAssessment(Assessment(""), AssessmentDetail(), "1", Token);
            List<Dictionary<string, object>> sameBehaviourTwice = AssessmentDetail();
            // This copies the second detail item again, so the list repeats a key. The save fails,
            // and the two stored detail rows stay as they were.
            sameBehaviourTwice.Add(AssessmentDetail()[1]);
            Assert.False(performance.SaveAssessment(Assessment("1"), sameBehaviourTwice, "2", Token).success);
            Assert.Equal(2, Rows("PHRPA8002").Count);

            Dictionary<string, object> header = Assessment("1");
            header["Notes"] = "Review in June";

            // With third argument "2", the header is updated and its detail is replaced by the
            // single item given.
            Assert.True(performance.SaveAssessment(header, AssessmentDetail().Take(1).ToList(), "2", Token).success);
            Assert.Equal("Review in June", Assert.Single(Rows("PHRPA8001"))["Notes"]);
            Assert.Single(Rows("PHRPA8002"));

            // With third argument "3" and null detail, both the header and its detail rows are
            // removed.
            Assert.True(performance.SaveAssessment(Assessment("1"), null, "3", Token).success);
            Assert.Empty(Rows("PHRPA8001"));
            Assert.Empty(Rows("PHRPA8002"));
        }

        [Fact]
        public void DataTableWritesOnlyItsFieldsAndARollbackLeavesNothingWritten()
        {
            // Besides table columns, the row carries `leaf`, `children` and `Tablename`. The save
            // still succeeds, and `Proficiency` is stored.
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { { "EmployeeID", "E001" }, { "QualificationID", "Q001" }, { "StartDate", "20260101" }, { "EndDate", "99991231" },
                    { "Proficiency", "3" }, { "leaf", true }, { "children", new List<object>() }, { "Tablename", "0045" } }
            };
            db.EnableTransaction = true;
            db.Database.BeginTransaction();
            new SolreraDataTable(db, "PHRPA0045") { NewDataRows = rows }.SaveNonCommit();
            Assert.Single(Rows("PHRPA0045"));
            db.Database.RollBackTransaction();

            Assert.Empty(Rows("PHRPA0045"));
            // `Save` is called with no open transaction, and its row stays stored.
            new SolreraDataTable(db, "PHRPA0045") { NewDataRows = rows }.Save();
            Assert.Equal("3", Assert.Single(Rows("PHRPA0045"))["Proficiency"]);
        }

        private IEnumerable<string> DefaultKPIs()
        {
            // The query is for employee E001 with an empty position over 2026. The returned data
            // is parsed as JSON, and each item's KPI code is taken.
            return Json(performance.GetKPIDefaultORM("E001", "", "G", "20260101", "20261231").data).Select(a => (string)a["KPI"]);
        }

        private IEnumerable<string> DefaultQualifications()
        {
            // This works like `DefaultKPIs`, but reads `QualificationID` from the qualification
            // defaults.
            return Json(performance.GetQualificationDefaulORM("E001", "", "G", "20260101", "20261231").data).Select(a => (string)a["QualificationID"]);
        }
    }
}
