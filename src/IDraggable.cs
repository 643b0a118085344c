/*
 * Describes an element that can be dragged, with callbacks for drag start, movement and end.
 */
using System.Windows;

namespace belviVik.API
{
    public interface IDraggable
    {
        FrameworkElement DraggableElement { get; }
        bool DragEnabled { get; }
        void OnLocationChanged();
        void OnDragStarted();
        void OnDragEnded();
    }
}
