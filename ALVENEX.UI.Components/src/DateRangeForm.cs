/*
 * Lets the user pick an optional start date and end date, each shown as a checkable list item. A
 * null argument leaves that bound unchecked and blank. Tapping an item to check it opens a date
 * dialog; cancelling the dialog unchecks the item again, so the enable flag, check mark and tail
 * text stay in step. Callers read the enable and time properties after the form closes.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.UI.Components
{
	public partial class DateRangeForm : ucForm
	{
		public DateRangeForm(DateTime? startTime, DateTime? endTime)
		{
			InitializeComponent();

			// The flags are set first because the times are copied only for bounds that were
			// supplied. An unsupplied bound keeps its field default of the current time.
			_startTimeEnable = startTime.HasValue ? true : false;
			_endTimeEnable = endTime.HasValue ? true : false;
			if(_startTimeEnable) _startTime = startTime.Value;
			if(_endTimeEnable) _endTime = endTime.Value;

			if(_startTimeEnable)
			{
				liStartTime.Checked = true;
				liStartTime.TailText = _startTime.ToDateString();
			}
			else
			{
				liStartTime.Checked = false;
				liStartTime.TailText = "";
			}
			if(_endTimeEnable)
			{
				liEndTime.Checked = true;
				liEndTime.TailText = _endTime.ToDateString();
			}
			else
			{
				liEndTime.Checked = false;
				liEndTime.TailText = "";
			}
		}

		private void liStartTime_Click(object sender, EventArgs e)
		{
			// The check mark is toggled before the flag is copied from it, so the branch below
			// acts on the new state.
			liStartTime.Checked = !liStartTime.Checked;
			_startTimeEnable = liStartTime.Checked;
			if(_startTimeEnable == true)
			{
				DateEditForm dateForm = new DateEditForm(false);
				dateForm.Title = liStartTime.HeadText;
				if(dateForm.ShowDialog() == DialogResult.OK)
				{
					_startTime = dateForm.CurrentDateEx.Date;
					liStartTime.TailText = dateForm.CurrentDateEx.ToDateString();
				}
				else
				{
					_startTimeEnable = false;
					liStartTime.Checked = false;
				}
				dateForm.Dispose();
			}
			else
			{
				liStartTime.TailText = "";
			}
			liStartTime.Refresh();
		}

		private void liEndTime_Click(object sender, EventArgs e)
		{
			liEndTime.Checked = !liEndTime.Checked;
			_endTimeEnable = liEndTime.Checked;
			if(_endTimeEnable == true)
			{
				DateEditForm dateForm = new DateEditForm(false);
				dateForm.Title = liEndTime.HeadText;
				if(dateForm.ShowDialog() == DialogResult.OK)
				{
					_endTime = dateForm.CurrentDateEx.Date;
					liEndTime.TailText = dateForm.CurrentDateEx.ToDateString();
				}
				else
				{
					_endTimeEnable = false;
					liEndTime.Checked = false;
				}
				dateForm.Dispose();
			}
			else
			{
				liEndTime.TailText = "";
			}
			liEndTime.Refresh();
		}
	}
}
