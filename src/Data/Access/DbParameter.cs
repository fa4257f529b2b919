/*
 * A provider-neutral pair of name and value; DbAccess.Execute copies each one into a parameter
 * made by the provider's command.
 */
using System;

namespace SoldeVex.PriveBex.Data.Access
{
    /// <summary>
    /// Inside this namespace the name resolves to this class, not to
    /// System.Data.Common.DbParameter.
    /// </summary>
    public class DbParameter
    {
        private String _ParameterName;
        private Object _Value;

        public String ParameterName
        {
            get { return this._ParameterName; }
            set { this._ParameterName = value; }
        }

        public Object Value
        {
            get { return this._Value; }
            set { this._Value = value; }
        }
    }
}
