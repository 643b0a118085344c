/*
 * Drives MoOpenFileDialog against a TestDesktop that records the options and keeps the callback,
 * so each test decides when and how the desktop answers. The tests cover options passing through,
 * one result even when the desktop calls back twice, and a thrown desktop error becoming
 * ExceptionOccurred. They also cover a second dialog being refused while one waits, and only
 * successful results holding files.
 */
namespace belviVik.API.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using IO;

    using Xunit;

    public class OpenFileDialogTests
    {
        /// <summary>
        /// xUnit constructs this class anew for each test method, so every test gets a fresh
        /// desktop and runtime.
        /// </summary>
        private readonly TestDesktop _desktop = new TestDesktop();
        private readonly MoRuntimeAPI _api;

        public OpenFileDialogTests()
        {
            _api = new MoRuntimeAPI(null, _desktop, Guid.NewGuid());
        }

        /// <summary>
        /// The handler is subscribed before ShowDialog, so results raised during that call are
        /// caught. The list fills each time the event fires.
        /// </summary>
        private static List<OpenFileEventArgs> Results(MoOpenFileDialog dialog)
        {
            var results = new List<OpenFileEventArgs>();
            dialog.OpenFileCompleted += (s, e) => results.Add(e);
            return results;
        }

        [Fact]
        public void ShowDialogPassesTheOptionsAndDeliversTheDesktopsResultOnce()
        {
            var dialog = new MoOpenFileDialog(_api, true, "*.mo", "Text|*.txt");
            var results = Results(dialog);

            dialog.ShowDialog();
            Assert.True(_desktop.AllowMultiSelect);
            Assert.Equal("*.mo", _desktop.MoFilter);
            Assert.Equal("Text|*.txt", _desktop.LocalFilter);
            // No result is raised until the desktop calls back; ShowDialog only starts the
            // request.
            Assert.Empty(results);

            var files = new List<FileInfo> { new FileInfo("a.txt") };
            _desktop.Callback(_desktop, new OpenFileEventArgs(FileIOStatusCodes.Succeeded) { Files = files });
            // This second answer is ignored, because the dialog reports only the first answer it
            // receives.
            _desktop.Callback(_desktop, new OpenFileEventArgs(FileIOStatusCodes.UserCancelled));

            var result = Assert.Single(results);
            Assert.Equal(FileIOStatusCodes.Succeeded, result.StatusCode);
            // The file list reaches the event as the same instance the desktop supplied.
            Assert.Same(files, result.Files);
        }

        [Fact]
        public void ADesktopThatThrowsGivesExceptionOccurred()
        {
            _desktop.DialogFailure = new IOException("no dialog");
            var dialog = new MoOpenFileDialog(_api, false);
            var results = Results(dialog);

            dialog.ShowDialog();

            // The desktop's exception does not escape ShowDialog; it comes back as a status in the
            // event.
            Assert.Equal(FileIOStatusCodes.ExceptionOccurred, Assert.Single(results).StatusCode);
        }

        [Fact]
        public void ASecondDialogWhileOneWaitsFailsAndTheFirstStillGetsItsResult()
        {
            var first = new MoOpenFileDialog(_api, false);
            var second = new MoOpenFileDialog(_api, false);
            var firstResults = Results(first);
            var secondResults = Results(second);

            first.ShowDialog();
            // The first callback is saved before the second ShowDialog, which would overwrite the
            // desktop's Callback field if that request reached the desktop.
            var firstCallback = _desktop.Callback;
            second.ShowDialog();
            firstCallback(_desktop, new OpenFileEventArgs(FileIOStatusCodes.UserCancelled));

            // The second request fails while the first is still waiting, yet the first still
            // completes with the answer it is given.
            Assert.Equal(FileIOStatusCodes.ExceptionOccurred, Assert.Single(secondResults).StatusCode);
            Assert.Equal(FileIOStatusCodes.UserCancelled, Assert.Single(firstResults).StatusCode);
        }

        [Fact]
        public void OnlyASucceededResultCarriesFiles()
        {
            var cancelled = new OpenFileEventArgs(FileIOStatusCodes.UserCancelled);

            // Setting Files on a result that is not a success throws exactly Exception, and the
            // property stays null.
            Assert.Throws<Exception>(() => cancelled.Files = new List<FileInfo>());
            Assert.Null(cancelled.Files);
        }
    }
}
