using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using belviVik.API.Core;
using belviVik.API.Interop;
using belviVik.API.IO;

namespace belviVik.API {
    /// <summary>
    /// Wraps the desktop's windows for one process, tracking only windows created by or handed to
    /// this instance and forwarding their events under the window's ID.
    /// </summary>
    public sealed class moRuntimeAPI {
        /// <summary>
        /// Every public window method looks the ID up here first, so an unknown or foreign ID is
        /// silently ignored or yields a default value rather than throwing.
        /// </summary>
        private readonly Dictionary<Guid, ImoWindow> _windows = new Dictionary<Guid, ImoWindow>();
        private readonly IMoDesktop _desktop;
        private readonly Guid _procID;
        /// <summary>
        /// Empty launch arguments are the default, so the first constructor still answers the
        /// launch properties without a null check.
        /// </summary>
        private readonly MoNewInstanceRequestEventArgs _launchArgs = new MoNewInstanceRequestEventArgs();

        /// <summary>
        /// DO NOT USE - FOR INTERNAL USE ONLY
        /// </summary>
        public moRuntimeAPI(ImoWindow parentWindow, IMoDesktop desktop, Guid processID) {
            // Checked before anything is stored, since window creation and messaging all go
            // through the desktop.
            if (desktop == null) throw new ArgumentNullException("desktop");
            SecurityCheck(Assembly.GetCallingAssembly());
            _desktop = desktop;

            // A null parent window is allowed; the instance then starts with no windows until one
            // is created.
            if (parentWindow != null) {
                // Add throws if the ID is already present, so the same window cannot be registered
                // twice.
                _windows.Add(parentWindow.WindowID, parentWindow);
                InitWindow(parentWindow.WindowID);
            }
            // Set after the parent window is wired up, which is fine because InitWindow does not
            // read the process ID.
            _procID = processID;
        }

        /// <summary>
        /// DO NOT USE - FOR INTERNAL USE ONLY
        /// </summary>
        public moRuntimeAPI(ImoWindow parentWindow, IMoDesktop desktop, Guid processID, MoNewInstanceRequestEventArgs launchArgs) {
            // Launch arguments must be supplied here; passing null throws rather than falling back
            // to the empty default.
            if (launchArgs == null) throw new ArgumentNullException("launchArgs");
            if (desktop == null) throw new ArgumentNullException("desktop");
            SecurityCheck(Assembly.GetCallingAssembly());
            _launchArgs = launchArgs;
            _desktop = desktop;

            if (parentWindow != null) {
                _windows.Add(parentWindow.WindowID, parentWindow);
                InitWindow(parentWindow.WindowID);
            }
            _procID = processID;
        }


        /// <summary>
        /// Receives the assembly that called the constructor; the body is empty, so nothing is
        /// rejected.
        /// </summary>
        private static void SecurityCheck(Assembly callingAssembly) {
        }

        /// <summary>
        /// Subscribes the runtime to every event of a tracked window; calling it twice for one
        /// window would double every forwarded event.
        /// </summary>
        private void InitWindow(Guid windowID) {
            if (!_windows.ContainsKey(windowID)) return;
            _windows[windowID].SizeChanged += MoRuntimeApiSizeChanged;
            _windows[windowID].WindowRestored += MoRuntimeApiWindowRestored;
            _windows[windowID].WindowMinimized += MoRuntimeApiWindowMinimized;
            _windows[windowID].WindowMaximized += MoRuntimeApiWindowMaximized;
            _windows[windowID].WindowClosing += MoRuntimeApiWindowClosing;
            _windows[windowID].WindowClosed += MoRuntimeApiWindowClosed;
            _windows[windowID].KeyUp += MoRuntimeApiKeyUp;
            _windows[windowID].KeyDown += MoRuntimeApiKeyDown;
            _windows[windowID].ReceivedFocus += MoRuntimeApiReceivedFocus;
            _windows[windowID].LostFocus += MoRuntimeApiLostFocus;
        }

        private void MoRuntimeApiWindowClosed(object sender, EventArgs e) {
            // The sender is cast directly, so these handlers assume only tracked windows raise the
            // events and would throw on any other sender.
            var w = (ImoWindow)sender;
            if (WindowClosed != null)
                WindowClosed(this, new moWindowEventArgs(w.WindowID));
            _windows.Remove(w.WindowID);
        }

        private void MoRuntimeApiWindowClosing(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowClosing != null)
                WindowClosing(this, new moWindowEventArgs(w.WindowID));
        }

        private void MoRuntimeApiWindowMaximized(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowMaximized != null)
                WindowMaximized(this, new moWindowEventArgs(w.WindowID));
        }

        private void MoRuntimeApiWindowMinimized(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowMinimized != null)
                WindowMinimized(this, new moWindowEventArgs(w.WindowID));
        }

        private void MoRuntimeApiWindowRestored(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowRestored != null)
                WindowRestored(this, new moWindowEventArgs(w.WindowID));
        }

        /// <summary>
        /// Reports the content height by removing 30 pixels from the window height, so a 400x300
        /// window is reported as 400x270.
        /// </summary>
        private void MoRuntimeApiSizeChanged(object sender, SizeChangedEventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowSizeChanged != null)
                WindowSizeChanged(this, new moSizeChangedEventArgs(w.WindowID, e.NewSize.Width,
                                                                   e.NewSize.Height - 30));
        }

        private void MoRuntimeApiKeyDown(object sender, KeyEventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowKeyDown != null)
                WindowKeyDown(this, new MoWindowKeyEventArgs(w.WindowID, e.Key, KeyInterop.VirtualKeyFromKey(e.Key)));
        }

        private void MoRuntimeApiKeyUp(object sender, KeyEventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowKeyUp != null)
                WindowKeyUp(this, new MoWindowKeyEventArgs(w.WindowID, e.Key, KeyInterop.VirtualKeyFromKey(e.Key)));
        }

        private void MoRuntimeApiLostFocus(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowLostFocus != null)
                WindowLostFocus(this, new moWindowEventArgs(w.WindowID));
        }

        private void MoRuntimeApiReceivedFocus(object sender, EventArgs e) {
            var w = (ImoWindow)sender;
            if (WindowReceivedFocus != null)
                WindowReceivedFocus(this, new moWindowEventArgs(w.WindowID));
        }
        /// <summary>
        /// Determines whether there are parameters associated with the current app launch.
        /// </summary>
        public bool HasParameters {
            // Reads through to the launch arguments, which are empty unless the launch-argument
            // constructor was used.
            get { return _launchArgs.HasParameters; }
        }
        /// <summary>
        /// Determines whether there is a file associated with the current app launch.
        /// </summary>
        public bool HasFileData {
            get { return _launchArgs.HasFileData; }
        }
        /// <summary>
        /// The file that was opened with the current application. 
        /// </summary>
        public Stream FileData {
            get { return _launchArgs.FileData; }
        }
        /// <summary>
        /// A string array of any parameters associated with the current app launch.
        /// </summary>
        public String[] Parameters {
            get { return _launchArgs.Parameters; }
        }

        /// <summary>
        /// Called when a window's size is changed
        /// </summary>
        public event EventHandler<moSizeChangedEventArgs> WindowSizeChanged;
        /// <summary>
        /// Called when one of the application's windows is minimized
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowMinimized;
        /// <summary>
        /// Called when one of the application's windows is maximized
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowMaximized;
        /// <summary>
        /// Called when one of the application's windows is restored to its prior state
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowRestored;
        /// <summary>
        /// Called when one of the application's windows is closing
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowClosing;
        /// <summary>
        /// Called when one of the application's windows has closed
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowClosed;
        /// <summary>
        /// Called when a key on the keyboard is no longer being held down on one of the application's windows 
        /// </summary>
        public event EventHandler<MoWindowKeyEventArgs> WindowKeyUp;
        /// <summary>
        /// Called when a key on the keyboard is being held on one of the application's windows
        /// </summary>
        public event EventHandler<MoWindowKeyEventArgs> WindowKeyDown;
        /// <summary>
        /// Called when one of the application's windows gains focus
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowReceivedFocus;
        /// <summary>
        /// Called when one of the application's windows loses focus
        /// </summary>
        public event EventHandler<moWindowEventArgs> WindowLostFocus;
        
        /// <summary>
        /// Sets the title of an application window. 
        /// </summary>
        /// <param name="WindowID">The window the window title will be changed for</param>
        /// <param name="Title">The new title for the window</param>
        public void SetWindowTitle(Guid WindowID, String Title) {
            // Unknown IDs are ignored without error, as in all setters below.
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowTitle = Title;
        }

        /// <summary>
        /// Sets the width of the window in pixels, supports fractional values. 
        /// </summary>
        /// <param name="WindowID">The window the window width will be changed to</param>
        /// <param name="value">The new width for the window</param>
        public void SetWindowWidth(Guid WindowID, Double value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowWidth = value;
        }

        /// <summary>
        /// Sets the height of the window in pixels, supports fractional values 
        /// </summary>
        /// <param name="WindowID">The window the window height will be changed to</param>
        /// <param name="value">The new height for the window</param>
        public void SetWindowHeight(Guid WindowID, Double value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowHeight = value;
        }

        /// <summary>
        /// Returns the width of the window in pixels. 
        /// </summary>
        /// <param name="WindowID">The window to retrieve the width of</param>
        /// <returns>The width of the window in pixels, or 0 if the window doesn't exist</returns>
        public Double GetWindowWidth(Guid WindowID) {
            if (_windows.ContainsKey(WindowID))
                return _windows[WindowID].WindowWidth;
            // Zero is returned for an unknown ID, which cannot be told apart from a real zero
            // width.
            return 0;
        }

        /// <summary>
        /// Returns the height of the window in pixels. 
        /// </summary>
        /// <param name="WindowID">The window to retrieve the height of</param>
        /// <returns>The height of the window in pixels, or 0 if the window doesn't exist</returns>
        public Double GetWindowHeight(Guid WindowID) {
            if (_windows.ContainsKey(WindowID))
                return _windows[WindowID].WindowHeight;
            return 0;
        }

        /// <summary>
        /// Sets the background of the window (including the part behind the title bar)
        /// </summary>
        /// <param name="WindowID">The window which will have its background changed</param>
        /// <param name="newBackground">The new background to be applied</param>
        public void SetWindowBackground(Guid WindowID, Brush newBackground) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowBackground = newBackground;
        }

        /// <summary>
        /// Returns the background of the window (including the part behind the title bar)
        /// </summary>
        /// <param name="WindowID">The window to retrieve the background of</param>
        /// <returns>The background of the window, or null if the window cannot be found</returns>
        public Brush GetWindowBackground(Guid WindowID) {
            if (_windows.ContainsKey(WindowID))
                return _windows[WindowID].WindowBackground;
            return null;
        }


        /// <summary>
        /// Changes whether the window boundaries allow modification of the window size
        /// </summary>
        /// <param name="WindowID">The window to modify the resize rules for</param>
        /// <param name="value">True if the window can be resized, False otherwise</param>
        public void SetAllowWindowResize(Guid WindowID, Boolean value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowAllowResize = value;
        }
        
        /// <summary>
        /// Changes whether the window should be rendered using perspective
        /// </summary>
        /// <param name="WindowID">The window to modify the render rules for</param>
        /// <param name="value">True if the window can be rendered using perspective, False if the window should be rendered using a parallel map. Parallel maps will reduce memory consumption on supporting hardware namely the Raspberry Pi</param>
        public void SetAllowWindowPerspective(Guid WindowID, Boolean value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowAllowPerspective = value;
        }
        
        /// <summary>
        /// Changes whether the window should have a border with a titlebar, or not have a visible border
        /// </summary>
        /// <param name="WindowID">The window to modify the border display of</param>
        /// <param name="value">True if the window should not have a border, False otherwise</param>
        public void SetWindowBorderless(Guid WindowID, Boolean value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowBorderless = value;
        }

        /// <summary>
        /// Changes whether the window's contents should have scrollbars on the sides or not
        /// </summary>
        /// <param name="WindowID">The window to modify the scrollbar display of</param>
        /// <param name="value">True if the window's contents may show scrollbars, False otherwise</param>
        public void SetWindowAllowScrollbars(Guid WindowID, Boolean value) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowAllowScrollbars = value;
        }

        /// <summary>
        /// Sets the minimum width of a window in pixels
        /// </summary>
        /// <param name="WindowID">The window to set the minimum width of</param>
        /// <param name="MinimumWidth">The smallest allowed width of the window, in pixels</param>
        public void SetWindowMinimumWidth(Guid WindowID, Double MinimumWidth) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowMinimumWidth = MinimumWidth;
        }

        /// <summary>
        /// Sets the minimum height of a window in pixels
        /// </summary>
        /// <param name="WindowID">The window to set the minimum height of</param>
        /// <param name="MinimumHeight">The smallest allowed height of the window, in pixels</param>
        public void SetWindowMinimumHeight(Guid WindowID, Double MinimumHeight) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowMinimumHeight = MinimumHeight;
        }
        /// <summary>
        /// Sets the position of the window. 
        /// </summary>
        /// <param name="WindowID">The window to set the position of</param>
        /// <param name="Position">The position to set the window to</param>
        public void SetWindowPosition(Guid WindowID, Point Position) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowPosition = Position;
        }




        /// <summary>
        /// Retrieves the position of the window, relative to the position of the desktop
        /// </summary>
        /// <param name="WindowID">The window to retrieve the position of</param>
        /// <returns>The position of the window</returns>
        public Point GetWindowPosition(Guid WindowID) {
            if (_windows.ContainsKey(WindowID))
                return _windows[WindowID].WindowPosition;
            // Unknown IDs report the origin, which can't be told apart from a window placed there.
            return new Point(0,0);
        }
        /// <summary>
        /// Creates a new window 
        /// </summary>
        /// <returns>The ID of the new window</returns>
        public Guid WindowCreate() {
            // The desktop creates the window for this process, and only then is it tracked and
            // wired; Add throws if the desktop hands back an ID already tracked.
            var w = _desktop.WindowCreate(_procID);
            _windows.Add(w.WindowID, w);
            InitWindow(w.WindowID);
            return w.WindowID;
        }
        /// <summary>
        /// Creates a new window with the specified dimensions
        /// </summary>
        /// <param name="Dimensions">The dimensions of the new window in pixels</param>
        /// <returns>The ID of the new window</returns>
        public Guid WindowCreate(Rect Dimensions) {
            var w = _desktop.WindowCreate(_procID, Dimensions);
            _windows.Add(w.WindowID, w);
            InitWindow(w.WindowID);
            return w.WindowID;
        }
        /// <summary>
        /// Creates a new window with the specified dimensions and title
        /// </summary>
        /// <param name="Dimensions">The dimensions of the new window in pixels</param>
        /// <param name="Title">The title of the new window</param>
        /// <returns>The ID of the new window</returns>
        public Guid WindowCreate(Rect Dimensions, String Title) {
            var w = _desktop.WindowCreate(_procID, Dimensions, Title);
            _windows.Add(w.WindowID, w);
            InitWindow(w.WindowID);
            return w.WindowID;
        }
        /// <summary>
        /// Adds any UI element to the window
        /// </summary>
        /// <param name="WindowID">The window to add content to</param>
        /// <param name="theContent">The UI element to add</param>
        public void WindowAddContent(Guid WindowID, UIElement theContent) {
            if (_windows.ContainsKey(WindowID))
                _windows[WindowID].WindowAddContent(theContent);
        }
        /// <summary>
        /// Determines whether a window is visible or not
        /// </summary>
        /// <param name="windowID">The window to check</param>
        /// <returns>True if the window is visible; otherwise false</returns>
        public Boolean IsWindowVisible(Guid windowID) {
            if (_windows.ContainsKey(windowID))
                return _windows[windowID].IsWindowVisible;
            return false;
        }
        /// <summary>
        /// Changes whether a window is visible or not
        /// </summary>
        /// <param name="windowID">The window to modify the visibility of</param>
        /// <param name="windowVisibility">The new visibility of the window</param>
        public void SetWindowVisibility(Guid windowID, Visibility windowVisibility) {
            if (_windows.ContainsKey(windowID))
                _windows[windowID].WindowVisibility(windowVisibility);
        }
        /// <summary>
        /// This is the cornerstone to Inter-Process Communication with other applications running in the platform. It broadcasts a message to all Interop Subscribers
        /// </summary>
        /// <param name="message">The message to broadcast</param>
        public void SendInteropMessage(IMoInteropMessage message) {
            _desktop.SendInteropMessage(message);
        }

        /// <summary>
        /// Determines whether an Interop Subscriber is running or not. Interop Subscribers are belviVik Applications subscribing to the Interop Service. InteropID's are the processID of the application in this implementation.
        /// </summary>
        /// <param name="InteropID">The id of the Interop Subscriber (process)</param>
        /// <returns>True if the application is running and subscribes to the Interop Service. Otherwise false (also false on a non-existant process id).</returns>
        public Boolean IsInteropProcessActive(String InteropID) {
            return _desktop.IsInteropProcessActive(InteropID);
        }

        /// <summary>
        /// Determines whether the application is currently running in the belviVik Platform. 
        /// </summary>
        public static Boolean RunningInbelviVik {
            get {
                // Compares the host application's type name, so this is only true inside that
                // exact host and false under any other Silverlight application.
                return Application.Current.GetType().FullName == "belviVik.Engine.App";
            }
        }
        /// <summary>
        /// Allows belviVik apps to listen for focus state changes on individual, selected elements. Useful in games and multi-touch interaction where taking over or releasing capture is critical.
        /// </summary>
        /// <param name="windowID">The window the element to register focus for is located in</param>
        /// <param name="element">The element to register</param>
        public void RegisterAsWindowFocusParticipant(Guid windowID, FrameworkElement element) {
            if (_windows.ContainsKey(windowID))
                _windows[windowID].RegisterWindowFocusParticipant(element);
        }

        /// <summary>
        /// Internal so only this assembly can subscribe; the dialog methods below rely on there
        /// being at most one subscriber.
        /// </summary>
        internal event EventHandler<OpenFileEventArgs> ApiOpenFileCompleted;
        
        internal void OpenFileDialog(Boolean allowMultiSelect, String belvivikFilter, String localFileSystemFilter) {
            // Throws before opening the dialog when more than one handler is attached, since the
            // result is meant for a single receiver.
            if (ApiOpenFileCompleted != null && ApiOpenFileCompleted.GetInvocationList().Length > 1) {
                throw new Exception("Single Subscriber Only");
            }
            // The completion callback is this runtime's own handler, which then passes the result
            // to the subscriber.
            _desktop.DoOpenFileDialog(_procID, allowMultiSelect, belvivikFilter, localFileSystemFilter, DesktopOpenFileDialogCompleted);
        }

        private void DesktopOpenFileDialogCompleted(object sender, OpenFileEventArgs e) {
            // The result is dropped when there is no subscriber or more than one, so a handler
            // added after the dialog opened can still cause a result to be lost.
            if (ApiOpenFileCompleted != null && ApiOpenFileCompleted.GetInvocationList().Length == 1) {
                ApiOpenFileCompleted(this, e);
            }
        }
        
    }
}
