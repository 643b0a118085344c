/*
 * Contract for a desktop background: it builds its control, reacts to desktop resizes and mouse
 * moves, and can be disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace belviVik.API.Providers.BackgroundProvider {
    public interface ImoBackgroundProvider : IDisposable
    {
        UserControl Initialize();
        void OnDesktopSizeChanged(double newWidth, double newHeight);
        void OnMouseMove(Point mousePos);
    }
}
