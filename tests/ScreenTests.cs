/*
 * Drives Activity2_Dark through ActivityThread and checks what the screen shows: labels, the six
 * counts, the character grid, highlight spans, dialogs, toasts and saved text. Type, Tap and Press
 * each wrap one user action in screen.Run, so when they return, every continuation the action left
 * has run. Launch replaces the screen field, so later helpers act on the newest activity, and
 * relaunching on the same folder shows what the last run saved. Counts, Grid and Highlights
 * flatten views into strings so one Assert.Equal compares them.
 */
using Android.App;
using Android.Content;
using Android.Text.Style;
using Android.Widget;
using Charcount;
using Xunit;

// Each test launches Activity2_Dark as the device does, on a data folder of its own, and acts on
// it through the main thread, which returns once the screen is idle.
public class ScreenTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so a second Launch in one test reuses this
    /// folder, which TextIsKeptBetweenRuns and CloseFinishesAndSaves rely on.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory("charcount-test").FullName;
    ActivityThread screen;

    ActivityThread Launch(int language = 0) =>
        screen = ActivityThread.Launch(new Activity2_Dark(), new Intent().PutExtra("Language", language), data);

    TextView View(string id) => (TextView)screen.Activity.Views[id];

    /// <summary>
    /// Focus comes first because, as CountingRules shows, the field is not recounted if it has lost
    /// focus when the pause ends.
    /// </summary>
    void Type(string id, string text) => screen.Run(() =>
    {
        View(id).RequestFocus();
        View(id).Text = text;
    });

    void Tap(string id) => screen.Run(() => ((Button)View(id)).PerformClick());

    void Press(string button) => screen.Run(() => screen.Activity.Dialog.Buttons.Find(b => b.Text == button).PerformClick());

    string Counts => string.Join(" ", new[] { "chars", "uniqchars", "words", "sents", "para", "page" }.Select(id => View(id).Text));

    string Grid
    {
        get
        {
            var grid = (GridView)screen.Activity.Views["gridview"];
            return string.Join(" ", Enumerable.Range(0, grid.Adapter?.Count ?? 0).Select(i => grid.Adapter.GetItem(i)));
        }
    }

    string Highlights => string.Join(" ", View("editText").TextFormatted.Spans
        .Select(s => $"{((BackgroundColorSpan)s.What).BackgroundColor.Name} {s.Start}-{s.End}"));

    [Fact]
    public void LabelsFollowTheLanguageExtra()
    {
        string[] labels = { "charl", "uniqcharl", "wordsl", "sentsl", "paral", "pagel", "Find1" };
        Launch(1);
        Assert.Equal(new[] { "Симв:", "УникСимв:", "Слова:", "Предл:", "Абзацы:", "Страницы:", "Поиск" }, labels.Select(id => View(id).Text));
        Launch(9);
        Assert.Equal(new[] { "Char:", "UniqChar:", "Word:", "Sent:", "Para:", "Page:", "Search" }, labels.Select(id => View(id).Text));
    }

    [Fact]
    public void TypingCountsAfterThePause()
    {
        Launch();
        Type("editText", "Hi. Yo!\nNew one.");
        // "Hi. Yo!\nNew one." has 16 characters and 12 distinct ones. The grid lists each
        // character once, in order of first appearance, followed by its count, with space shown as
        // \s.
        Assert.Equal("16 12 4 3 2 1", Counts);
        Assert.Equal("H 1 i 1 . 2 \\s 2 Y 1 o 2 ! 1 \\n 1 N 1 e 2 w 1 n 1", Grid);
        // A long text is counted off the main thread, which meanwhile takes the next step.
        string seen = null;
        screen.Run(() =>
        {
            View("editText").Text = string.Concat(Enumerable.Range(0, 20000).Select(i => (char)('\u4E00' + i % 1000)));
            // Look is async void, so ActivityThread counts it as pending and Run waits for it.
            // After 1100 ms the counts still show the short text, and once Run returns they show
            // the long text: 20000 characters cycling through 1000 code points.
            Look();
            async void Look() { await Task.Delay(1100); seen = Counts; }
        });
        Assert.Equal("16 12 4 3 2 1", seen);
        Assert.Equal("20000 1000 1 1 1 1", Counts);
    }

    [Fact]
    public void CountingRules()
    {
        Launch();
        // Words part at space, tab, newline and U+2003, not at \r, and a leading space opens none;
        // "Hi.Yo" is one sentence; the blank line adds no paragraph but U+2003 adds one, and a page.
        Type("editText", " Hi.Yo a\tb\r\n\nc\u2003d");
        // Checking the figures: 16 characters, 14 distinct, and U+2003 listed in the grid as \f.
        Assert.Equal("16 14 5 1 3 2", Counts);
        Assert.Equal("\\s 2 H 1 i 1 . 1 Y 1 o 1 a 1 \\t 1 b 1 \\r 1 \\n 2 c 1 \\f 1 d 1", Grid);
        // A field that loses focus before the pause ends is not recounted.
        screen.Run(() =>
        {
            View("editText").Text = "changed";
            View("char1").RequestFocus();
        });
        Assert.Equal("16 14 5 1 3 2", Counts);
    }

    [Fact]
    public void TappingACellHighlightsItsCharacter()
    {
        Launch();
        Type("editText", "ab\nb");
        var grid = (GridView)screen.Activity.Views["gridview"];
        // Cells alternate character and count, so cell 2 is the b of "ab\nb", and its spans cover
        // offsets 1 and 3.
        screen.Run(() => grid.PerformItemClick(2));
        Assert.Equal("DeepSkyBlue 1-2 DeepSkyBlue 3-4", Highlights);
        screen.Run(() => grid.PerformItemClick(0));
        screen.Run(() => grid.PerformItemClick(3));
        Assert.Equal("DeepSkyBlue 1-2 DeepSkyBlue 3-4", Highlights);
        screen.Run(() => grid.PerformItemClick(4));
        Assert.Equal("", Highlights);
        Assert.Equal("ab\nb", View("editText").Text);
    }

    [Fact]
    public void SearchCountsAndColoursThreeTerms()
    {
        Launch();
        Type("editText", "aaa b c");
        Type("char1", "aa");
        Type("char2", "b");
        Type("char3", "c");
        Tap("Find1");
        // "aa" counts once in "aaa" and gets a single span at 0-2, so matches do not overlap.
        Assert.Equal("1 1 1", $"{View("rezult1").Text} {View("rezult2").Text} {View("rezult3").Text}");
        Assert.Equal("MediumSeaGreen 0-2 Magenta 4-5 Orange 6-7", Highlights);
        Type("char1", "");
        Type("char2", "");
        Type("char3", "");
        Tap("Find1");
        Assert.Equal("  ", $"{View("rezult1").Text} {View("rezult2").Text} {View("rezult3").Text}");
        Assert.Equal("", Highlights);
    }

    [Fact]
    public void DeleteAsksFirst()
    {
        Launch();
        Tap("buttondelete");
        Assert.Null(screen.Activity.Dialog);
        Type("editText", "ab");
        Tap("buttondelete");
        Assert.Equal("Confirm delete", screen.Activity.Dialog.Title);
        Press("Cancel");
        Assert.Equal(new[] { "Cancelled!" }, screen.Activity.Toasts);
        Assert.Equal("ab", View("editText").Text);
        Tap("buttondelete");
        Press("Delete");
        Assert.Equal("", View("editText").Text);
        Assert.Equal("0 0 0 0 0 0", Counts);
        Assert.Equal("", Grid);
    }

    [Fact]
    public void TextIsKeptBetweenRuns()
    {
        Launch();
        Type("editText", "x\r\u2003y");
        screen.Stop();
        Assert.Equal(new[] { "Text saved" }, screen.Activity.Toasts);
        Launch();
        Assert.Equal("x\r\u2003y", View("editText").Text);
        // 4 characters, all distinct. U+2003 splits the two words and adds a paragraph and a page,
        // while \r adds nothing.
        Assert.Equal("4 4 2 1 2 2", Counts);
    }

    [Fact]
    public void CloseFinishesAndSaves()
    {
        Launch();
        Type("editText", "kept");
        Tap("buttonpaste");
        // The tap finishes the activity, so Run stops the screen itself, and the next Launch finds
        // the text saved.
        Assert.True(screen.Stopped);
        Launch();
        Assert.Equal("kept", View("editText").Text);
    }
}
