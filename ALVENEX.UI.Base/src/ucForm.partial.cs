/*
 * Provides a base form that replaces its own native window procedure once its handle exists, so it
 * can intercept window messages before they get default handling. Subclass saves the previous
 * procedure and installs DefWndProc in its place. DefWndProc handles a few messages itself, passes
 * relayout and application notifications to overridable hooks, and forwards every other message to
 * the saved procedure. When the window is destroyed, the original procedure is restored before the
 * destroy message is passed on.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using SelreFen.OS;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Core;


namespace ALVENEX.UI.Base
{
    /// <summary>
    /// Form with WndProc augmentation
    /// </summary>
    public class ucWndProcForm : ALVENEX.Windows.Forms.ucForm
    {
        private System.ComponentModel.IContainer components = null;

        protected IntPtr prevWndProc;
        /// <summary>
        /// Holding the delegate in a field keeps it reachable for the garbage collector while
        /// native code still holds the function pointer made from it.
        /// </summary>
        protected WndProcDelegate newWndProc;
        protected IntPtr m_hwndControl;

        #region parent and children control windows I/O
        public ucWndProcForm()
        {
            InitializeComponent();
        }

        ~ucWndProcForm()
        {
            Dispose( false );
        }

        /// <summary>
        /// By the WinForms designer convention, returning false keeps BackColor from being
        /// serialized into designer code.
        /// </summary>
        bool ShouldSerializeBackColor()
        {
            return false;
        }

        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );
            // Subclassing is skipped in design mode, so the designer's window is not hooked.
            if ( !ALVENEX.Windows.Forms.ucForm.IsDesignMode )
                Subclass();
        }

        private void Subclass()
        {
            newWndProc = new WndProcDelegate( DefWndProc );
            prevWndProc = ( IntPtr ) Native.GetWindowLong( this.Handle, GWL.WNDPROC );
            Native.SetWindowLong( this.Handle, GWL.WNDPROC,
                Marshal.GetFunctionPointerForDelegate( newWndProc ) );
        }

        private void Unsubclass()
        {
            // This guards against restoring twice or before Subclass has run, and zeroing the
            // field afterwards makes any repeat call do nothing.
            if ( prevWndProc == IntPtr.Zero ) return;
            Native.SetWindowLong( this.Handle, GWL.WNDPROC, ( int ) prevWndProc );
            prevWndProc = IntPtr.Zero;
        }

        protected virtual IntPtr DefWndProc( IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam )
        {
            switch ( msg )
            {
                case WM.DESTROY:
                    // The saved procedure is copied first because Unsubclass zeroes prevWndProc,
                    // yet the destroy message still has to reach the original procedure.
                    IntPtr temp = this.prevWndProc;
                    this.Unsubclass();
                    return Native.CallWindowProc( temp, hWnd, msg, wParam, lParam );
                case WM.RELAYOUT_MDICLIENT_NOTIFY:
                    OnReLayout( wParam, lParam.ToInt32() );
                    return IntPtr.Zero;
                case WM.APP:
                    OnAppNotified( wParam, lParam );
                    return IntPtr.Zero;
                case WM.COPYDATA:
                    // lParam points to a COPYDATASTRUCT, so cbData bytes are copied from lpData
                    // and decoded with the system default encoding.
                    COPYDATASTRUCT cds = ( COPYDATASTRUCT ) Marshal.PtrToStructure( lParam, typeof( COPYDATASTRUCT ) );
                    byte[] buffer = new byte[ cds.cbData ];
                    Marshal.Copy( cds.lpData, buffer, 0, buffer.Length );
                    string parms = Encoding.Default.GetString( buffer, 0, buffer.Length );
                    // A nonzero dwData asks for a restart on exit, and the exit runs only when the
                    // decoded text matches the exact notify string.
                    bool restart = ( ( int ) cds.dwData == 0 ? false : true );
                    if ( !string.IsNullOrEmpty( parms ) && parms.Equals( "EXIT_ALVENEX_EXE_NOTIFY" ) )
                        ApplicationEx.Exit( restart );
                    return IntPtr.Zero;
                default:
                    // Every message not handled above goes to the procedure that was in place
                    // before subclassing.
                    return Native.CallWindowProc( prevWndProc, hWnd, msg, wParam, lParam );
            }
        }

        /// <summary>
        /// called when child view wnd destroys
        /// </summary>
        /// <param name="hWndFrom"></param>
        /// <param name="subWndCount"></param>
        protected virtual void OnReLayout( IntPtr hWndFrom, int subWndCount )
        {
        }

        protected virtual void OnAppNotified( IntPtr wParam, IntPtr lParam )
        {
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 800, 480 );
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucForm";
            this.Text = "ucForm";
            this.ResumeLayout( false );

        }
        #endregion
    }
}
