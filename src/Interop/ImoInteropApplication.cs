/*
 * Implemented by a program that has an interop ID and handles incoming interop messages.
 */
namespace belviVik.API.Interop
{
    public interface ImoInteropApplication
    {
        string InteropID { get; }
        void ProcessInteropMessage(IMoInteropMessage message);
    }
}
