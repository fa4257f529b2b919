/*
 * Holds one named decimal value as a mutable name/value pair, with no validation; FieldName starts
 * as null and Value as 0.
 */
using System;

namespace SoldeVex.PriveBex.Business.PMS
{
    public class FieldMatrix
    {
        private String _FieldName;
        private Decimal _Value;

        public String FieldName
        {
            get { return this._FieldName; }
            set { this._FieldName = value; }
        }

        public Decimal Value
        {
            get { return this._Value; }
            set { this._Value = value; }
        }
    }
}
