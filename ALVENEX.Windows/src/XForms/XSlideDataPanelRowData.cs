/*
 * Holds one row's column values, split from a comma-separated string by Parse, which is the only
 * way to create an instance.
 */
using System;
using System.Windows.Forms;
using ALVENEX;

namespace ALVENEX.Windows.XForms
{
	public class XSlideDataPanelRowData : IDisposable
	{
		#region 변수

		private	string[]	colDatas		= null;
		private	bool		disposed		= false;
		#endregion

		#region 속성

		public string[] ColDatas
		{
			get { return	this.colDatas; }
			set { this.colDatas = value; }
		}
		#endregion

		#region 생성자

		private XSlideDataPanelRowData( string[] colDatas ) {
			this.colDatas = colDatas;
		}
		#endregion

		#region 소멸자

		~XSlideDataPanelRowData() {
			this.Dispose( false );
		}
		#endregion

		#region Dispose
		public void Dispose() {
			this.Dispose( true );
			GC.SuppressFinalize( this );
		}
		/// <summary>
		/// Repeated calls do nothing. The array is blanked with Array.Clear only on an explicit
		/// Dispose, which also empties any array handed in through ColDatas.
		/// </summary>
		protected virtual void Dispose( bool disposing ) {
			if( this.disposed )
				return;

			if( disposing && colDatas != null ) {
				System.Array.Clear( this.colDatas, 0, this.colDatas.Length );
				colDatas = null;
			}
			this.disposed = true;
		}
		#endregion

		#region static

		public static XSlideDataPanelRowData Parse( string data ) {
			// There is no trimming or quote handling, so "a,,b" gives three entries with an empty
			// middle one.
			string[] datas = data.Split( ',' );
			return new XSlideDataPanelRowData( datas );
		}
		#endregion
	}
}
