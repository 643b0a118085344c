/*
 * Gives an application process a facade over its desktop host in which windows are addressed by
 * ID. Each window it learns of, whether the parent passed to the constructor or one made through
 * WindowCreate, is stored in a dictionary keyed by its ID. InitWindow hooks that window's native
 * events, and the handlers re-raise them as this object's events carrying only the window ID. Most
 * getters and setters look windows up by ID and ignore unknown IDs or return a default for them.
 * Launch data is read from the stored request arguments, and file opening and interop calls are
 * forwarded to the desktop.
 */
namespace belviVik.API
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    using Core;

    using IO;

    using Interop;

    public sealed class MoRuntimeAPI
    {
        /// <summary>
        /// Defaults to arguments with no file data and no parameters; the four-argument constructor
        /// replaces it.
        /// </summary>
        private readonly MoNewInstanceRequestEventArgs _launchArgs =
            new MoNewInstanceRequestEventArgs();

        /// <summary>
        /// Supplied by the host and required; window creation, file dialogs and interop are
        /// delegated to it.
        /// </summary>
        private readonly IMoDesktop _desktop;

        /// <summary>
        /// Identifies this process to the desktop on each window creation and file dialog request.
        /// </summary>
        private readonly Guid _procID;
        /// <summary>
        /// Holds every window this instance manages; an entry is added on creation and removed
        /// after its closed event is raised.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Guid,
                                                               ImoWindow> _windows =
            new System.Collections.Generic.Dictionary<Guid,
                                                      ImoWindow>();

        /// <summary>
        /// desktop must be non-null. parentWindow may be null, in which case no window is tracked
        /// until WindowCreate is called.
        /// </summary>
        public MoRuntimeAPI(ImoWindow parentWindow,
                            IMoDesktop desktop,
                            Guid processID)
        {
            if(desktop == null)
                throw new ArgumentNullException("desktop");
         
            SecurityCheck(Assembly.GetCallingAssembly());
            _desktop = desktop;


            if(parentWindow != null) {
                _windows.Add(parentWindow.WindowID,
                             parentWindow);
                InitWindow(parentWindow.WindowID);
            }

            _procID = processID;
        }

        /// <summary>
        /// Same as the other constructor but keeps the supplied launch arguments, which must be
        /// non-null, so the launch properties reflect them.
        /// </summary>
        public MoRuntimeAPI(ImoWindow parentWindow,
                            IMoDesktop desktop,
                            Guid processID,
                            MoNewInstanceRequestEventArgs launchArgs)
        {
            if(launchArgs == null)
                throw new ArgumentNullException("launchArgs");

            if(desktop == null)
                throw new ArgumentNullException("desktop");

            SecurityCheck(Assembly.GetCallingAssembly());
        
            _launchArgs = launchArgs;
            _desktop = desktop;


            if(parentWindow != null) {
                _windows.Add(parentWindow.WindowID,
                             parentWindow);
                InitWindow(parentWindow.WindowID);
            }

            _procID = processID;
        }

        private static void SecurityCheck(Assembly callingAssembly)
        {
        }

        /// <summary>
        /// Subscribes the ten window-event handlers below to the window with this ID, and does
        /// nothing if the ID is not tracked. It is called once per window right after the window is
        /// added; calling it again would subscribe every handler a second time and double each
        /// raised event.
        /// </summary>
        private void InitWindow(Guid windowID)
        {
            if(!_windows.ContainsKey(windowID))
                return;

            _windows[windowID].SizeChanged +=
                MoRuntimeApiSizeChanged;
            _windows[windowID].WindowRestored +=
                MoRuntimeApiWindowRestored;
            _windows[windowID].WindowMinimized +=
                MoRuntimeApiWindowMinimized;
            _windows[windowID].WindowMaximized +=
                MoRuntimeApiWindowMaximized;
            _windows[windowID].WindowClosing +=
                MoRuntimeApiWindowClosing;
            _windows[windowID].WindowClosed +=
                MoRuntimeApiWindowClosed;
            _windows[windowID].KeyUp +=
                MoRuntimeApiKeyUp;
            _windows[windowID].KeyDown +=
                MoRuntimeApiKeyDown;
            _windows[windowID].ReceivedFocus +=
                MoRuntimeApiReceivedFocus;
            _windows[windowID].LostFocus +=
                MoRuntimeApiLostFocus;

        }

        /// <summary>
        /// Raises WindowClosed before removing the entry, so handlers can still reach the window
        /// through its ID. Afterwards, lookups for that ID fall back to defaults, and the methods
        /// that index the dictionary directly throw.
        /// </summary>
        private void MoRuntimeApiWindowClosed(object sender,
                                              EventArgs e)
        {
            // Every handler casts sender to ImoWindow, so the window must raise its events with
            // itself as sender.
            ImoWindow appWindow = (ImoWindow)sender;

            if(WindowClosed != null)
                WindowClosed(this,
                             new MoWindowEventArgs(appWindow.WindowID));
            _windows.Remove(appWindow.WindowID);
        }

        /// <summary>
        /// The closing notice leaves the window tracked; only WindowClosed removes it.
        /// </summary>
        private void MoRuntimeApiWindowClosing(object sender,
                                               EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowClosing != null)
                WindowClosing(this,
                              new MoWindowEventArgs(appWindow.WindowID));
        }

        private void MoRuntimeApiWindowMaximized(object sender,
                                                 EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowMaximized != null)
                WindowMaximized(this,
                                new MoWindowEventArgs(appWindow.WindowID));
        }

        private void MoRuntimeApiWindowMinimized(object sender,
                                                 EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowMinimized != null)
                WindowMinimized(this,
                                new MoWindowEventArgs(appWindow.WindowID));
        }

        private void MoRuntimeApiWindowRestored(object sender,
                                                EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;

            if(WindowRestored != null)
                WindowRestored(this,
                               new MoWindowEventArgs(appWindow.WindowID));
        }

        /// <summary>
        /// The reported height is 30 less than the window's new height: a window resized to 800 by
        /// 430 reports NewWidth 800 and NewHeight 400. Width passes through unchanged.
        /// </summary>
        private void MoRuntimeApiSizeChanged(object sender,
                                             SizeChangedEventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowSizeChanged != null)
                WindowSizeChanged(this,
                                  new MoSizeChangedEventArgs(appWindow.WindowID,
                                                             e.NewSize.Width,
                                                             e.NewSize.Height - 30));
        }

        /// <summary>
        /// Sends both the WPF Key and its Win32 virtual-key code from KeyInterop, so handlers can
        /// use either.
        /// </summary>
        private void MoRuntimeApiKeyDown(object sender,
                                         KeyEventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowKeyDown != null)
                WindowKeyDown(this,
                              new MoWindowKeyEventArgs(appWindow.WindowID,
                                                       e.Key,
                                                       KeyInterop.VirtualKeyFromKey(e.Key)));
        }

        private void MoRuntimeApiKeyUp(object sender,
                                       KeyEventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;
            if(WindowKeyUp != null)
                WindowKeyUp(this,
                            new MoWindowKeyEventArgs(appWindow.WindowID,
                                                     e.Key,
                                                     KeyInterop.VirtualKeyFromKey(e.Key)));
        }

        private void MoRuntimeApiLostFocus(object sender,
                                           EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;

            if(WindowLostFocus != null)
                WindowLostFocus(this,
                                new MoWindowEventArgs(appWindow.WindowID));
        }

        private void MoRuntimeApiReceivedFocus(object sender,
                                               EventArgs e)
        {
            ImoWindow appWindow = (ImoWindow)sender;

            if(WindowReceivedFocus != null)
                WindowReceivedFocus(this,
                                    new MoWindowEventArgs(appWindow.WindowID));
        }

        /// <summary>
        /// These four properties read from the launch arguments. With the three-argument
        /// constructor, HasParameters and HasFileData are false, and FileData and Parameters are
        /// null.
        /// </summary>
        public bool HasParameters
        {
            get { return _launchArgs.HasParameters; }
        }

        public bool HasFileData
        {
            get { return _launchArgs.HasFileData; }
        }

        public System.IO.Stream FileData
        {
            get { return _launchArgs.FileData; }
        }

        public string[] Parameters
        {
            get { return _launchArgs.Parameters; }
        }

        #region events

        /// <summary>
        /// All these events are raised with this API object as sender, not the window; handlers
        /// tell windows apart by the WindowID in the arguments.
        /// </summary>
        public event EventHandler<MoSizeChangedEventArgs> WindowSizeChanged;

        public event EventHandler<MoWindowEventArgs> WindowMinimized;

        public event EventHandler<MoWindowEventArgs> WindowMaximized;

        public event EventHandler<MoWindowEventArgs> WindowRestored;

        public event EventHandler<MoWindowEventArgs> WindowClosing;

        public event EventHandler<MoWindowEventArgs> WindowClosed;

        public event EventHandler<MoWindowKeyEventArgs> WindowKeyUp;

        public event EventHandler<MoWindowKeyEventArgs> WindowKeyDown;

        public event EventHandler<MoWindowEventArgs> WindowReceivedFocus;

        public event EventHandler<MoWindowEventArgs> WindowLostFocus;
        #endregion

        /// <summary>
        /// Compares Application.Current's full type name as a string, so the match depends only on
        /// the name and needs no reference to that type; Application.Current must be non-null when
        /// this is read.
        /// </summary>
        public static bool RunningInbelviVik
        {
            get { return Application.Current.GetType().FullName == "belviVik.Engine.App"; }
        }

        /// <summary>
        /// The setters from here to SetWindowPosition do nothing when the ID is not tracked, for
        /// example after the window has closed.
        /// </summary>
        public void SetWindowTitle(Guid windowID,
                                   string title)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowTitle = title;
        }

        public void SetWindowWidth(Guid windowID,
                                   double value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowWidth = value;
        }

        public void SetWindowHeight(Guid windowID,
                                    double value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowHeight = value;
        }

        /// <summary>
        /// Returns 0 for an unknown ID; GetWindowHeight follows the same rule.
        /// </summary>
        public double GetWindowWidth(Guid windowID)
        {
            if(_windows.ContainsKey(windowID))
                return _windows[windowID].WindowWidth;
            return 0;
        }

        public double GetWindowHeight(Guid windowID)
        {
            if(_windows.ContainsKey(windowID))
                return _windows[windowID].WindowHeight;
            return 0;
        }

        public void SetWindowBackground(Guid windowID,
                                        Brush newBackground)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowBackground = newBackground;
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public Brush GetWindowBackground(Guid windowID)
        {
            if(_windows.ContainsKey(windowID))
                return _windows[windowID].WindowBackground;
            return null;
        }

        /// <summary>
        /// Returns the origin (0, 0) for an unknown ID.
        /// </summary>
        public Point GetWindowPosition(Guid windowID)
        {
            if(_windows.ContainsKey(windowID))
                return _windows[windowID].WindowPosition;
            return new Point(0,
                             0);
        }

        public void SetAllowWindowResize(Guid windowID,
                                         bool value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowAllowResize = value;
        }

        public void SetAllowWindowPerspective(Guid windowID,
                                              bool value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowAllowPerspective = value;
        }

        public void SetWindowBorderless(Guid windowID,
                                        bool value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowBorderless = value;
        }

        public void SetWindowAllowScrollbars(Guid windowID,
                                             bool value)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowAllowScrollbars = value;
        }

        public void SetWindowMinimumWidth(Guid windowID,
                                          double minimumWidth)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowMinimumWidth = minimumWidth;
        }

        public void SetWindowMinimumHeight(Guid windowID,
                                           double minimumHeight)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowMinimumHeight = minimumHeight;
        }

        public void SetWindowPosition(Guid windowID,
                                      Point position)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowPosition = position;
        }

        /// <summary>
        /// Unlike the setters above, this method and the next two index the dictionary without a
        /// check, so an unknown ID throws KeyNotFoundException.
        /// </summary>
        public void SetWindowBusy(Guid windowID,
                                  bool showSpinner)
        {
            _windows[windowID].SetWindowBusy(showSpinner); 
        }

        public void SetWindowNotBusy(Guid windowID)
        {
            _windows[windowID].SetWindowNotBusy();
        }

        public void AddDraggableElement(Guid windowID,
                                        UIElement draggableElement)
        {
            _windows[windowID].AddDraggableElement(draggableElement);
        }

        /// <summary>
        /// Asks the desktop for a window owned by this process, tracks it, hooks its events, and
        /// returns its ID for use with the other methods. Dictionary.Add throws if the desktop
        /// returns an ID that is already tracked.
        /// </summary>
        public Guid WindowCreate()
        {
            ImoWindow win = _desktop.WindowCreate(_procID);
            _windows.Add(win.WindowID,
                         win);
            InitWindow(win.WindowID);
            return win.WindowID;
        }

        /// <summary>
        /// Same as WindowCreate() but passes initial bounds to the desktop.
        /// </summary>
        public Guid WindowCreate(Rect dimensions)
        {
            ImoWindow win = _desktop.WindowCreate(_procID, dimensions);
            _windows.Add(win.WindowID,
                         win);
            InitWindow(win.WindowID);
            return win.WindowID;
        }

        /// <summary>
        /// Also passes the initial title.
        /// </summary>
        public Guid WindowCreate(Rect dimensions,
                                 string title)
        {
            ImoWindow win = _desktop.WindowCreate(_procID,
                                                          dimensions,
                                                          title);
            _windows.Add(win.WindowID,
                         win);
            InitWindow(win.WindowID);
            return win.WindowID;
        }

        public void WindowAddContent(Guid windowID,
                                     UIElement theContent)
        {
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowAddContent(theContent);
        }

        /// <summary>
        /// False for an unknown ID.
        /// </summary>
        public bool IsWindowVisible(Guid windowID)
        {
            if(_windows.ContainsKey(windowID))
                return _windows[windowID].IsWindowVisible;
            return false;
        }

        public void SetWindowVisibility(Guid windowID,
                                        Visibility windowVisibility)
        {
            // Forwards the visibility to the window's WindowVisibility method; ignored for an
            // unknown ID.
            if(_windows.ContainsKey(windowID))
                _windows[windowID].WindowVisibility(windowVisibility);
        }

        /// <summary>
        /// Both interop calls go straight to the desktop without involving any tracked window.
        /// </summary>
        public void SendInteropMessage(IMoInteropMessage message)
        {
            _desktop.SendInteropMessage(message);
        }

        public bool IsInteropProcessActive(string interopID)
        {
            return _desktop.IsInteropProcessActive(interopID);
        }

        public void RegisterAsWindowFocusParticipant(Guid windowID,
                                                     FrameworkElement element)
        {
            // Registration is passed to the tracked window and skipped for an unknown ID.
            if(_windows.ContainsKey(windowID))
                _windows[windowID].RegisterWindowFocusParticipant(element);
        }

        #region File IO
        /// <summary>
        /// Meant for one subscriber at a time: MoOpenFileDialog attaches before calling
        /// OpenFileDialog and detaches on completion or failure.
        /// </summary>
        internal event EventHandler<OpenFileEventArgs> ApiOpenFileCompleted;

        /// <summary>
        /// Throws when two or more handlers are attached, so a second dialog started while one is
        /// pending fails before the desktop is asked. The desktop is given this process's ID and
        /// the completion callback below.
        /// </summary>
        internal void OpenFileDialog(bool allowMultiSelect,
                                     string belvivikFilter,
                                     string localFileSystemFilter)
        {
            if(ApiOpenFileCompleted != null &&
               ApiOpenFileCompleted.GetInvocationList().Length > 1)
                throw new Exception("Single Subscriber Only");

            _desktop.DoOpenFileDialog(_procID,
                                      allowMultiSelect,
                                      belvivikFilter,
                                      localFileSystemFilter,
                                      DesktopOpenFileDialogCompleted);
        }

        /// <summary>
        /// Forwards the result only when exactly one handler is attached; with none or several, the
        /// result is dropped.
        /// </summary>
        private void DesktopOpenFileDialogCompleted(object sender, OpenFileEventArgs e)
        {

            if(ApiOpenFileCompleted != null &&
               ApiOpenFileCompleted.GetInvocationList().Length == 1)
                ApiOpenFileCompleted(this,
                                     e);
        }
        #endregion
    }
}
