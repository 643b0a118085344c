/*
 * Carries a window key event as an unchangeable record of window ID, WPF key and platform key
 * code.
 */
namespace belviVik.API
{
    using System;
    using System.Windows.Input;

    public sealed class MoWindowKeyEventArgs : EventArgs
    {
        private readonly Key _key;
        private readonly int _platformKeyCode;
        private readonly Guid _windowID;

        public MoWindowKeyEventArgs(Guid id,
                                    Key key,
                                    int platformKeyCode)
        {
            _key = key;
            _windowID = id;
            _platformKeyCode = platformKeyCode;
        }

        public Guid WindowID { get { return _windowID; } }
        /// <summary>
        /// The runtime fills this with the Win32 virtual-key code of KeyPressed, obtained from
        /// KeyInterop.
        /// </summary>
        public int PlatformKeyCode { get { return _platformKeyCode; } }
        public Key KeyPressed { get { return _key; } }
    }
}
