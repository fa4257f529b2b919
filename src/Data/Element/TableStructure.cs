/*
 * A field's name and type as listed in sdatatablefield; GetTableStructure builds one per field of
 * the table, parsing the type name ignoring case.
 */
using System;

namespace SoldeVex.PriveBex.Data.Element
{
    public class TableStructure
    {
        private String _FieldName;
        private DataType _FieldDataType;

        public String FieldName
        {
            get { return this._FieldName; }
            set { this._FieldName = value; }
        }

        public DataType FieldDataType
        {
            get { return this._FieldDataType; }
            set { this._FieldDataType = value; }
        }
    }
}
