/*
 * Provides double-buffered panels. ExPanelHelper also keeps a list of PanelItem objects and draws
 * each one in order on every paint, passing its current zoom factor. It changes that zoom on
 * mouse-wheel events from both itself and its parent form, then repaints.
 */
namespace Alvenex
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;

	class PanelHelper : Panel
	{

		public PanelHelper()
		{
			DoubleBuffered = true;

		}
	}

	class ExPanelHelper : Panel
	{
		private float zoom;
		private List<PanelItem> items;

		public ExPanelHelper(Form parent)
		{
			DoubleBuffered = true;
			zoom = 1;
			items = new List<PanelItem>();
			this.MouseWheel += new MouseEventHandler(PanelHelper_MouseWheel);
			parent.MouseWheel += new MouseEventHandler(PanelHelper_MouseWheel);
		}

		private void PanelHelper_MouseWheel(object sender, MouseEventArgs e)
		{
			// A wheel delta of 120 multiplies zoom by 1.2 and -120 divides it by 1.2, so one notch
			// each way cancels out.
			if (e.Delta > 0)
				zoom *= e.Delta / 100.0f;
			if (e.Delta < 0)
				zoom /= -e.Delta / 100.0f;
			Console.WriteLine(zoom);
			this.Refresh();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < items.Count; i++)
				items[i].Draw(e.Graphics, zoom);
		}

		public List<PanelItem> Items
		{
			get { return items; }
			set { items = value; }
		}
	}
}
