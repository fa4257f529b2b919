/*
 * Runs one appraisal from start to finish against a newly built database. It registers
 * SqlServerStandIn.Instance under the provider name that DbAccess looks up for SQLServer, then
 * rebuilds the database file named in the SolreraDataAccess section from the schema and
 * sample-data scripts. Next it drives Performance: the three default lookups supply the appraiser
 * row and the KPI and qualification rows for CalculatePMS, and the same header and rows then go to
 * saveAllData, getKPI and SaveToMD. Print reports each outcome and returns the result, so its data
 * can still be parsed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SoldeVex.PriveBex.Business.PMS;
using SoldeVex.PriveBex.Common;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;
using Stubs;

namespace SoldeVex.PriveBex.Example
{
    // Plays the host's part once: registers the SQL Server stand-in as the "System.Data.SqlClient" provider, creates a
    // fresh database from the schema and the sample data, and runs one appraisal of employee E001 through Performance.
    public static class Program
    {
        /// <summary>
        /// Passed as the token argument to CalculatePMS, saveAllData, getKPI and SaveToMD.
        /// </summary>
        private const string Token = "TOKEN-HR";

        public static void Main()
        {
            // Registration must come before any data access, because DbAccess fetches its factory
            // by this name when DatabaseType is SQLServer.
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlServerStandIn.Instance);
            DataConfigSection config = (DataConfigSection)ConfigurationManager.GetSection("SolreraDataAccess");
            // Both scripts are found under the program's output directory, and the schema runs
            // before the sample data so that the inserts find their tables.
            SqlServerStandIn.CreateDatabase(config.Database, Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql"), Path.Combine(AppContext.BaseDirectory, "sample-data.sql"));
            Performance performance = Performance.Instance;

            SolreraResult appraiser = Print("GetDefaultAppraiser", performance.GetDefaultAppraiser("E001", "20260101", "20261231", "G"));
            SolreraResult kpi = Print("GetKPIDefaultORM", performance.GetKPIDefaultORM("E001", "", "G", "20260101", "20261231"));
            SolreraResult qualification = Print("GetQualificationDefaulORM", performance.GetQualificationDefaulORM("E001", "", "G", "20260101", "20261231"));

            // The form's rows, flattened, with the appraiser's value for each KPI and level for each qualification.
            List<Dictionary<string, object>> appraisers = new List<Dictionary<string, object>> { JsonConvert.DeserializeObject<Dictionary<string, object>>(appraiser.data) };
            // The first parent gets App1Value 4 and the second gets 3, with App2Value to App5Value
            // set to 0, and each parent is followed by its children.
            IEnumerable<Dictionary<string, object>> kpis = Flatten(kpi.data, "App{0}Value", 4, 3);
            // The same flattening for qualifications, with App1Level set to 3 and 5 on the two
            // parents.
            IEnumerable<Dictionary<string, object>> qualifications = Flatten(qualification.data, "App{0}Level", 3, 5);
            // Sequence starts empty, and getKPI later receives whatever value the header holds
            // after the saves.
            Dictionary<string, object> header = new Dictionary<string, object> { { "EmployeeID", "E001" }, { "AppraisalType", "G" }, { "Sequence", "" },
                { "StartDate", "20260101" }, { "EndDate", "20261231" }, { "AppraisalDate", "20261210" } };

            // The header, KPI and qualification arguments are passed by ref, so the next line
            // reads the Calculated keys from the header as CalculatePMS leaves it.
            Print("CalculatePMS", performance.CalculatePMS(ref header, appraisers, ref kpis, ref qualifications, Token));
            Console.WriteLine("Calculated: KPI score {0}, competency score {1}, final score {2}, index {3}",
                header["CalculatedKPI"], header["CalculatedCompetency"], header["CalculatedScore"], header["CalculatedIndex"]);
            Print("saveAllData", performance.saveAllData(header, appraisers, kpis, null, qualifications, false, Token));

            SolreraMessage message = new SolreraMessage();
            // getKPI reports through the message passed by ref rather than a SolreraResult, so its
            // return value is serialized directly instead of going through Print.
            Console.WriteLine("getKPI: " + JSONHelper.objectToJson(performance.getKPI("E001", header["Sequence"].ToString(), "G", Token, ref message)));
            Print("SaveToMD PHRPA0029", performance.SaveToMD("PHRPA0029", new List<Dictionary<string, object>> { header }, Token));
        }

        private static SolreraResult Print(string call, SolreraResult result)
        {
            // A success with null data prints done, and a refusal prints message.text, so a failed
            // result must carry a message.
            Console.WriteLine(call + ": " + (result.success ? result.data ?? "done" : "refused: " + result.message.text));
            return result;
        }

        /// <summary>
        /// Turns a JSON array of parents, each holding a children array, into one flat list.
        /// values[i] is written into parent i's first appraiser field and 0 into fields 2 to 5,
        /// while children are added unchanged. Example: with field App{0}Value and values 4, 3, the
        /// first parent gets App1Value 4 and the second App1Value 3.
        /// </summary>
        private static List<Dictionary<string, object>> Flatten(string data, string field, params decimal[] values)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> parents = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data);
            for (int i = 0; i < parents.Count; i++)
            {
                for (int app = 1; app <= 5; app++)
                {
                    parents[i][string.Format(field, app)] = app == 1 ? values[i] : 0;
                }
                rows.Add(parents[i]);
                // Json.NET leaves a nested array inside Dictionary<string, object> as a JArray,
                // hence the cast; the parent keeps its own children entry.
                rows.AddRange(((JArray)parents[i]["children"]).ToObject<List<Dictionary<string, object>>>());
            }
            return rows;
        }
    }
}
