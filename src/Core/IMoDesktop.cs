/*
 * Declares the desktop services a hosted program can call: creating windows for a process ID,
 * sending interop messages, checking interop activity, and opening a file dialog whose result
 * comes back through a callback.
 */
using System;
using System.Windows;
using belviVik.API.Interop;
using belviVik.API.IO;

namespace belviVik.API.Core
{
    public interface IMoDesktop
    {
        ImoWindow WindowCreate(Guid processID);
        ImoWindow WindowCreate(Guid processID, Rect dimensions);
        ImoWindow WindowCreate(Guid processID, Rect dimensions, string title);
        
        void SendInteropMessage(IMoInteropMessage message);
        bool IsInteropProcessActive(string interopID);

        void DoOpenFileDialog(Guid processID, bool allowMultiSelect, string moFileSystemFilter, string localFileSystemFilter, OpenFileCallback callback);
    }
}
