/*
 * Hosts a drawing surface in a form and turns mouse input into shapes snapped to a grid. The
 * constructor docks an ExPanelHelper in the form and hooks its mouse events. SetMode empties the
 * panel and, in Bauteil mode, adds a single Device. The mouse handlers then fetch that Device as
 * Items[0]. MouseDown starts a shape at the snapped point, and MouseMove with the left button held
 * moves its second point and repaints.
 */
namespace Alvenex
{
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	class Alvenex
	{
		private Modus mode;
		private ExPanelHelper panel1;
		private int tool;
		/// <summary>
		/// -1 means no shape is in progress; otherwise this holds the index that Circuit.AddDraw
		/// returned.
		/// </summary>
		private int actualDrawing = -1;
		private int raster = 10;

		public Alvenex(Form f)
		{
			mode = Modus.Bauteil;
			tool = -1;
			panel1 = new ExPanelHelper(f);
			panel1.Dock = DockStyle.Fill;
			panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
			panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
			f.Controls.Add(panel1);

		}

		public void Clear()
		{
			panel1.Items.Clear();
			actualDrawing = -1;
		}



		public void SetMode(Modus m)
		{
			Clear();
			mode = m;
			if (mode == Modus.Bauteil)
				panel1.Items.Add(new Device());
		}

		public void SetTool(int tool)
		{
			this.tool = tool;
		}



		public ExPanelHelper Panel { get { return panel1; } }
		public int Raster { get { return raster; } set { raster = value; } }


		private void panel1_Paint(object sender, PaintEventArgs e)
		{
		}
		private void panel1_MouseDown(object sender, MouseEventArgs e)
		{
			CPoint p = Methods.ToRaster((CPoint)e.Location, raster);
			if (mode == Modus.Bauteil && tool != -1)
			{
				// The constructor sets Bauteil mode without adding a Device, so SetMode must run
				// before a click with a tool selected, or Items[0] fails.
				Device d = (Device)panel1.Items[0];
				// Both end points start at the click, so the shape has zero size until MouseMove
				// sets P2.
				actualDrawing = d.Circuit.AddDraw(new CDrawing((DrawingMode)tool, 0, p, p, Color.Black));
			}
		}
		private void panel1_MouseMove(object sender, MouseEventArgs e)
		{

			CPoint p = Methods.ToRaster((CPoint)e.Location, raster);
			// actualDrawing is only reset to -1 by Clear, so later moves with the left button down keep
			// stretching the last shape.
			if (actualDrawing != -1)
			{
				if (e.Button == MouseButtons.Left)
				{
					Device d = (Device)panel1.Items[0];
					d.Circuit[actualDrawing].P2 = p;

				}
				panel1.Refresh();
			}


		}
	}
}
