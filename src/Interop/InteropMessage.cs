/*
 * Holds an interop message's sender, recipient, type and parameters, built either from another
 * message or from separate values. The setters are private, so these values are fixed after
 * construction, although every member is virtual.
 */
using System.Collections.Generic;

namespace belviVik.API.Interop
{
    public class InteropMessage : IMoInteropMessage
    {
        private readonly IEnumerable<object> _parameters;

        public InteropMessage(IMoInteropMessage message)
        {
            MessageFrom = message.MessageFrom;
            MessageTo = message.MessageTo;
            MessageType = message.MessageType;
            // The parameter sequence is stored as returned and is not enumerated here.
            _parameters = message.GetParameters();
        }

        public InteropMessage(string messageFrom, string messageTo, string messageType, IEnumerable<object> parameters) {
            MessageFrom = messageFrom;
            MessageTo = messageTo;
            MessageType = messageType;
            _parameters = parameters;
        }

        public virtual string MessageFrom { get; private set; }
        public virtual string MessageTo { get; private set; }
        public virtual string MessageType { get; private set; }

        public virtual IEnumerable<object> GetParameters() {
            return _parameters;
        }

        public virtual List<object> ToObjectList() {
            var o = new List<object>();

            // The stored sequence is enumerated again on each call into a new list, so null
            // parameters make this throw.
            foreach (var p in _parameters) {
                o.Add(p);
            }

            return o;
        }
    }
}
