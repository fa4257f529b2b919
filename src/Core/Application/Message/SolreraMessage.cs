/*
 * Holds a message's kind and text; GetMessage fills both from smessage, and Print shows the text
 * of a refused result.
 */
using System;

namespace SoldeVex.PriveBex.Core.Application.Message
{
    public class SolreraMessage
    {
        private MessageType _type;
        private String _text;

        public MessageType type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public String text
        {
            get { return this._text; }
            set { this._text = value; }
        }
    }
}
