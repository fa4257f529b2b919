/*
 * One condition for DatabaseBase.GetData: the field name goes into the SQL in brackets, the
 * operator selects a symbol, and TargetValue is bound as a string parameter.
 */
using System;

namespace SoldeVex.PriveBex.Data.Access
{
    public class WhereClause
    {
        private String _FieldName;
        private WhereClauseOperator _Operator;
        private String _TargetValue;

        public String FieldName
        {
            get { return this._FieldName; }
            set { this._FieldName = value; }
        }

        public WhereClauseOperator Operator
        {
            get { return this._Operator; }
            set { this._Operator = value; }
        }

        public String TargetValue
        {
            get { return this._TargetValue; }
            set { this._TargetValue = value; }
        }
    }
}
