/*
 * A modal picker lists instrument headers, optionally limited to one category, in a paged list box
 * and leaves out the instrument whose id is passed in. The constructor builds the search condition
 * and sets the shared InstrumentManager.IsSearchState flag. It then wires the list box to the
 * callbacks that fetch pages, draw rows and handle taps. A tap loads the full instrument into
 * SelectInstrument and sets DialogResult to OK. The top button sets Cancel. Both paths set
 * IsSearchState back to false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.Documenting.Instruments;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Documenting.Serialization.DIInstruments;
using SelreFen.Application.Core;
using ALVENEX.Documenting;
namespace ALVENEX.UI.Documenting.Tasks
{
	public partial class DUTSelectForm : ucForm
	{
		private ucListBox _listBox = null;
		private TInstrument _selectInstrument = null;

		public TInstrument SelectInstrument
		{
			get { return _selectInstrument; }
			set { _selectInstrument = value; }
		}
		/// <summary>
		/// Built in the constructor and read by both the item count query and every page fetch in
		/// GetData.
		/// </summary>
		InstrumentSearchCondition _searchCondition = null;

		public DUTSelectForm(InstrumentCategory _category, Guid removeID)
		{
			InitializeComponent();
			SuspendLayout();

			//关闭窗口
			toolBar.TopButton.DialogResult = DialogResult.None;
			toolBar.TopButton.Tapped += TopButton_Click;

			titleBar.Title = StringsManager.GetString(EnumDescription.GetEnumDescription(_category));

			_searchCondition = new InstrumentSearchCondition();
			// Both the condition and this id must be set before InitialListBox, because the list
			// box's callbacks read them.
			_removeID = removeID;
			// None means no category filter, so SearchAll is set and the category is left unset.
			if (_category == InstrumentCategory.None)
			{
				InstrumentManager.IsSearchState = false;
				_searchCondition.SearchAll = true;
			}
			else
			{
				InstrumentManager.IsSearchState = true;
				_searchCondition.SearchAll = false;
				_searchCondition.Category = (int)_category;
			}

			InitialListBox();

			ResumeLayout(false);
		}

		void TopButton_Click(object sender, EventArgs e)
		{
			InstrumentManager.IsSearchState = false;
			this.DialogResult = DialogResult.Cancel;
		}

		void InitialListBox()
		{
			_listBox = new ucListBox(true);
			// Only the count query depends on SearchAll; GetData always passes the condition to
			// LoadSearchInstrumentHeaders.
			if (_searchCondition.SearchAll)
				_listBox.TotalItemCount = InstrumentManager.GetInstrumentCount();
			else
				_listBox.TotalItemCount = InstrumentManager.GetSearchInstrumentCount(_searchCondition);
			_listBox.GetData = GetData;
			_listBox.DrawItem = DrawItem;
			_listBox.OnItemClicked = OnItemClicked;
			_listBox.GetTailImage = GetTailImage;

			_listBox.Location = new Point(0, 60);
			_listBox.Size = new Size(540, 420);
			_listBox.Visible = true;
			_listBox.Parent = this;
		}


		void DrawItem(Graphics g, LBItem lbItem)
		{
			Rectangle bounds = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

			DIInstrumentHeader item = lbItem.BindingContext as DIInstrumentHeader;

			Font textFont = lbItem.TextFont;
			Font secondtextFont = lbItem.SecondTextFont;


			Brush textBrush = lbItem.TextBrush;
			// Splits the row into two columns and two rows. For example, a 540-wide item gives
			// bounds 530; with a 30-wide tail image, each column is (530-30)/2 = 250 wide.
			int width = (bounds.Width - lbItem.TailImage.Width) / 2;
			int height = bounds.Height / 2;

			g.DrawString(item.Name, textFont, textBrush
			, new Rectangle(bounds.Left + 4, bounds.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

			g.DrawString(item.SN, textFont, textBrush
			, new Rectangle(bounds.Left + width, bounds.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);

			g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(item.Category))
			, secondtextFont, textBrush
			, new Rectangle(bounds.Left + 4, bounds.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

			g.DrawString(item.CreateTime.ToDateTimeString(" "), secondtextFont, textBrush
			, new Rectangle(bounds.Left + width, bounds.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
		}

		List<object> GetData(int index, int count)
		{
			List<DIInstrumentHeader> results = InstrumentManager.LoadSearchInstrumentHeaders(index, count, _searchCondition);
			// The excluded id is dropped after the page is fetched, so a page that contains it
			// returns one item fewer than count.
			results.RemoveAll(instrument => instrument.Id == _removeID);
			return results.ConvertAll<object>(task => { return task; });
		}

		void OnItemClicked(LBItem item)
		{
			InstrumentManager.IsSearchState = false;
			// BindingContext holds the header supplied by GetData; only its Id is used to load the
			// full instrument.
			SelectInstrument = InstrumentManager.Load((item.BindingContext as DIInstrumentHeader).Id);
			this.DialogResult = DialogResult.OK;
		}

		Image GetTailImage(LBItem item)
		{
			return ImagesManager.DetailArrow;
		}

		Guid _removeID;
	}
}
