// Stands in for an Android device: launches Activity2_Dark as `am start --ei KEY N` does, passes
// the user's typing and taps from standard input to it, and prints the screen after each.
using System.Text;
using Android.App;
using Android.Content;
using Android.Text.Style;
using Android.Widget;
using Charcount;

var intent = new Intent();
string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "charcount-device");
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--data")
        data = args[++i];
    else if (args[i] == "--ei" && i + 2 < args.Length)
        intent.PutExtra(args[++i], int.Parse(args[++i]));
}

var activity = new Activity2_Dark();
var screen = ActivityThread.Launch(activity, intent, data);
Print();
string line;
while (!screen.Stopped && (line = Console.ReadLine()) != null && line != "back")
{
    if (Act(line))
        Print();
    else
        Console.WriteLine("no such view or command: " + line);
}
if (!screen.Stopped)
{
    screen.Stop();
    Print();
}

bool Act(string line)
{
    string[] words = line.Split(' ', 3);
    string rest = line[(words[0].Length + (words.Length > 1 ? 1 : 0))..];
    var view = words.Length > 1 ? activity.Views.GetValueOrDefault(words[1]) : null;
    string argument = words.Length > 2 ? words[2] : "";
    Action action = words[0] switch
    {
        "type" when view is EditText field => () =>
        {
            field.RequestFocus();
            // The whole text is set in one step, so TextChanged fires once. On a device, typing
            // changes the text one key at a time.
            field.Text = argument.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\t", "\t").Replace("\\u2003", "\u2003");
        },
        "tap" when view is Button button => () => button.PerformClick(),
        "cell" when view is GridView grid && int.TryParse(argument, out int n) && n >= 0 && n < (grid.Adapter?.Count ?? 0) =>
            () => grid.PerformItemClick(n),
        "dialog" when activity.Dialog?.Buttons.Find(b => b.Text == rest) is Button pressed => () => pressed.PerformClick(),
        _ => null,
    };
    if (action != null)
        screen.Run(action);
    return action != null;
}

// Every view with an id in the layout's order, highlights as {Colour:text}, then dialog and toasts.
void Print()
{
    Console.WriteLine("----");
    foreach (var (id, view) in activity.Views)
    {
        if (view is GridView grid)
            Console.WriteLine(id + ": " + string.Join(" ", Enumerable.Range(0, grid.Adapter?.Count ?? 0).Select(i => grid.Adapter.GetItem(i))));
        else if (view is TextView field)
            Console.WriteLine(id + ": " + Marked(field));
    }
    if (activity.Dialog is AlertDialog dialog)
        Console.WriteLine($"dialog: {dialog.Title} | {dialog.Message} | " + string.Join(" ", dialog.Buttons.Select(b => $"[{b.Text}]")));
    activity.Toasts.ForEach(toast => Console.WriteLine("toast: " + toast));
    activity.Toasts.Clear();
}

static string Marked(TextView field)
{
    string text = field.Text;
    var spans = field.TextFormatted.Spans;
    var marked = new StringBuilder();
    for (int i = 0; i <= text.Length; i++)
    {
        marked.Append('}', spans.Count(span => span.End == i));
        foreach (var span in spans.Where(span => span.Start == i))
            marked.Append('{').Append(((BackgroundColorSpan)span.What).BackgroundColor.Name).Append(':');
        if (i < text.Length)
            marked.Append(text[i] switch { '\n' => "\\n", '\r' => "\\r", '\t' => "\\t", '\u2003' => "\\u2003", char c => c.ToString() });
    }
    return marked.ToString();
}
