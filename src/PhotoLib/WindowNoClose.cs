/*
 * Window that, once loaded, clears the WS_SYSMENU bit in its Win32 style (GWL_STYLE, index -16),
 * which removes the title bar's system menu and close button. It does this on Loaded because the
 * window handle exists by then, while in the constructor it is still zero.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PhotoLib
{
    public class WindowNoClose : Window
    {

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hwnd, int index);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowNoClose()
        {
            this.Loaded += new RoutedEventHandler(WindowNoClose_Loaded);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void WindowNoClose_Loaded(object sender, RoutedEventArgs e)
        {

            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // The current style is read first, so only this one bit changes.
            SetWindowLong(hwnd, -16, GetWindowLong(hwnd, -16) & ~0x80000);
        }
    }
}
