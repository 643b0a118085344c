/*
 * Immutable event payload pairing a window ID with its new width and height, stored unchanged by
 * the constructor.
 */
using System;

namespace belviVik.API {
    public sealed class moSizeChangedEventArgs : EventArgs {
        private readonly Double _height;
        private readonly Double _width;
        private readonly Guid _windowID;

        public moSizeChangedEventArgs(Guid ID, Double newWidth, Double newHeight) {
            _windowID = ID;
            _width = newWidth;
            _height = newHeight;
        }

        public Guid WindowID {
            get { return _windowID; }
        }

        public Double NewWidth {
            get { return _width; }
        }

        /// <summary>
        /// moRuntimeAPI passes the window height less 30, so a 400-pixel-high window reports 370
        /// here.
        /// </summary>
        public Double NewHeight {
            get { return _height; }
        }
    }
}
