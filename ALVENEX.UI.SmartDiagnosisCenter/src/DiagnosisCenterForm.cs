/*
 * Lists the exceptions that ExceptionManager reports as diagnosable, one tappable row each, in a
 * scrolling panel. The form also offers buttons to view logs, export log files and open the
 * current-state screen. The constructor installs ExceptionDiagnosed as the manager's callback and
 * calls it once with the current list. Each call replaces _exitExceptions and runs RefreshItems,
 * which reuses pooled ucListItem rows that DrawItem paints. Closing removes the callback and
 * disposes the pool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.OS;
using SelreFen.Conversion;
using ALVENEX.Core;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Components;
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.UI.SmartDiagnosisCenter
{
	/// <summary>
	/// 异常信息列出界面
	/// </summary>
	public partial class DiagnosisCenterForm : ucForm
	{
		/// <summary>
		/// _exitExceptions is the form's own copy of the latest report; _items is the pool of row
		/// controls, which grows as needed and never shrinks.
		/// </summary>
		List<TException> _exitExceptions = new List<TException>();
		List<ucListItem> _items = new List<ucListItem>();
		/// <summary>
		/// Read once at construction; btnViewLog_Tapped compares the MD5 of the entered text
		/// against this value to pick the log form.
		/// </summary>
		readonly string userPasswordInMd5 = AuthorityManager.DataPassword;
		readonly string manufacturerPassword = AuthorityManager.FacturerAdminPassword;
		readonly string engineerPassword = AuthorityManager.EngineerPassword;
		
		readonly string  warningStr = ALVENEX.Resources.StringsManager.GetString("ATC_Warning");
		private Image tailImage = ImagesManager.DetailArrow;
		
		public DiagnosisCenterForm()
		{
			InitializeComponent();
			btnViewLog.Image = ImagesManager.MoreSettings;
			btnExport.Image = ImagesManager.Export;
			btnDiagnosis.Image = ImagesManager.Diagnosis;

			SuspendLayout();
			// Plain assignment replaces whatever callback the manager held;
			// DiagnosisCenterForm_Closing sets it back to null.
			ExceptionManager.OnExceptionDiagnosed = ExceptionDiagnosed;
			ExceptionDiagnosed(ExceptionManager.DiagnosableExceptions);
			ResumeLayout(false);
		}

		private void ExceptionDiagnosed(List<TException> exceptions)
		{
			UIHelper.UIThread(this, delegate
				{
					_exitExceptions.Clear();
					// Clear plus AddRange copies the items, so later changes to the caller's list
					// don't alter the rows shown.
					_exitExceptions.AddRange(exceptions);
					RefreshItems();
				});
		}

		private void RefreshItems()
		{
			pnlItem.SuspendLayout();
			// Keeps the scroll position across refreshes but pulls it back when the list got
			// shorter. With 10 rows (750 px), a 425 px panel and pos 400, offset is 350, so pos
			// becomes 325. With 3 rows, pos goes negative and is clamped to 0.
			int pos = pnlItem.GetScrollInfo().nPos;
			pnlItem.SetScrollInfo(new SCROLLINFO(0, 0, 0, 0));
			int heightTotal = _exitExceptions.Count * 75;
			int offset = heightTotal - pos;
			if (offset < pnlItem.Height)
				pos -= pnlItem.Height - offset;
			pos = pos < 0 ? 0 : pos;
			// Rows sit at 75 * i - pos, and a new control is made only when the pool is short.
			for (int i = 0; i < _exitExceptions.Count; i++)
			{
				if (i >= _items.Count)
				{
					ucListItem item = new ucListItem();
					item.Size = new Size(530, 75);
					item.OnDrawItem = DrawItem;
					item.Tapped += new EventHandler(item_Tapped);
					_items.Add(item);
				}
				_items[i].BindingObject = _exitExceptions[i];
				_items[i].Location = new Point(4, 75 * i - pos);
				_items[i].Parent = pnlItem;
			}
			if (_items.Count > _exitExceptions.Count)
			{
				// Surplus rows are detached but kept in _items, so a later, longer report can
				// reuse them.
				for (int i = _exitExceptions.Count; i < _items.Count; i++)
				{
					_items[i].Parent = null;
				}
			}
			// Passes the clamped position, the panel height and the total row height.
			pnlItem.SetScrollInfo(new SCROLLINFO(pos, pnlItem.Height, 0, heightTotal));
			pnlItem.ResumeLayout();
		}

		private void DrawItem(ucListItem item, Graphics g)
		{
			TException exceptionWithState = item.BindingObject as TException;

			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Near;
			format.Alignment = StringAlignment.Near;
			format.FormatFlags = StringFormatFlags.NoWrap;

			Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width-30, item.ClientRectangle.Height);
			Font font = new Font("Lucida Sans Unicode", 13, FontStyle.Bold);
			Brush brush = new SolidBrush(item.ForeColor);

			// The row is split into quarters: the error code goes in the top one and the message
			// in the next two. For a 75 px row, h is 18; a 20 px message gets space = (54 - 20) /
			// 2 - 2 = 15, which centres it vertically.
			int h = rect.Height / 4;
			Brush msgBrush = new SolidBrush(ThemesManager.Theme.AlarmTextClr);
			Size wordALen = SelreFen.OS.Native.MeasureString(Handle, exceptionWithState.Message, new Rectangle(0, 0, rect.Width,  h* 2), font);
			int space = 0;
			if (wordALen.Height < h * 3)
			{
				space = ((3 * h) - wordALen.Height)/2 - 2;
			}
			g.DrawString(string.Format("{0}",exceptionWithState.ErrorCode), font, brush, new Rectangle(rect.Left + 4, rect.Top, rect.Width, h), ucGenericPageList<ucListItem,ucListItem>.MiddleLeftFormat);
			g.DrawString(exceptionWithState.Message, font, msgBrush, new Rectangle(rect.Left + 4, rect.Top + h + space, rect.Width - 10, h * 2), format);
			int indexTail = item.Width - 1 - tailImage.Width;
			Rectangle tailDestRect = new Rectangle(indexTail, (item.Height - tailImage.Height) / 2, tailImage.Width, tailImage.Height);
			GraphicsHelper.DrawImageWithDefaultColorKey(g, tailImage, tailDestRect, new Rectangle(0, 0, tailImage.Width, tailImage.Height));
			//若告警信息为三行，则加省略号
			if (wordALen.Height > h * 3)
			{
				g.DrawString("......", font, msgBrush, new Rectangle(rect.Left + 4, rect.Top + 3*h - 2, 30, h), format);
			}
			msgBrush.Dispose();
		}

		private void DiagnosisCenterForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ExceptionManager.OnExceptionDiagnosed = null;
			// Disposes every pooled row, including the detached ones.
			foreach (ucListItem i in _items)
			{
				i.Parent = null;
				i.Dispose();
			}
		}

		private void btnViewLog_Tapped(object sender, EventArgs e)
		{
			// NumericBox gets the compare function, the user digest and the other two passwords.
			// After OK, a match with the user digest (compared case-insensitively) opens
			// ViewLogForm. Any other accepted entry opens ManufactorViewLogForm.
			string[] PWD = {manufacturerPassword,engineerPassword};
			NumericBox numberbox = new NumericBox(AuthorityManager.ComparePassword,userPasswordInMd5, PWD);
			numberbox.Title = StringsManager.GetString("ATC_SmartDiagnosisCenter");
			DialogResult result = numberbox.ShowDialog();
			if (DialogResult.OK == result)
			{

				if (AuthorityManager.GetPasswordMD5(numberbox.ValueText).Equals(userPasswordInMd5, StringComparison.OrdinalIgnoreCase))
				{
					using (ViewLogForm form = new ViewLogForm("ATC_Settings_ViewLog"))
						form.ShowDialog();
				}
				else
				{
					using (ManufactorViewLogForm form = new ManufactorViewLogForm("ATC_Settings_ViewLog"))
						form.ShowDialog();
				}

			}
			numberbox.Dispose();
		}

		private void btnExport_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Collects every file from both log directories into one list for the export
				// dialog. If either listing throws, no dialog is shown.
				List<string> filesPath = new List<string>();
				filesPath.AddRange(Directory.GetFiles(ALVENEX.Diagnosis.SelfTestManager.LogDirectoryPath));
				filesPath.AddRange(Directory.GetFiles(ALVENEX.Diagnosis.SelfTestManager.FactoryLogDirectoryPath));
				using (ExportUForm exportPackage = new ExportUForm(filesPath))
				{
					exportPackage.ShowDialog();    
				}
			}
			catch
			{ }
		}

		private void btnDiagnosis_Tapped(object sender, EventArgs e)
		{
			using (CurrentStateForm currentstateForm = new CurrentStateForm())
			{
				currentstateForm.ShowDialog();
			}
		}
		void item_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Shows the tapped row's error code and message in a detail dialog.
				ucListItem ucItem = sender as ucListItem;
				TException exceptionWithState = ucItem.BindingObject as TException;
				using (ShowContentForm contentForm = new ShowContentForm(string.Format("{0}", exceptionWithState.ErrorCode), exceptionWithState.Message))
					contentForm.ShowDialog();
			}
			catch (Exception)
			{
			}
		}
	}
}
