/*
 * Event arguments carrying an outgoing event's name and value; the value can be set only by the
 * two-argument constructor.
 */
using System;

namespace TALMEZOLib
{
    public class EonOutEvent : EventArgs
    {
        public EonOutEvent() 
        {
        }

        public EonOutEvent(string outEventName, Object outEventValue) {
            this.OutEventValue = outEventValue;
            this.OutEventName = outEventName;
        }

        public string OutEventName { get; set; }
        public Object OutEventValue { get; private set; }


    }
}
