/*
 * Immutable event payload naming, by ID only, which window a state or focus event concerns.
 */
using System;

namespace belviVik.API {
    public sealed class moWindowEventArgs : EventArgs {
        private readonly Guid _windowID;

        public moWindowEventArgs(Guid ID) {
            _windowID = ID;
        }

        public Guid WindowID {
            get { return _windowID; }
        }
    }
}
