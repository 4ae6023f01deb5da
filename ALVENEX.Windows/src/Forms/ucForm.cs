/*
 * A borderless form placed at the screen's top-left corner that paints itself from one cached
 * bitmap. The Background property builds that bitmap on first read, either from the assigned Image
 * or from BackColor plus an optional themed border. OnPaint copies the bitmap, and
 * OnPaintBackground does nothing. Outside the designer, SuspendLayout and ResumeLayout switch
 * window redrawing off and on with WM_SETREDRAW.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
	public class ucForm : Form
	{
		#region ÃÊ±âÈ­
		static ucForm () {
			IsDesignMode = Utility.IsDesignTime;
			// Only at design time, and only when no theme is set, a dark theme is installed so the
			// designer has colors to draw with.
			if( IsDesignMode && Resources.Themes.ThemeResource.IsNullOrEmpty( Resources.Themes.ThemeResourceManager.Theme ) )
				Resources.Themes.ThemeResourceManager.Theme = new	ALVENEX.Resources.Themes.DarkTheme();
		}
		#endregion

		#region º¯¼ö
		protected static readonly bool IsDesignMode;
		private	bool		_border		= false;
		private	Image		image		= null;
		private	Bitmap		background	= null;
		#endregion

		#region ¼Ó¼º
		public bool Border
		{
			get { return _border; }
			set { _border = value; }
		}
		/// <summary>
		/// Lets the designer write Border into generated code only when it is true.
		/// </summary>
		private bool ShouldSerializeBorder()
		{
			return _border;
		}
		#endregion

		#region »ý¼ºÀÚ
		public ucForm()
		{
			InitializeComponent();
		}
		#endregion

		#region ¼Ò¸êÀÚ
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
				{
					if( background != null )
					{
						background.Dispose();
						background = null;
					}
					// The assigned Image is disposed along with the form, so the caller gives up
					// ownership of it on assignment.
					if( image != null )
					{
						image.Dispose();
						image = null;
					}
				}
			}
			catch {}
			finally
			{
				base.Dispose( disposing );
			}
		}
		#endregion

		#region Layout
		/// <summary>
		/// These hide the Control methods of the same name, so calls through a Control-typed
		/// reference still reach the base versions.
		/// </summary>
		public void SuspendLayout()
		{
			if( !IsDesignMode )
				Native.SendMessage( Handle, WM.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero );
		}
		public void ResumeLayout()
		{
			ResumeLayout( true );
		}
		public void ResumeLayout( bool performLayout )
		{
			if( !IsDesignMode )
			{
				// 1 turns redrawing back on, and Refresh repaints right away.
				Native.SendMessage( Handle, WM.WM_SETREDRAW, new IntPtr( 1 ), IntPtr.Zero );
				if( performLayout )
					Refresh();
			}
		}
		#endregion

		#region Ä®¶ì
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions	= new SizeF( 96.0f, 96.0f );
			AutoScaleMode		= AutoScaleMode.Dpi;
			BackColor			= ThemesManager.Theme.FormBackColor;
			ClientSize			= new Size( 640, 480 );
			ControlBox			= false;
			FormBorderStyle		= FormBorderStyle.None;
			// Like the Windows CE shell, a form opens at the top-left corner of the screen unless it
			// is placed itself.
			StartPosition		= FormStartPosition.Manual;
			Location			= new Point( 0, 0 );
			Name				= "ucForm";
			ResumeLayout( false );
		}
		#endregion

		#region ¼Ó¼º
		public Image Image
		{
			get { return image; }
			set { image = value; }
		}
		public Image Background
		{
			get
			{
				if( background == null )
				{
					// The bitmap takes the form's current size, 640 by 480 with the defaults set
					// in InitializeComponent, and is reused on every later read.
					background			= new Bitmap( Width, Height );
					// An Image is drawn at its own size from the origin, so BackColor and Border
					// are ignored on this path.
					if( image != null )
					{
						Graphics g1		= Graphics.FromImage( background );
						g1.DrawImage( image, 0, 0 );
						g1.Dispose();
					}
					else
					{
						Graphics g2		= Graphics.FromImage( background );
						g2.Clear( BackColor );
						if( Border )
						{
							Pen pen		= new Pen( ThemesManager.Theme.FormBorderColor, 2.0f );
							GraphicsHelper.DrawRectangle( g2, pen, ClientRectangle );
							pen.Dispose();
						}
						g2.Dispose();
					}
				}
				return background;
			}
		}
		#endregion

		#region OnPaint / OnPaintBackground
		protected override void OnPaint( PaintEventArgs e )
		{
			if( Background != null ) 
				e.Graphics.DrawImage( Background, 0, 0, new Rectangle( 0, 0, background.Width, background.Height ), GraphicsUnit.Pixel );
			else
			{
				Pen pen		= new Pen( ThemesManager.Theme.FormBorderColor );
				e.Graphics.DrawRectangle( pen, ClientRectangle );
				pen.Dispose();
			}
		}
		/// <summary>
		/// Left empty so no erase pass runs before OnPaint draws the whole bitmap over the form.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}
		#endregion
	}
}
