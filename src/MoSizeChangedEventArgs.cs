/*
 * Reports a window's new size, by window ID, to subscribers of the runtime's WindowSizeChanged
 * event, as values fixed in the constructor.
 */
namespace belviVik.API
{
    using System;

    public sealed class MoSizeChangedEventArgs : EventArgs
    {
        private readonly double _height;
        private readonly double _width;
        private readonly Guid _windowID;

        public MoSizeChangedEventArgs(Guid id,
                                      double newWidth,
                                      double newHeight)
        {
            _windowID = id;
            _width = newWidth;
            _height = newHeight;
        }

        public Guid WindowID { get { return _windowID; } }
        public double NewWidth { get { return _width; } }
        /// <summary>
        /// As built by the runtime, this is already 30 less than the window's height.
        /// </summary>
        public double NewHeight { get { return _height; } }
    }
}
