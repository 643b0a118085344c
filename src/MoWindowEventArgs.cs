/*
 * Names by ID the window that a runtime window event concerns; the value is fixed at construction.
 */
namespace belviVik.API
{
    using System;

    public sealed class MoWindowEventArgs : EventArgs
    {
        private readonly Guid _windowID;

        public MoWindowEventArgs(Guid id)
        {
            _windowID = id;
        }

        public Guid WindowID { get { return _windowID; } }
    }
}
