/*
 * Contract for a desktop window that hosts a program's content. Callers set its title, size,
 * position, background and behaviour flags, and read its visibility, focus and ID. They subscribe
 * to resize, state, focus and key events. Methods add content and draggable elements, change size
 * state, close the window, register focus participants and toggle a busy display.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace belviVik.API {
	public interface ImoWindow {
		string WindowTitle { get; set; }
		double WindowHeight { get; set; }
		double WindowWidth { get; set; }
		Point WindowPosition { get; set; }
		Brush WindowBackground { get; set; }
		bool WindowBorderless { get; set; }
		bool WindowAllowScrollbars { get; set; }
		bool WindowAllowResize { get; set; }
		bool WindowAllowPerspective { get; set; }
		double WindowMinimumWidth { get; set; }
		double WindowMinimumHeight { get; set; }
		bool IsWindowVisible { get; }
		bool HasFocus { get; }
        Guid WindowID { get; }
		event SizeChangedEventHandler SizeChanged;
        event EventHandler WindowMinimized;
		event EventHandler WindowMaximized;
		event EventHandler WindowClosing;
		event EventHandler WindowClosed;
		event EventHandler WindowRestored;
		event EventHandler ReceivedFocus;
		event EventHandler LostFocus;
		event EventHandler<KeyEventArgs> KeyUp;
		event EventHandler<KeyEventArgs> KeyDown;
		void AddDraggableElement(UIElement draggableElement);
        void WindowVisibility(Visibility windowVisibility);
		void CloseWindow();
		void WindowToMaximumSize();
		void WindowToMinimumSize();
		void WindowToNormalSize();
		void WindowAddContent(UIElement theContent);
		void RegisterWindowFocusParticipant(FrameworkElement element);
		void SetWindowBusy(bool showSpinner);
		void SetWindowNotBusy();
	}
}
