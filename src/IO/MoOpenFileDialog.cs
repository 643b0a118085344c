/*
 * Wraps the runtime's single-subscriber open-file request in an object that can be shown and
 * reused. ShowDialog attaches a private handler to the runtime's internal completion event, then
 * asks the runtime to show the dialog. The handler detaches itself on the first completion and
 * re-raises the runtime's arguments as OpenFileCompleted, with this dialog as sender. If starting
 * the dialog throws, the handler is detached at once and subscribers get a result carrying
 * ExceptionOccurred instead.
 */
namespace belviVik.API.IO
{
    using System;

    using Core;

    public class MoOpenFileDialog
    {
        private readonly MoRuntimeAPI _api;

        /// <summary>
        /// Null when the two-argument constructor is used, and passed to the runtime unchanged.
        /// </summary>
        private readonly string _moFileSystemFilter;
        private readonly string _localFileSystemFilter;
        private readonly bool _allowMultiSelect;

        public event EventHandler<OpenFileEventArgs> OpenFileCompleted;

        public MoOpenFileDialog(MoRuntimeAPI apiReference,
                                bool allowMultiSelect)
        {
            _api = apiReference;
            _allowMultiSelect = allowMultiSelect;
        }
        
        public MoOpenFileDialog(MoRuntimeAPI apiReference,
                                bool allowMultiSelect,
                                string belvivikFileSystemFilter,
                                string localFileSystemFilter)
        {
            _api = apiReference;
            _moFileSystemFilter = belvivikFileSystemFilter;
            _localFileSystemFilter = localFileSystemFilter;
            _allowMultiSelect = allowMultiSelect;
        }

        public void ShowDialog()
        {
            // Subscribing before the request means the completion cannot be missed. If another
            // subscriber is already attached, the runtime throws, which lands in the catch below.
            _api.ApiOpenFileCompleted += APIApiOpenFileCompleted;
            try {
                _api.OpenFileDialog(_allowMultiSelect,
                                    _moFileSystemFilter,
                                    _localFileSystemFilter);
            }
            catch (Exception) {
                _api.ApiOpenFileCompleted -= APIApiOpenFileCompleted;
                if (OpenFileCompleted != null) {
                    OpenFileCompleted(this,
                                      new OpenFileEventArgs(FileIOStatusCodes.ExceptionOccurred));
                }
            }
        }

        private void APIApiOpenFileCompleted(object sender,
                                             OpenFileEventArgs e)
        {
            // Detaching here leaves the runtime with no subscriber, so the next ShowDialog can
            // succeed.
            _api.ApiOpenFileCompleted -= APIApiOpenFileCompleted;
            if (OpenFileCompleted != null) {
                OpenFileCompleted(this,
                                  e);
            }
        }
    }
}
