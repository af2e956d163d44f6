using Android.App;
using Android.Content;
using Android.Widget;
using Charcount;
using Xunit;

// Each test launches Activity2_Dark as the device does, on a data folder of its own.
public class ScreenTests
{
    readonly string data = Directory.CreateTempSubdirectory("charcount-test").FullName;

    ActivityThread Launch(int language = 0) =>
        ActivityThread.Launch(new Activity2_Dark(), new Intent().PutExtra("Language", language), data);

    static string Text(ActivityThread screen, string id) => ((TextView)screen.Activity.Views[id]).Text;

    [Fact]
    public void LabelsFollowTheLanguageExtra()
    {
        var russian = Launch(1);
        string[] labels = { "charl", "uniqcharl", "wordsl", "sentsl", "paral", "pagel", "Find1" };
        Assert.Equal(new[] { "Симв:", "УникСимв:", "Слова:", "Предл:", "Абзацы:", "Страницы:", "Поиск" },
            labels.Select(id => Text(russian, id)));
        var other = Launch(9);
        Assert.Equal(new[] { "Char:", "UniqChar:", "Word:", "Sent:", "Para:", "Page:", "Search" },
            labels.Select(id => Text(other, id)));
    }
}
