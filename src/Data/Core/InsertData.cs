using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Common;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Access;

namespace SoldeVex.PriveBex.Data.Core
{
    public class InsertData
    {
        private static InsertData instance = new InsertData();

        public static InsertData Instance
        {
            get { return instance; }
        }

        // Inserts or updates the rows, setting in them the audit fields that the table has:
        // CreateBy and CreateDate on insert, ChangeBy and ChangeDate always, for the token's user. They are written through
        // the caller's database, in its open transaction if it has one.
        public void SaveTableData(string table, List<Dictionary<string, object>> rows, ActionSave action, string token, ref SolreraMessage msg, IDatabase db)
        {
            try
            {
                UserData user = UserData.GetByToken(token);
                // Taken once, so every row of one call carries the same 14-digit stamp.
                string now = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
                SolreraDataTable dataTable = new SolreraDataTable(db, table);
                List<string> fields = dataTable.FieldStructure.Select(a => a.FieldName).ToList();
                foreach (Dictionary<string, object> row in rows)
                {
                    // The caller's row dictionaries are changed in place. An audit field the table
                    // lacks is never added.
                    if (action == ActionSave.Insert && fields.Contains("CreateBy")) row["CreateBy"] = user.UserName;
                    if (action == ActionSave.Insert && fields.Contains("CreateDate")) row["CreateDate"] = now;
                    if (fields.Contains("ChangeBy")) row["ChangeBy"] = user.UserName;
                    if (fields.Contains("ChangeDate")) row["ChangeDate"] = now;
                }
                // Any action other than Insert is written as an update.
                if (action == ActionSave.Insert)
                    dataTable.NewDataRows = rows;
                else
                    dataTable.UpdateDataRows = rows;
                dataTable.Save();
            }
            catch (Exception ex)
            {
                // A failure lands in msg as an Error instead of being thrown. This includes a
                // failure from Save, which has already rolled back.
                msg.type = MessageType.Error;
                msg.text = ex.Message;
            }
        }
    }
}
