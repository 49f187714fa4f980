/*
 * Holds one calendar entry (a date, an integer, and two strings) and converts it to and from a
 * single XML element whose attributes carry each value. FromXml and ToXml use the same attribute
 * names and date format, so an entry written by ToXml reads back with the same values. Clone gives
 * an independent copy. BuildSpannedText renders the Title text one line at a time and underlines
 * each line that Statement.StatementLine.Parse reports as valid.
 */
using System;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Linq;
using Android.Text;
using Android.Text.Style;

namespace App.Calendar
{
	//予定を格納する
	class CalendarEntry
	{
		//日付
		private DateTime 指_日付 = new DateTime();
		public DateTime Date
		{
			get
			{
				return 指_日付;
			}
			set
			{
				指_日付 = value;
			}
		}
		//予定色ID
		private int 指_予定色ID = 0;
		public int Index
		{
			get
			{
				return 指_予定色ID;
			}
			set
			{
				指_予定色ID = value;
			}
		}
		//予定メモ
		private string 指_予定メモ = string.Empty;
		public string Title
		{
			get
			{
				return 指_予定メモ;
			}
			set
			{
				指_予定メモ = value;
			}
		}
		//予定カレンダーID
		private string 指_予定カレンダーID = string.Empty;
		public string Note
		{
			get
			{
				return 指_予定カレンダーID;
			}
			set
			{
				指_予定カレンダーID = value;
			}
		}
		//XMLから予定を作成
		public static CalendarEntry FromXml(string xmlText)
		{
			var 結果 = new CalendarEntry();
			// XDocument.Parse throws on malformed text; an attribute that is absent leaves the
			// matching field at its default (DateTime default, 0, or empty string).
			var XML内容 = XDocument.Parse(xmlText);
			{
				var withBlock = XML内容.Root.Attribute("Date");
				if (withBlock != null)
				{
					// The text must match "yyyy/MM/dd" exactly, and the null provider means the
					// current culture is used; any other layout makes ParseExact throw
					// FormatException.
					結果.Date = DateTime.ParseExact(withBlock.Value, "yyyy/MM/dd", null);
				}
			}
			{
				var withBlock = XML内容.Root.Attribute("Key");
				if (withBlock != null)
				{
					// The second argument, 0, is the fallback passed to ParseIntOrDefault.
					結果.Index = StringExtensions.ParseIntOrDefault(withBlock.Value, 0);
				}
			}
			{
				var withBlock = XML内容.Root.Attribute("Note");
				if (withBlock != null)
				{
					// The "Note" attribute feeds Title, and the "Calendar" attribute below feeds
					// Note; ToXml writes the same pairs back.
					結果.Title = withBlock.Value;
				}
			}
			{
				var withBlock = XML内容.Root.Attribute("Calendar");
				if (withBlock != null)
				{
					結果.Note = withBlock.Value;
				}
			}
			return 結果;

		}
		//予定をXMLに変換
		public string ToXml()
		{
			XDocument XML内容 = new XDocument();
			XML内容.Add(new XElement("CalendarItem"));
			// The date is written in the same format FromXml parses, so the two stay compatible.
			XML内容.Root.SetAttributeValue("Date", this.Date.ToString("yyyy/MM/dd"));
			XML内容.Root.SetAttributeValue("Key", this.Index.ToString());
			XML内容.Root.SetAttributeValue("Note", this.Title);
			XML内容.Root.SetAttributeValue("Calendar", this.Note);
			// XDocument.ToString returns the element markup without an XML declaration.
			return XML内容.ToString();


		}
		//クローン
		public CalendarEntry Clone()
		{

			// A memberwise copy; since strings are immutable, changing the copy's values does not
			// affect this entry.
			return new CalendarEntry()
			{
				Date = this.Date,
				Index = this.Index,
				Title = this.Title,
				Note = this.Note
			};


		}
		//装飾を付けた予定を返す
		public SpannableStringBuilder BuildSpannedText()
		{
			string[] 予定行;
			int 開始IX;
			var 結果 = new SpannableStringBuilder();
			// Only '\n' splits lines, so a '\r' from "\r\n" stays at the end of a line.
			予定行 = this.Title.Split('\n');
			開始IX = 0;
			int 行番号 = 0;
			foreach (string 予定行の最中 in 予定行)
			{
				// The separator goes before every line but the first, restoring the original
				// breaks, leading empty lines included.
				if (行番号++ > 0)
				{
					結果.Append("\n");
				}
				var 行情報 = Statement.StatementLine.Parse(予定行の最中);
				結果.Append(予定行の最中);
				if (行情報.IsValid)
				{
					// For "ab\ncd" the first span is 0..2, then 開始IX becomes 2, and the second
					// line's span is 2..5, so it also takes in the '\n' that was appended before
					// it.
					結果.SetSpan(new UnderlineSpan(), 開始IX, 結果.Length(), SpanTypes.ExclusiveExclusive);
				}
				開始IX = 結果.Length();
			}

			return 結果;

		}
		//XMLの名前
		private class CalendarXmlNames
		{
			public const string CalendarItemElement = "CalendarItem";
			public const string DateAttribute = "Date";
			public const string CalendarAttribute = "Calendar";
			public const string NoteAttribute = "Note";
			public const string KeyAttribute = "Key";
		}
	}
}
