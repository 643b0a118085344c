/*
 * Runs the runtime's open-file dialog and interop messaging against a desktop that has no windows
 * and writes to the console. Main registers a printing application with the desktop, builds the
 * runtime over that desktop and shows a dialog. The desktop answers at once, with the command-line
 * paths as the picked files. For each file, the completion handler sends a message through the
 * runtime. The desktop passes that message to every registered application whose InteropID matches
 * the recipient, so the printer writes one line per file.
 */
namespace OpenFileExample
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using belviVik.API;
    using belviVik.API.Core;
    using belviVik.API.Interop;
    using belviVik.API.IO;

    /// <summary>
    /// The desktop's part: the open-file dialog picks the files named on the command line, and
    /// interop messages go to the registered application with the addressed InteropID.
    /// </summary>
    internal sealed class ConsoleDesktop : IMoDesktop
    {
        private readonly string[] _files;
        /// <summary>
        /// Matching by InteropID happens only when a message is sent, so two applications
        /// registered with the same ID both receive it.
        /// </summary>
        private readonly List<ImoInteropApplication> _applications = new List<ImoInteropApplication>();

        public ConsoleDesktop(string[] files)
        {
            _files = files;
        }

        public void Register(ImoInteropApplication application)
        {
            _applications.Add(application);
        }

        /// <summary>
        /// Every window request throws, so any runtime path that opens a window fails under this
        /// desktop.
        /// </summary>
        public ImoWindow WindowCreate(Guid processID) { throw NoWindows(); }
        public ImoWindow WindowCreate(Guid processID, Rect dimensions) { throw NoWindows(); }
        public ImoWindow WindowCreate(Guid processID, Rect dimensions, string title) { throw NoWindows(); }

        private static Exception NoWindows()
        {
            return new NotSupportedException("Windows need WPF, which this desktop does not run.");
        }

        public void SendInteropMessage(IMoInteropMessage message)
        {
            // A message addressed to an ID that no registered application has is dropped without
            // error.
            foreach (var application in _applications.Where(a => a.InteropID == message.MessageTo))
                application.ProcessInteropMessage(message);
        }

        public bool IsInteropProcessActive(string interopID)
        {
            return _applications.Any(a => a.InteropID == interopID);
        }

        public void DoOpenFileDialog(Guid processID, bool allowMultiSelect, string moFileSystemFilter, string localFileSystemFilter, OpenFileCallback callback)
        {
            // With no command-line arguments, the dialog reports UserCancelled rather than a
            // success with an empty list.
            if (_files.Length == 0) {
                callback(this, new OpenFileEventArgs(FileIOStatusCodes.UserCancelled));
                return;
            }
            // The callback runs synchronously, before DoOpenFileDialog returns. Both filters are
            // ignored, and every argument becomes a picked file.
            callback(this, new OpenFileEventArgs(FileIOStatusCodes.Succeeded) { Files = _files.Select(f => new FileInfo(f)).ToList() });
        }
    }

    /// <summary>
    /// The application's part: prints each message it receives.
    /// </summary>
    internal sealed class PrintingApplication : ImoInteropApplication
    {
        public string InteropID { get { return "printer"; } }

        public void ProcessInteropMessage(IMoInteropMessage message)
        {
            // string.Join formats each parameter with its ToString, so parameters a.txt and 42 on
            // a message of type file print as "file: a.txt 42".
            Console.WriteLine(message.MessageType + ": " + string.Join(" ", message.GetParameters()));
        }
    }

    internal static class Program
    {
        private static void Main(string[] args)
        {
            var desktop = new ConsoleDesktop(args);
            var printer = new PrintingApplication();
            desktop.Register(printer);
            // The printer is registered before the runtime is built, so it can receive the
            // messages the handler sends later.
            var runtime = new MoRuntimeAPI(null, desktop, Guid.NewGuid());

            // Multi-select is on, there is no Mo file-system filter, and the local filter allows
            // all files.
            var dialog = new MoOpenFileDialog(runtime, true, null, "All files|*.*");
            // The handler is attached before ShowDialog because this desktop answers inside that
            // call, and a handler attached later would miss the result.
            dialog.OpenFileCompleted += (sender, e) => {
                Console.WriteLine(e.StatusCode);
                // Only a Succeeded result carries files. On cancel or failure Files is null, so
                // the loop must not run.
                if (e.StatusCode != FileIOStatusCodes.Succeeded)
                    return;
                // Each file becomes one message from "example" to the printer, with its name and
                // its size in bytes as parameters.
                foreach (var file in e.Files)
                    runtime.SendInteropMessage(new InteropMessage("example", printer.InteropID, "file",
                                                                  new object[] { file.Name, file.Length }));
            };
            dialog.ShowDialog();
        }
    }
}
