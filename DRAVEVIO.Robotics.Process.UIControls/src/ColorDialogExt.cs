using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A colour dialog that opens with its top-left corner at a point on the screen.
    /// </summary>
    public class ColorDialogExt : ColorDialog
    {
        private const int WM_INITDIALOG = 0x0110;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;

        private readonly Point _location;
        private readonly IWin32Window _owner;

        /// <summary>
        /// Creates the dialog for a screen point and an owner window (null: the active window).
        /// </summary>
        public ColorDialogExt(int x, int y, IWin32Window owner)
        {
            _location = new Point(x, y);
            _owner = owner;
        }

        /// <summary>
        /// Shows the dialog at the point, owned by the owner window.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // Where the dialog is a managed form (Mono) it is placed once it shows; the native
            // Windows dialog is placed in HookProc.
            Application.Idle += Application_Idle;
            try
            {
                return ShowDialog(_owner);
            }
            finally
            {
                Application.Idle -= Application_Idle;
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            int count = Application.OpenForms.Count;
            Form dialog = count > 0 ? Application.OpenForms[count - 1] : null;
            if (dialog != null && dialog.Modal)
            {
                dialog.Location = _location;
                Application.Idle -= Application_Idle;
            }
        }

        /// <summary>
        /// Moves the native dialog to the point once it is set up.
        /// </summary>
        protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            IntPtr result = base.HookProc(hWnd, msg, wparam, lparam);
            if (msg == WM_INITDIALOG)
            {
                SetWindowPos(hWnd, IntPtr.Zero, _location.X, _location.Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
            }
            return result;
        }

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
