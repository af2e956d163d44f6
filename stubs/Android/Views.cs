// Stands in for Android's Android.Views: a view with an id, and one focused view per screen.
using Android.App;
using Android.Content;

namespace Android.Views
{
    public class View
    {
        public int Id { get; set; }

        public Context Context { get; internal set; }

        public bool IsFocused => ((Activity)Context).CurrentFocus == this;

        public bool RequestFocus()
        {
            ((Activity)Context).CurrentFocus = this;
            return true;
        }
    }
}
