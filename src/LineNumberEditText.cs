/*
 * An edit text that paints a gutter in its left padding and numbers each '\n'-separated logical
 * line there. A wrapped line gets one number, placed on its first visual row. The gutter and
 * numbers are drawn before the base draw, so the text is painted over them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using AndroidX.Core.Content;

namespace App.Calendar
{
	//行番号付きの文字入力
	[Android.Runtime.Register("com.sysato.apps.scrollcalendar.LineNoEditText")]
	class LineNumberEditText : AndroidX.AppCompat.Widget.AppCompatEditText
	{
		//1
		public LineNumberEditText(Context context) : base(context)
		{

		}
		//2
		public LineNumberEditText(Context context, IAttributeSet attributeSet) : base(context, attributeSet)
		{

		}
		//3
		public LineNumberEditText(Context context, IAttributeSet attributeSet, int defStyleAttr) : base(context, attributeSet, defStyleAttr)
		{
			// Only this constructor sets the white background; the other two keep whatever the
			// theme provides.
			SetBackgroundColor(Android.Graphics.Color.White);
		}
		//描画
		protected override void OnDraw(Canvas canvas)
		{
			int 行番号;
			int 論理行IX;
			bool 改行後;
			int 行開終了IX;
			Paint ペン;
			Rect 描画範囲, 行範囲, 数字の大きさ;
			int 行IX, 行座標;
			string 行番号文字;
			string[] 行カウンタ = base.Text.Split('\n');
			行番号 = 1;
			論理行IX = 0;
			改行後 = true;
			行開終了IX = 0;
			canvas.Save();
			ペン = new Paint();
			ペン.Color = new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.embossDown));
			描画範囲 = new Rect();
			GetDrawingRect(描画範囲);
			// The gutter spans from the view's left edge to 5 units (converted by
			// DensityConverter) short of the left padding.
			描画範囲.Right = this.PaddingLeft - DensityConverter.ToPixels(5);
			描画範囲.Top += this.PaddingTop;
			描画範囲.Bottom -= this.PaddingBottom;
			canvas.DrawRect(描画範囲, ペン);
			// Clipping keeps wide numbers inside the gutter; canvas.Restore below removes the clip
			// before the text is drawn.
			canvas.ClipRect(描画範囲);
			ペン.TextSize = this.TextSize;
			if (行カウンタ.Length != 0)
			{
				// 行開終了IX is the character offset just past the current logical line's newline; for
				// "ab\ncd" it starts at 3.
				行開終了IX = 行カウンタ[0].Length + 1;
			}
			行範囲 = new Rect();
			数字の大きさ = new Rect();
			// The width of "!" serves as the width of each digit, so a number is right-aligned at
			// gutter width minus that width times its digit count.
			ペン.GetTextBounds("!", 0, 1, 数字の大きさ);
			ペン.Color = Android.Graphics.Color.SteelBlue;
			for (行IX = 0; 行IX < this.LineCount; 行IX++)
			{
				if ((改行後))
				{
					base.Layout.GetLineTop(行IX);
					行座標 = this.GetLineBounds(行IX, 行範囲);
					行番号文字 = 行番号.ToString();
					canvas.DrawText(行番号文字, 描画範囲.Width() - 数字の大きさ.Width() * 行番号文字.Length, 行座標, ペン);
					改行後 = false;
				}

				if (行開終了IX == base.Layout.GetLineEnd(行IX))
				{
					論理行IX = 論理行IX + 1;
					if ((行カウンタ.Length > 論理行IX))
					{
						行開終了IX = 行開終了IX + 行カウンタ[論理行IX].Length + 1;
					}

					改行後 = true;
					行番号 = 行番号 + 1;
				}

			}
			ペン.Dispose();
			canvas.Restore();
			base.OnDraw(canvas);
		}
	}
}
