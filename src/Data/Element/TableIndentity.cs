/*
 * One identity field's name, built by GetTableIndentity from sdatatablefield rows whose IsIdentity
 * is 1.
 */
using System;

namespace SoldeVex.PriveBex.Data.Element
{
    public class TableIndentity
    {
        private String _Field;

        public String Field
        {
            get { return this._Field; }
            set { this._Field = value; }
        }
    }
}
