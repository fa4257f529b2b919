/*
 * Resolves a session token to its user's name and language by looking up the token in the
 * susertoken table through a fresh DatabaseBase from DatabaseFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;

namespace SoldeVex.PriveBex.Common
{
    public class UserData
    {
        private String _UserName;
        private String _LangId;

        public String UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }

        public String LangId
        {
            get { return this._LangId; }
            set { this._LangId = value; }
        }

        // The signed-in user of a token, as sign-in wrote it into susertoken; null for an unknown token.
        public static UserData GetByToken(string token)
        {
            List<WhereClause> where = new List<WhereClause>();
            where.Add(new WhereClause() { FieldName = "Token", Operator = WhereClauseOperator.Equal, TargetValue = token });
            // If a token matches several rows, only the first row counts.
            Dictionary<string, object> row = DatabaseFactory.Create().GetData("susertoken", where).FirstOrDefault();
            if (row == null) return null;
            // A NULL column becomes an empty string, since DBNull converts to an empty string.
            return new UserData() { UserName = row["UserName"].ToString(), LangId = row["LangId"].ToString() };
        }
    }
}
