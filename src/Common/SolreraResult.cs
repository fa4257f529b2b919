/*
 * Carries a call's outcome: a success flag, a message that Print shows on refusal, and data as a
 * string that the callers parse as JSON or print.
 */
using System;
using SoldeVex.PriveBex.Core.Application.Message;

namespace SoldeVex.PriveBex.Common
{
    public class SolreraResult
    {
        private Boolean _success;
        private SolreraMessage _message;
        private String _data;

        public Boolean success
        {
            get { return this._success; }
            set { this._success = value; }
        }

        public SolreraMessage message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        public String data
        {
            get { return this._data; }
            set { this._data = value; }
        }
    }
}
