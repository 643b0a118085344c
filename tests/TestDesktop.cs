namespace belviVik.API.Tests
{
    using System;
    using System.Windows;

    using Core;

    using Interop;

    using IO;

    /// <summary>
    /// The desktop's part, as the shell would hand it in: it keeps what the runtime passes so a
    /// test can answer the open-file dialog later, and answers interop from its fields.
    /// </summary>
    internal sealed class TestDesktop : IMoDesktop
    {
        public OpenFileCallback Callback;
        public bool AllowMultiSelect;
        public string MoFilter;
        public string LocalFilter;
        public Exception DialogFailure;
        public IMoInteropMessage Sent;
        public string ActiveID;

        public ImoWindow WindowCreate(Guid processID) { throw new NotSupportedException(); }
        public ImoWindow WindowCreate(Guid processID, Rect dimensions) { throw new NotSupportedException(); }
        public ImoWindow WindowCreate(Guid processID, Rect dimensions, string title) { throw new NotSupportedException(); }

        public void SendInteropMessage(IMoInteropMessage message)
        {
            Sent = message;
        }

        public bool IsInteropProcessActive(string interopID)
        {
            return interopID == ActiveID;
        }

        public void DoOpenFileDialog(Guid processID, bool allowMultiSelect, string moFileSystemFilter, string localFileSystemFilter, OpenFileCallback callback)
        {
            if (DialogFailure != null)
                throw DialogFailure;
            AllowMultiSelect = allowMultiSelect;
            MoFilter = moFileSystemFilter;
            LocalFilter = localFileSystemFilter;
            Callback = callback;
        }
    }
}
