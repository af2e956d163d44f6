// Stands in for Android's Android.Widget: text views, buttons, a grid with its adapter, and toasts.
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength { Short }

    public class TextView : View
    {
        string text = "";
        SpannableString formatted;

        public event EventHandler TextChanged;

        public string Text
        {
            get => text;
            set => SetText(value ?? "", null);
        }

        public SpannableString TextFormatted
        {
            get => formatted ?? new SpannableString(text);
            set => SetText(value.ToString(), value);
        }

        void SetText(string value, SpannableString spans)
        {
            text = value;
            formatted = spans;
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class EditText : TextView { }

    public class Button : TextView
    {
        public event EventHandler Click;

        /// <summary>
        /// This always returns true. Android's PerformClick returns true only when a click listener
        /// ran.
        /// </summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        object GetItem(int position);
    }

    public class ArrayAdapter<T> : IListAdapter
    {
        readonly IList<T> items;

        /// <summary>
        /// The context and layout resource are ignored here. Android's ArrayAdapter inflates each
        /// item's view from that resource.
        /// </summary>
        public ArrayAdapter(Context context, int resource, IList<T> objects) => items = objects;

        public int Count => items.Count;

        public object GetItem(int position) => items[position];
    }

    public class AdapterView : View
    {
        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; init; }
        }

        public IListAdapter Adapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs { Position = position });
            return true;
        }
    }

    public class GridView : AdapterView { }

    public class Toast
    {
        Context context;
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) =>
            new Toast { context = context, text = text };

        public void Show() => context.Toasts.Add(text);
    }
}
