// Stands in for Android's Android.App: the activity, its dialogs, and the main thread that
// launches it, runs its code and its async continuations, and stops it.
using System.Collections.Concurrent;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : Context
    {
        internal string DataDir;

        public Intent Intent { get; internal set; }

        public ScreenOrientation RequestedOrientation { get; set; }

        public View CurrentFocus { get; internal set; }

        public bool IsFinishing { get; private set; }

        // The dialog on screen, if any.
        public AlertDialog Dialog { get; internal set; }

        // The views of the layout that carry an id, by id name, in the layout's order.
        public readonly OrderedDictionary<string, View> Views = new();

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        protected internal virtual void OnStop() { }

        public void Finish() => IsFinishing = true;

        public T FindViewById<T>(int id) where T : View => (T)Views.Values.FirstOrDefault(v => v.Id == id);

        public ISharedPreferences GetPreferences(FileCreationMode mode) =>
            new SharedPreferences(Path.Combine(DataDir, GetType().Name + ".json"));

        // Inflates the app's layout: its XML is embedded in the app's assembly, and its ids are
        // those of the app's Resource class.
        public void SetContentView(int layoutResID)
        {
            var app = GetType().Assembly;
            string Name(string type, int value) => app.GetType(GetType().Namespace + ".Resource+" + type)
                .GetFields().First(f => (int)f.GetValue(null) == value).Name;
            string layout = "." + Name("Layout", layoutResID) + ".xml";
            var ids = app.GetType(GetType().Namespace + ".Resource+Id");
            XNamespace android = "http://schemas.android.com/apk/res/android";
            using var xml = app.GetManifestResourceStream(app.GetManifestResourceNames().First(n => n.EndsWith(layout)));
            foreach (var element in XDocument.Load(xml).Root.DescendantsAndSelf())
            {
                string id = (string)element.Attribute(android + "id");
                if (id == null)
                    continue;
                id = id[(id.IndexOf('/') + 1)..];
                var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(View);
                var view = (View)Activator.CreateInstance(type);
                view.Id = (int)ids.GetField(id).GetValue(null);
                view.Context = this;
                if (view is TextView textView)
                    textView.Text = (string)element.Attribute(android + "text");
                Views.Add(id, view);
            }
        }
    }

    public class AlertDialog
    {
        Activity activity;

        public string Title { get; private set; }
        public string Message { get; private set; }
        public List<Button> Buttons { get; } = new();

        public void Show() => activity.Dialog = this;

        public void Dismiss()
        {
            if (activity.Dialog == this)
                activity.Dialog = null;
        }

        public class Builder
        {
            readonly AlertDialog dialog = new();

            public Builder(Context context) => dialog.activity = (Activity)context;

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler handler) => AddButton(text, handler);

            public Builder SetNegativeButton(string text, EventHandler handler) => AddButton(text, handler);

            // A dialog button runs its handler, then closes the dialog.
            Builder AddButton(string text, EventHandler handler)
            {
                var button = new Button { Text = text };
                button.Click += (sender, e) =>
                {
                    handler(dialog, e);
                    dialog.Dismiss();
                };
                dialog.Buttons.Add(button);
                return this;
            }

            public AlertDialog Create() => dialog;
        }
    }

    // The main thread: all of the activity's code, its async continuations included, runs on the
    // thread that calls Run, which returns once the screen is idle.
    public sealed class ActivityThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new();
        int pending;

        ActivityThread(Activity activity) => Activity = activity;

        public Activity Activity { get; }

        public bool Stopped { get; private set; }

        // Launches the activity as Android's activity manager does: hands it the intent, creates
        // it, then gives the first focusable view, the first field, focus.
        public static ActivityThread Launch(Activity activity, Intent intent, string dataDir)
        {
            var thread = new ActivityThread(activity);
            activity.Intent = intent;
            activity.DataDir = dataDir;
            thread.Run(() =>
            {
                activity.OnCreate(null);
                activity.Views.Values.OfType<EditText>().FirstOrDefault()?.RequestFocus();
            });
            return thread;
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        // An async void method starts and completes an operation, so none pending means idle.
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref pending);

        // Runs a user's action, then every continuation it leaves until no async method is
        // pending; a screen that has finished is then stopped.
        public void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
                while (pending > 0 || queue.Count > 0)
                {
                    var (callback, state) = queue.Take();
                    callback(state);
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
            if (Activity.IsFinishing)
                Stop();
        }

        // Stops the screen when it finishes or the user leaves it.
        public void Stop()
        {
            if (Stopped)
                return;
            Stopped = true;
            Run(Activity.OnStop);
        }
    }
}
