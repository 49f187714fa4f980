// Stand-in for the Android platform (Mono.Android): Android.Text and Android.Text.Style.
using System.Collections.Generic;
using System.Text;

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public int Length() => text.Length;

        public SpannableStringBuilder Append(string value)
        {
            text.Append(value);
            return this;
        }

        /// <summary>
        /// Stores any range unchecked; Android throws for spans outside the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add((what, start, end, flags));

        public override string ToString() => text.ToString();
    }

    public abstract class Layout
    {
        public int GetLineTop(int line) => throw StandIn.Unsupported("Layout.GetLineTop");

        public int GetLineEnd(int line) => throw StandIn.Unsupported("Layout.GetLineEnd");
    }
}

namespace Android.Text.Style
{
    public class UnderlineSpan : Java.Lang.Object
    {
    }
}
