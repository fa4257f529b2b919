/*
 * One primary-key field's name, built by GetTableKey from sdatatablefield rows whose IsPrimaryKey
 * is 1.
 */
using System;

namespace SoldeVex.PriveBex.Data.Element
{
    public class TableKey
    {
        private String _Field;

        public String Field
        {
            get { return this._Field; }
            set { this._Field = value; }
        }
    }
}
