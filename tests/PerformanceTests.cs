/*
 * Tests of Performance, each run on the database the base class rebuilds. Most tests seed or
 * change rows with SQL, call one Performance method for employee E001, and check its SolreraResult
 * (data decoded with Json) or rows read back through Rows. Integers read from the database or
 * decoded from JSON compare as long, hence the L suffixes. Methods taking a SolreraMessage by ref
 * get a fresh one in each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SoldeVex.PriveBex.Business.PMS;
using SoldeVex.PriveBex.Common;
using SoldeVex.PriveBex.Core.Application.Message;
using Xunit;

namespace SoldeVex.PriveBex.Tests
{
    // One test for each job of ../shared/JOBS.md, numbered as there.
    public class PerformanceTests : DatabaseTest
    {
        /// <summary>
        /// Three states of one employee: sample data alone gives STD; with Job cleared and a
        /// PHROM0006 row for J001 the result is MGR; with PHROM0006 empty it is STD again.
        /// </summary>
        [Fact]
        public void FormTypeComesFromTheDefaultFormParameter()
        {
            Assert.Equal("STD", performance.getFormType("E001", db));

            Sql("UPDATE PHRPA0002 SET Job = ''; INSERT INTO PHROM0006 (ObjectClass, ObjectID, StartDate, EndDate, FormType) VALUES ('J', 'J001', '20200101', '99991231', 'MGR');");
            Assert.Equal("MGR", performance.getFormType("E001", db));

            Sql("DELETE FROM PHROM0006;");
            Assert.Equal("STD", performance.getFormType("E001", db));
        }

        [Fact]
        public void FieldsOfTheFormJoinTheDataDictionaryWithTheFormParameters()
        {
            // The argument is one comma-separated string holding two filter conditions, then the
            // employee and the appraisal type.
            List<Dictionary<string, object>> fields = performance.GetPMSDataField("ref.LangId = 'EN',tbl.TableName = 'PHRPA0047',E001,G").ToList();

            Assert.Equal(new[] { "AppraisalDate", "AdjustedScore" }, fields.Select(a => (string)a["FieldName"]));
            // Flags come back as the strings "1" and "0", in the same field order as the names.
            Assert.Equal(new[] { "1", "0" }, fields.Select(a => (string)a["IsRequired"]));
            Assert.Equal(new[] { "0", "1" }, fields.Select(a => (string)a["IsHidden"]));
            Assert.Equal("AppraisalDate", fields[0]["HeaderTitle"]);
        }

        [Fact]
        public void TablesOfTheEmployeesForm()
        {
            // PHRPA0048 is not among the expected tables, and the order is part of the check.
            Assert.Equal(new[] { "PHRPA0047", "PHRPA0049", "PHRPA0051" }, performance.getListTableRef("G", "E001"));
        }

        [Fact]
        public void AppraiserLookUpHandsBackTheAppraisal()
        {
            SeedAppraisal("G", 1);

            SolreraResult result = performance.getDataAppraiser("E001", "G", "1", "20260101", "20261231", "0");

            Assert.Equal("20261210", (string)Assert.Single(Json(result.data))["AppraisalDate"]);

            // The look-up must still find the appraisal after Job is cleared and PHROM0007 and
            // PHROM0002 are emptied.
            Sql("UPDATE PHRPA0002 SET Job = ''; DELETE FROM PHROM0007; DELETE FROM PHROM0002;");
            Assert.Single(Json(performance.getDataAppraiser("E001", "G", "1", "20260101", "20261231", "0").data));
        }

        [Fact]
        public void DeleteRemovesTheAppraisalWithAllItsDetailTogether()
        {
            SeedAppraisal("G", 1);
            SeedAppraisal("G", 2);

            // Only appraisal 1 is deleted; appraisal 2 must survive with all its detail rows.
            Assert.True(performance.deletePerformanceData("E001", "1", "G", "20260101", "20261231").success);

            Assert.Equal(2L, Assert.Single(Rows("PHRPA0047"))["Sequence"]);
            foreach (string table in new[] { "PHRPA0048", "PHRPA0049", "PHRPA0051" })
            {
                // The detail tables are filtered on HeaderSequence, the column that SeedAppraisal
                // ties to the header.
                Assert.Empty(Rows(table, "HeaderSequence", "1"));
                Assert.NotEmpty(Rows(table, "HeaderSequence", "2"));
            }
        }

        [Fact]
        public void SaveGivesANewAppraisalTheNextSequenceWithItsDetail()
        {
            SeedAppraisal("G", 1);

            // Appraisal 1 already exists, so the new appraisal is expected to get Sequence 2, and
            // its detail rows HeaderSequence 2.
            SolreraResult result = performance.saveAllData(Header(""), new[] { Appraiser("App1", 100, 100) }, new[] { Kpi(1, "K001", 60, 4, 0), Kpi(2, "K002", 40, 3, 0) },
                null, new[] { Qualification(1, "Q001", 50, 4, 0) }, false, Token);

            // The result's message text becomes the failure text.
            Assert.True(result.success, result.message?.text);
            // CreateBy is expected to hold the user behind Token.
            Assert.Equal("hradmin", Assert.Single(Rows("PHRPA0047", "Sequence", "2"))["CreateBy"]);
            Assert.Equal("E900", Assert.Single(Rows("PHRPA0048", "HeaderSequence", "2"))["AppraisalD"]);
            Assert.Equal(new[] { "K001", "K002" }, Rows("PHRPA0049", "HeaderSequence", "2").Select(a => (string)a["KPI"]));
            Assert.Equal("Q001", Assert.Single(Rows("PHRPA0051", "HeaderSequence", "2"))["QualificationID"]);
        }

        [Fact]
        public void SaveHeaderInsertsThenUpdatesAndDetailRowsAreMerged()
        {
            UserData user = UserData.GetByToken(Token);
            SolreraMessage message = new SolreraMessage();
            Dictionary<string, object> header = Header("1");
            // Replaces the string "1" with an int.
            header["Sequence"] = 1;

            performance.saveHeader("PHRPA0047", new[] { header }, "E001", "1", "G", user, ref message);
            header["AppraisalDate"] = "20261220";
            // The same header saved a second time must update the row, with the new AppraisalDate,
            // rather than add another.
            performance.saveHeader("PHRPA0047", new[] { header }, "E001", "1", "G", user, ref message);
            performance.saveDetailData("PHRPA0049", new[] { Kpi(1, "K001", 60, 0, 0), Kpi(2, "K002", 40, 0, 0) }, "E001", "1", "G", user, ref message);
            // The second save lists only K001, now with weight 100. The single row expected
            // afterwards shows that rows missing from the new set are removed.
            performance.saveDetailData("PHRPA0049", new[] { Kpi(1, "K001", 100, 0, 0) }, "E001", "1", "G", user, ref message);
            Dictionary<string, object> second = Appraiser("App2", 50, 50);
            second["Sequence"] = 2;
            performance.saveDetailData("PHRPA0048", new[] { Appraiser("App1", 100, 100), second }, "E001", "1", "G", user, ref message);
            performance.saveDetailData("PHRPA0048", new[] { Appraiser("App1", 100, 100) }, "E001", "1", "G", user, ref message);

            Assert.Equal("20261220", Assert.Single(Rows("PHRPA0047"))["AppraisalDate"]);
            Assert.Equal(100L, Assert.Single(Rows("PHRPA0049"))["Weight"]);
            Assert.Equal("App1", Assert.Single(Rows("PHRPA0048"))["AppraiserNo"]);
        }

        [Fact]
        public void KPIsOfAnAppraisalCarryTheirDescription()
        {
            SeedAppraisal("G", 1);
            SolreraMessage message = new SolreraMessage();

            // Three rows: the KPI and its two seeded sub-KPIs, all with the same description.
            List<Dictionary<string, object>> kpis = performance.getKPI("E001", "1", "G", Token, ref message).ToList();

            Assert.Equal(3, kpis.Count);
            Assert.All(kpis, a => Assert.Equal("Recruitment lead time", a["SubKPIDescription"]));
        }

        [Fact]
        public void SubKPIsComeHighestScoreFirst()
        {
            SeedAppraisal("G", 1);
            SolreraMessage message = new SolreraMessage();

            // Only the sub-KPIs of K001 are expected, with ScoreC 2 before 1, and the KPI row's 0
            // left out.
            List<Dictionary<string, object>> subKpis = performance.getSubKPI("E001", "1", "G", "K001", "1", Token, ref message).ToList();

            Assert.Equal(new object[] { 2L, 1L }, subKpis.Select(a => a["ScoreC"]));
            Assert.All(subKpis, a => Assert.Equal(true, a["leaf"]));
        }

        [Fact]
        public void DeleteOneSubKPIThenTheWholeKPI()
        {
            SeedAppraisal("G", 1);
            SolreraMessage message = new SolreraMessage();

            // Removing SequenceSubKPI 2 leaves the KPI row 0 and sub-KPI 1.
            performance.DeleteSubKPI("PHRPA0049", "E001", "G", "1", "1", "2", ref message);
            Assert.Equal(new object[] { 0L, 1L }, Rows("PHRPA0049").Select(a => a["SequenceSubKPI"]));

            // Sub sequence 0 is the KPI row itself, and deleting it is expected to take the
            // remaining sub-KPI with it.
            performance.DeleteSubKPI("PHRPA0049", "E001", "G", "1", "1", "0", ref message);
            Assert.Empty(Rows("PHRPA0049"));
            Assert.Equal(MessageType.Valid, message.type);
        }

        [Fact]
        public void MonthsBetweenTwoDatesCountBothEnds()
        {
            // The later date comes first; January through December, counting both end months, is
            // 12.
            Assert.Equal(12, Performance.TotalMonths(new DateTime(2026, 12, 10), new DateTime(2026, 1, 1)));
        }

        [Fact]
        public void CalculationWeighsScoresByAppraiserAndParameterAndFindsTheIndex()
        {
            Dictionary<string, object> header = Header("");
            header["AdjustedScore"] = 3.5m;
            IEnumerable<Dictionary<string, object>> kpis = new[] { Kpi(1, "K001", 60, 4, 3), Kpi(2, "K002", 40, 5, 5) };
            IEnumerable<Dictionary<string, object>> qualifications = new[] { Qualification(1, "Q001", 50, 3, 4), Qualification(2, "Q002", 50, 5, 5) };

            // App1 weighs KPIs 60 and qualifications 40; App2 weighs them 40 and 60.
            SolreraResult result = performance.CalculatePMS(ref header, new[] { Appraiser("App1", 60, 40), Appraiser("App2", 40, 60) }, ref kpis, ref qualifications, Token);

            Assert.True(result.success, result.message?.text);
            // K001: 4 × 0.6 + 3 × 0.4 = 3.6.
            Assert.Equal(3.6m, kpis.First()["AppraiserScore"]);
            // K002 gives 5 × 0.6 + 5 × 0.4 = 5, and weighting by KPI weight gives 3.6 × 0.6 + 5 ×
            // 0.4 = 4.16.
            Assert.Equal(4.16m, header["KPIFinalScore"]);
            // Q001: 3 × 0.4 + 4 × 0.6 = 3.6, Q002: 5, and 3.6 × 0.5 + 5 × 0.5 = 4.3.
            Assert.Equal(4.3m, header["QualFinalScore"]);
            // The 70 is not in the inputs. The expected values fit a 70/30 split: 4.16 × 0.7 =
            // 2.912, 4.3 × 0.3 = 1.29, and their sum is 4.202.
            Assert.Equal(70m, header["KPITotalWeight"]);
            Assert.Equal(2.912m, header["CalculatedKPI"]);
            Assert.Equal(1.29m, header["CalculatedCompetency"]);
            Assert.Equal(4.202m, header["CalculatedScore"]);
            Assert.Equal("A", header["CalculatedIndex"]);
            // The adjusted score given by the caller is kept, and it is graded on its own, to B
            // where the calculated 4.202 grades A.
            Assert.Equal(3.5m, header["AdjustedScore"]);
            Assert.Equal("B", header["AdjustedIndex"]);
            Assert.Equal(7, Json(result.data).Count);
        }

        [Fact]
        public void DefaultAppraisersAreThoseOfTheGeneralAppraisal()
        {
            SeedAppraisal("G", 1);

            SolreraResult result = performance.SetDefaultAppraiser("E001", "20260101", "20261231");

            Assert.True(result.success);
            // The seeded type G appraisal's appraiser, E900, is the default.
            Assert.Equal("E900", Assert.Single(Json(result.data))["AppraisalD"]);
        }

        [Fact]
        public void DefaultKPIsAreTheKPITreeOfTheGeneralAppraisal()
        {
            SeedAppraisal("G", 1);

            SolreraResult result = performance.SetDefaultKPI("E001", "20260101", "20261231");

            Dictionary<string, object> kpi = Assert.Single(Json(result.data));
            Assert.Equal("K001", kpi["KPI"]);
            // K001 comes back as one node with the two seeded sub-KPIs as its children.
            Assert.Equal(2, ((JArray)kpi["children"]).Count);
        }

        [Fact]
        public void KeyBehavioursOfAQualificationAsDetailRows()
        {
            Dictionary<string, object> data = new Dictionary<string, object> { { "Sequence", 1 }, { "Weight", 50 } };
            SolreraMessage message = new SolreraMessage();

            List<Dictionary<string, object>> appraisal = Json(performance.GetQualificationKey("PHRPA0051", "Q001", data).data);
            List<Dictionary<string, object>> assessment = performance.GetQualificationKeyData("PHRPA8002", "Q001", data, ref message);

            // Both forms list Q001's two key behaviours in the same order; the appraisal form
            // numbers them SequenceSub 1 and 2 and copies Weight 50 as the string "50".
            Assert.Equal(new[] { "Listens before answering", "Writes clearly" }, appraisal.Select(a => (string)a["Description"]));
            Assert.Equal(new[] { "1", "2" }, appraisal.Select(a => (string)a["SequenceSub"]));
            Assert.All(appraisal, a => Assert.Equal("50", a["Weight"]));
            Assert.Equal(new[] { "Listens before answering", "Writes clearly" }, assessment.Select(a => (string)a["KeyBehavior"]));
        }

        [Fact]
        public void SaveAssessmentWritesHeaderTalentActionAndDetail()
        {
            SolreraResult result = performance.SaveAssessment(Assessment(""), AssessmentDetail(), "1", Token);

            Assert.True(result.success, result.message?.text);
            Assert.Equal("Ready", Assert.Single(Rows("PHRPA8001"))["Notes"]);
            Dictionary<string, object> talent = Assert.Single(Rows("PHRPA9045"));
            // Besides the talent action from the header, the expected status, analysis, tools and
            // creator come from the save, not from the inputs.
            Assert.Equal(new object[] { "PROMOTE", "OPEN", "ANL01", "TOOL01", "hradmin" },
                new[] { talent["TalentAction"], talent["TalentActionStatus"], talent["TalentAnalysis"], talent["TalentTools"], talent["CreateBy"] });
            Assert.Equal(2, Rows("PHRPA8002", "HeaderSequence", "1").Count);
        }

        [Fact]
        public void AssessmentTotalScore()
        {
            Dictionary<string, object> header = Assessment("1");
            List<Dictionary<string, object>> detail = AssessmentDetail();
            // With row 0's Weight raised to 2, its Score is expected to be 2 × 4 = 8, and the
            // total stays 8 because the second row has no Weight.
            detail[0]["Weight"] = 2;

            SolreraResult result = performance.CalculateAssessment(header, detail);

            Assert.True(result.success, result.message?.text);
            Assert.Equal(8m, detail[0]["Score"]);
            Assert.Equal(8m, header["TotalScore"]);
        }

        [Fact]
        public void DefaultAppraiserIsTheDirectSupervisor()
        {
            Dictionary<string, object> appraiser = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(performance.GetDefaultAppraiser("E001", "20260101", "20261231", "G").data);

            // KPIWeight is expected as the string "100", not a number.
            Assert.Equal(new object[] { "E900", "App1", "DS", "100" }, new[] { appraiser["AppraisalD"], appraiser["AppraiserNo"], appraiser["AppraiserType"], appraiser["KPIWeight"] });
        }

        [Fact]
        public void KPIGroupOfAKPI()
        {
            // The result's data is the group id itself, not JSON.
            Assert.Equal("KG01", performance.GetKPIGroup("K001", "20261210").data);
        }

        [Fact]
        public void SaveToMasterDataProficiencyAndAppraisalResult()
        {
            Dictionary<string, object> header = Header("1");
            header["KPITotalWeight"] = 70m;
            header["QualTotalWeight"] = 30m;
            header["AdjustedKPI"] = 2.9m;
            header["AdjustedCompetency"] = 1.3m;
            header["AdjustedScore"] = 4.2m;
            header["AdjustedIndex"] = "A";
            Dictionary<string, object> proficiency = new Dictionary<string, object> { { "EmployeeID", "E001" }, { "QualificationID", "Q001" }, { "StartDate", "20260101" }, { "EndDate", "99991231" }, { "TargetProficiency", "4" } };

            Assert.True(performance.SaveToMD("PHRPA0029", new List<Dictionary<string, object>> { header }, Token).success);
            Assert.True(performance.SaveToMD("PHRPA0045", new List<Dictionary<string, object>> { proficiency }, Token).success);

            Dictionary<string, object> result = Assert.Single(Rows("PHRPA0029"));
            // Expected mapping: Period is the year of the header dates, FinalScore is
            // AdjustedScore (read back as a double), IndexScore is AdjustedIndex, and KPIWeight is
            // KPITotalWeight.
            Assert.Equal(new object[] { "2026", 4.2, "A", 70L }, new[] { result["Period"], result["FinalScore"], result["IndexScore"], result["KPIWeight"] });
            // TargetProficiency "4" is expected to land in Proficiency.
            Assert.Equal("4", Assert.Single(Rows("PHRPA0045"))["Proficiency"]);
        }

        [Fact]
        public void DefaultQualificationsOfThePosition()
        {
            List<Dictionary<string, object>> qualifications = Json(performance.GetQualificationDefaulORM("E001", "", "G", "20260101", "20261231").data);

            Assert.Equal(new[] { "Communication", "Teamwork" }, qualifications.Select(a => (string)a["Description"]));
            // Communication is expected with two key-behaviour children, and Teamwork with one.
            Assert.Equal(new[] { 2, 1 }, qualifications.Select(a => ((JArray)a["children"]).Count));
        }

        [Fact]
        public void DefaultKPIsOfThePositionWithFiveLevels()
        {
            List<Dictionary<string, object>> kpis = Json(performance.GetKPIDefaultORM("E001", "", "G", "20260101", "20261231").data);

            Assert.Equal(new[] { "K001", "K002" }, kpis.Select(a => (string)a["KPI"]));
            // Each KPI carries five level children, scored 5 down to 1.
            Assert.All(kpis, a => Assert.Equal(new[] { 5, 4, 3, 2, 1 }, ((JArray)a["children"]).Select(c => (int)c["ScoreC"])));
        }
    }
}
