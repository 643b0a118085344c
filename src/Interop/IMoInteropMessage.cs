/*
 * A message between interop programs: sender, recipient, type and a parameter sequence.
 */
using System.Collections.Generic;

namespace belviVik.API.Interop
{
    public interface IMoInteropMessage
    {
        string MessageFrom { get; }
        string MessageTo { get; }
        string MessageType { get; }
        IEnumerable<object> GetParameters();
    }
}
