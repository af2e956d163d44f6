// Stands in for Android's Android.Text, Android.Text.Style and Android.Text.Method: text with spans.
using Android.Graphics;

namespace Android.Text
{
    public enum SpanTypes { ExclusiveExclusive = 33 }

    public class SpannableString
    {
        readonly string text;

        // Each span with the range it covers, in the order they were set.
        public readonly List<(object What, int Start, int End)> Spans = new();

        public SpannableString(string text) => this.text = text;

        public void SetSpan(object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));

        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public class BackgroundColorSpan
    {
        public BackgroundColorSpan(Color color) => BackgroundColor = color;

        public Color BackgroundColor { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { }
}
