/*
 * Holds two integers and a label. Copy returns a new instance carrying the same values. Label
 * starts null, while the integers start at 0.
 */
using AndroidX.Preference;

namespace App.Calendar
{
	class DisplayOptions
	{
		//情報
		private int 指_情報 = 0;
		public int Column
		{
			get
			{
				return 指_情報;
			}
			set
			{
				指_情報 = value;
			}
		}
		//カレンダーID
		private int 指_カレンダーID = 0;
		public int Row
		{
			get
			{
				return this.指_カレンダーID;
			}
			set
			{
				this.指_カレンダーID = value;
			}
		}
		//カレンダー表示名
		private string 指_カレンダー_表示名;
		public string Label
		{
			get
			{
				return this.指_カレンダー_表示名;
			}
			set
			{
				this.指_カレンダー_表示名 = value;
			}
		}
		//クローン
		public DisplayOptions Copy()
		{
			return new DisplayOptions()
			{
				Column = this.Column,
				Row = this.Row,
				Label = this.Label
			};


		}
	}
}
