/*
 * Builds an error SolreraMessage whose text comes from the smessage table, looked up by both
 * message id and language.
 */
using System.Collections.Generic;
using System.Linq;
using SoldeVex.PriveBex.Data.Access;

namespace SoldeVex.PriveBex.Core.Application.Message
{
    public static class GetMessage
    {
        // An error message whose text is that message's text in that language (table smessage), {0} replaced by param.
        public static SolreraMessage GetMessageWithParam(string messageId, string langId, string param)
        {
            List<WhereClause> where = new List<WhereClause>();
            where.Add(new WhereClause() { FieldName = "MessageID", Operator = WhereClauseOperator.Equal, TargetValue = messageId });
            where.Add(new WhereClause() { FieldName = "LangId", Operator = WhereClauseOperator.Equal, TargetValue = langId });
            Dictionary<string, object> row = DatabaseFactory.Create().GetData("smessage", where).FirstOrDefault();
            // A missing row yields empty text instead of an exception; every {0} is replaced, and
            // a null param removes it.
            string text = row == null ? "" : row["MessageText"].ToString().Replace("{0}", param);
            // The type is Error whatever the message id.
            return new SolreraMessage() { type = MessageType.Error, text = text };
        }
    }
}
