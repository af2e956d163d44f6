/*
 * Shows a text field with live statistics and search highlighting on one Android screen. On
 * creation it sets the label language from the "Language" intent extra and restores the text kept
 * in the activity's preferences, and OnStop writes the text back. Each edit calls countAfterPause,
 * which waits one second and, if the text did not change and the field has focus, chains countText
 * onto the scan task. countText fills the shared fields uniq, charCounts, charCountsShown and the
 * four counters, which the main thread then copies into labels and the grid. Tapping a grid cell
 * highlights that character in the text, and the search button highlights up to three terms in
 * separate colours, with a count for each.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Linq;
using Android.Text.Style;
using System;
using Android.Views;
using Android.Text;
using System.Text;
using System.Threading;
using Android.Text.Method;

namespace Charcount
{
    /// <summary>
    /// Count results are kept in fields rather than returned, because countText runs off the main
    /// thread and the labels, the grid and the grid tap handler read them afterwards.
    /// </summary>
    [Activity(Label = "Activity2_Dark", Theme = "@style/AppTheme")]
    // тёмная тема, ссылается на элементы в файле activity2_dark
    public class Activity2_Dark : Activity
    {
        /// <summary>
        /// The field text read just before a count or a highlight; countText takes its own copy of
        /// it.
        /// </summary>
        string text;
        char[] uniq;
        ArrayAdapter<string> adapter;
        /// <summary>
        /// Raw character and count pairs from the latest count; the grid tap handler searches the
        /// text with these entries.
        /// </summary>
        string[] charCounts;
        /// <summary>
        /// Copy of charCounts with whitespace shown as escapes; this is what the grid displays.
        /// </summary>
        string[] charCountsShown;
        /// <summary>
        /// Word, sentence, paragraph and page totals written by countText and shown by
        /// countAfterPause.
        /// </summary>
        int nwords;
        int sentCount;
        int paraCount;
        int pageCount;
        /// <summary>
        /// Preferences key under which saveText and loadText store the field text.
        /// </summary>
        String SAVED_TEXT = "";
        // The last count started: each new one waits for it, so counts run one at a time.
        System.Threading.Tasks.Task scan = System.Threading.Tasks.Task.CompletedTask;


        /// <summary>
        /// Highlighted copy of the text, built fresh by each grid tap and each search.
        /// </summary>
        SpannableString ss1;

        /// <summary>
        /// Stores the current field text in this activity's private preferences; Commit writes it
        /// before the toast appears.
        /// </summary>
        private void saveText()
        {

            ISharedPreferencesEditor editor = GetPreferences(FileCreationMode.Private).Edit();
            editor.PutString(SAVED_TEXT, BigText.Text);
            editor.Commit();
            Toast.MakeText(this, "Text saved", ToastLength.Short).Show();


        }

        private void loadText()
        {

            // Falls back to empty text when nothing was stored, so the count in OnCreate is
            // skipped.
            string sav_text = GetPreferences(FileCreationMode.Private).GetString(SAVED_TEXT, "");
            BigText.Text = sav_text;
        }

        EditText BigText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity2_dark);

            // The layout is used in portrait orientation only.
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

            // Selects the label language; a value outside 0 to 6 matches no case below and leaves
            // the labels as the layout defines them.
            int language = Intent.Extras.GetInt("Language");

            BigText = FindViewById<EditText>(Resource.Id.editText);
            Button buttondelete = FindViewById<Button>(Resource.Id.buttondelete);
            EditText char1 = FindViewById<EditText>(Resource.Id.char1);
            EditText char2 = FindViewById<EditText>(Resource.Id.char2);
            EditText char3 = FindViewById<EditText>(Resource.Id.char3);

            TextView rezult1 = FindViewById<TextView>(Resource.Id.rezult1);
            TextView rezult2 = FindViewById<TextView>(Resource.Id.rezult2);
            TextView rezult3 = FindViewById<TextView>(Resource.Id.rezult3);

            TextView charl = FindViewById<TextView>(Resource.Id.charl);
            TextView chars = FindViewById<TextView>(Resource.Id.chars);
            TextView uniqcharl = FindViewById<TextView>(Resource.Id.uniqcharl);
            TextView uniqchars = FindViewById<TextView>(Resource.Id.uniqchars);
            TextView wordsl = FindViewById<TextView>(Resource.Id.wordsl);
            TextView words = FindViewById<TextView>(Resource.Id.words);
            TextView sentsl = FindViewById<TextView>(Resource.Id.sentsl);
            TextView sents = FindViewById<TextView>(Resource.Id.sents);
            TextView paral = FindViewById<TextView>(Resource.Id.paral);
            TextView para = FindViewById<TextView>(Resource.Id.para);
            TextView pagel = FindViewById<TextView>(Resource.Id.pagel);
            TextView page = FindViewById<TextView>(Resource.Id.page);
            Button Find1 = FindViewById<Button>(Resource.Id.Find1);
            Button buttonpaste = FindViewById<Button>(Resource.Id.buttonpaste);
            Button buttoncopy = FindViewById<Button>(Resource.Id.buttoncopy);
            GridView gridview = FindViewById<GridView>(Resource.Id.gridview);

            // переключить язык надписей в программе
            switch (language) // 0 - English, 1 - Russian, 2 - German, 3 - Spanish, 4 - French, 5 - Italian, 6- Portuguese
            {
                case 0:
                    charl.Text = "Char:";
                    uniqcharl.Text = "UniqChar:";
                    wordsl.Text = "Word:";
                    sentsl.Text = "Sent:";
                    paral.Text = "Para:";
                    pagel.Text = "Page:";
                    Find1.Text = "Search";
                    break;

                case 1:
                    charl.Text = "Симв:";
                    uniqcharl.Text = "УникСимв:";
                    wordsl.Text = "Слова:";
                    sentsl.Text = "Предл:";
                    paral.Text = "Абзацы:";
                    pagel.Text = "Страницы:";
                    Find1.Text = "Поиск";
                    break;

                case 2:
                    charl.Text = "Symbol:";
                    uniqcharl.Text = "UnikSymb:";
                    wordsl.Text = "Wort:";
                    sentsl.Text = "Satz:";
                    paral.Text = "Absatz:";
                    pagel.Text = "Seite:";
                    Find1.Text = "Suche";
                    break;

                case 3:
                    charl.Text = "Carácter:";
                    uniqcharl.Text = "ÚnicoCar:";
                    wordsl.Text = "Palabra:";
                    sentsl.Text = "Prop:";
                    paral.Text = "Párr:";
                    pagel.Text = "Páginas:";
                    Find1.Text = "Busca";
                    break;

                case 4:
                    charl.Text = "Symbole:";
                    uniqcharl.Text = "UniqSymb:";
                    wordsl.Text = "Mot:";
                    sentsl.Text = "Prop:";
                    paral.Text = "Para:";
                    pagel.Text = "Page:";
                    Find1.Text = "Quête";
                    break;

                case 5:
                    charl.Text = "Simboli:";
                    uniqcharl.Text = "UnicSimb:";
                    wordsl.Text = "Parola:";
                    sentsl.Text = "Frase:";
                    paral.Text = "Para:";
                    pagel.Text = "Pag:";
                    Find1.Text = "Ricerca";
                    break;

                case 6:
                    charl.Text = "Símbolos:";
                    uniqcharl.Text = "ÚnicCara:";
                    wordsl.Text = "Palavras:";
                    sentsl.Text = "Prop:";
                    paral.Text = "Pará:";
                    pagel.Text = "Págs:";
                    Find1.Text = "Busca";
                    break;

            }

            // Runs before the TextChanged handler is attached, so restoring the text does not
            // start a count by itself.
            loadText();

            // Counts the restored text right away. countAfterPause still only updates the labels if
            // the field has focus after its pause.
            if (BigText.Text.Length > 0)      // что-то есть
                countAfterPause();



            gridview.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
            {
                // Moves focus to the grid, so that the TextChanged raised by replacing the text
                // below does not lead to a recount unless the field has focus when the pause ends.
                gridview.RequestFocus(); 
                string tapped;

                // Cells alternate character and count, so an odd position is a count cell and maps
                // to the character cell before it: position 3 uses charCounts[2].
                if (e.Position % 2 == 0)                            // пары букв
                {
                    tapped = charCounts[e.Position];
                }
                else
                    tapped = charCounts[e.Position - 1];
                text = BigText.Text;
                ss1 = null;
                ss1 = new SpannableString(text);
                int index = 0;
                int count = 0;
                // Line breaks and U+2003 are not highlighted and only reset the text to plain,
                // which also clears earlier highlights; a space is highlighted like any other
                // character.
                if (tapped != "" & tapped != "\n" & tapped != "\r" & tapped != "\u2003")
                {
                    while ((index = text.IndexOf(tapped, index)) != -1)
                    {
                        count++;
                        ss1.SetSpan(
                        new BackgroundColorSpan(Android.Graphics.Color.DeepSkyBlue), index,
                        index + tapped.Length, SpanTypes.ExclusiveExclusive);
                        // Skipping past the whole match keeps matches from overlapping.
                        index += tapped.Length;
                    }
                    BigText.TextFormatted = ss1;
                }
                else { BigText.Text = text; }
            };

            buttondelete.Click += (sender, e) =>              // кнопка удаления текста
            {
                // With no text there is nothing to delete, so no dialog is shown.
                if (BigText.Text.Length == 0)
                    return;
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetTitle("Confirm delete");
                alert.SetMessage("Do you want to delete the text?");
                alert.SetPositiveButton("Delete", (senderAlert, args) =>
                {
                    // Besides clearing the field, the counters and labels are zeroed and the grid
                    // emptied at once, rather than after the pause.
                    BigText.Text = null;
                    chars.Text = "0";
                    uniqchars.Text = "0";
                    nwords = 0;
                    words.Text = nwords.ToString();
                    sentCount = 0;
                    sents.Text = sentCount.ToString();
                    paraCount = 0;
                    para.Text = paraCount.ToString();
                    pageCount = 0;
                    page.Text = pageCount.ToString();
                    adapter = null;
                    gridview.Adapter = adapter;
                });
                alert.SetNegativeButton("Cancel", (senderAlert, args) =>
                {
                    Toast.MakeText(this, "Cancelled!", ToastLength.Short).Show();
                });
                alert.Create().Show();
            };

            Find1.Click += (sender, e) =>                    // кнопка поиска
            {
                ss1 = null;
                text = BigText.Text;
                ss1 = new SpannableString(text);
                string term1 = char1.Text;
                string term2 = char2.Text;
                string term3 = char3.Text;
                int index = 0;
                int count = 0;
                // Each match is found after the end of the previous one, so matches never overlap:
                // searching "aaa" for "aa" gives 1.
                if (term1 != null & term1 != "")
                {
                    while ((index = text.IndexOf(term1, index)) != -1)
                    {
                        count++;
                        ss1.SetSpan(
                        new BackgroundColorSpan(Android.Graphics.Color.MediumSeaGreen), index,
                        index + term1.Length, SpanTypes.ExclusiveExclusive);
                        index += term1.Length;
                    }
                    rezult1.Text = count.ToString();
                    // The field is always replaced, so with no match the earlier highlighting goes.
                    BigText.TextFormatted = ss1;
                }
                else { rezult1.Text = null; BigText.Text = text; }

                // Spans for the second and third terms go onto the same ss1, so when it is
                // assigned again it carries the first term's highlights as well. Zero matches
                // leave the field as the first term left it.
                if (term2 != null & term2 != "")
                {
                    index = 0;
                    count = 0;
                    while ((index = text.IndexOf(term2, index)) != -1)
                    {
                        count++;
                        ss1.SetSpan(
                        new BackgroundColorSpan(Android.Graphics.Color.Magenta), index,
                        index + term2.Length, SpanTypes.ExclusiveExclusive);
                        index += term2.Length;
                    }
                    rezult2.Text = count.ToString();
                    if (count > 0)
                        BigText.TextFormatted = ss1;
                }
                else { rezult2.Text = null; } // не закрашиваем

                if (term3 != null & term3 != "")
                {
                    index = 0;
                    count = 0;
                    while ((index = text.IndexOf(term3, index)) != -1)
                    {
                        count++;
                        ss1.SetSpan(
                        new BackgroundColorSpan(Android.Graphics.Color.Orange), index,
                        index + term3.Length, SpanTypes.ExclusiveExclusive);
                        index += term3.Length;
                    }
                    rezult3.Text = count.ToString();
                    if (count > 0)
                        BigText.TextFormatted = ss1;
                }
                else { rezult3.Text = null; }

            };

            // Shared by every pending countAfterPause call. Typing "a" then "b" within a second:
            // the call for "a" wakes to "ab", finds a change and leaves the flag set; the call for
            // "ab" finds no change, clears it, and that call alone counts.
            bool BigTextChanging = false;     // признак, что ведётся редактирование

            BigText.TextChanged += (sender, e) =>            // набор текста)
            {
                countAfterPause();
                
            };

            // Each edit starts its own call, so several may wait at once; only a call whose text
            // is still current after the pause counts. Losing focus during the pause skips the
            // count.
            async void countAfterPause() // функция ожидания перед открытием потока, text = BigText
            {
                BigTextChanging = true;
                string textBeforePause = BigText.Text;
                await System.Threading.Tasks.Task.Delay(1000); // пауза 1 сек.
                text = BigText.Text;
                if (string.Equals(textBeforePause, text))
                    BigTextChanging = false;
                if (BigText.IsFocused && BigTextChanging == false)
                {
                    // countText fills uniq, charCounts, charCountsShown and the counters from the
                    // field text. It runs on a thread of its own, after any earlier count, and the
                    // labels and grid below wait for it without blocking the main thread.
                    scan = scan.ContinueWith(t => countText(), System.Threading.Tasks.TaskContinuationOptions.LongRunning);
                    await scan; // ждем завершения, не блокируя экран
                    // These reads happen after await scan, so countText has finished writing the
                    // fields they show.
                    chars.Text = text.Length.ToString();
                    uniqchars.Text = uniq.Length.ToString();
                    words.Text = nwords.ToString();
                    sents.Text = sentCount.ToString();
                    para.Text = paraCount.ToString();
                    page.Text = pageCount.ToString();

                    adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, charCountsShown);
                    gridview.Adapter = adapter;
                }
            }

            // Builds charCounts as pairs, with the character at the even index and its count at the
            // odd index after it. For "aba" that gives ["a","2","b","1"]. The grid shows these
            // pairs side by side.
            void countText()
            {
                string text = this.text; // the main thread may set the field while this runs
                uniq = text.Distinct().ToArray(); // уникальные
                string[] charCounts = new string[uniq.Length * 2]; // grid taps read the field: set when whole

                for (int i = 0; i < uniq.Length; i++)
                {
                    charCounts[i * 2] = uniq[i].ToString();

                    // The counters are reset at the start of every pass over uniq and recounted
                    // over the whole text, so the values left are those of the last pass.
                    nwords = 0;
                    sentCount = 0;
                    paraCount = 0;
                    pageCount = 0;
                    bool sentenceEnded = false;
                    bool paragraphEnded = false;
                    int count = 0;

                    for (int z = 0; z < text.Length; z++)
                    {
                        if (text.Length != 0)
                        {
                            // The first character that is not a space, tab, newline or U+2003
                            // opens word 1. After that, a word starts at each such character that
                            // follows one of them, so "  hi\tyo" gives 2.
                            if (nwords == 0) // первое слово
                            {
                                if (text[z] != ' ' && text[z] != '\t' && text[z] != '\n' && text[z] != 8195)
                                    nwords++;
                            }
                            else if (z > 0)
                            {
                                if (text[z] != ' ' && text[z] != '\n' && text[z] != '\t' && text[z] != 8195
                                    && (text[z - 1] == ' ' || text[z - 1] == '\t' || text[z - 1] == '\n' || text[z - 1] == 8195))
                                    nwords++;
                            }
                        }
                        // Sentence 1 opens at the first character that is neither whitespace nor .
                        // ! ?, so leading punctuation does not start a sentence.
                        if (sentCount == 0)
                        {
                            if (text[z] != ' ' && text[z] != '\n' && text[z] != '\t' && text[z] != '\r'
                                && text[z] != 8195 && text[z] != '.' && text[z] != '!' && text[z] != '?')
                                sentCount++;
                        }
                        // A sentence end is . ! or ? followed by whitespace, which sets
                        // sentenceEnded. The next character that is neither whitespace nor
                        // punctuation then opens a new sentence, so "Hi. Yo!" gives 2 and "Hi.Yo"
                        // gives 1.
                        if (z > 1)
                        {
                            // A . ! or ? followed by a non-whitespace character ends nothing, so
                            // "3.14 is pi" stays one sentence.
                            if (text[z - 1] == '.' || text[z - 1] == '!' || text[z - 1] == '?')
                            {
                                if (text[z] == ' ' || text[z] == '\n' || text[z] == '\t' || text[z] == '\r' || text[z] == 8195)
                                {
                                    if (!sentenceEnded && sentCount > 0) sentenceEnded = true;
                                }
                            }
                        }
                        if (sentenceEnded == true && text[z] != ' ' && text[z] != '\n' && text[z] != '\t'
                            && text[z] != '\r' && text[z] != 8195 && text[z] != '.' && text[z] != '!' && text[z] != '?')
                        {
                            sentCount++; sentenceEnded = false;
                        }

                        // Paragraphs: the first visible character opens paragraph 1. Each \n, \f
                        // or U+2003 sets paragraphEnded, and the next visible character opens
                        // another, so blank lines in between add nothing. "a\n\nb" gives 2.
                        if (paraCount == 0)
                        {
                            if (text[z] != ' ' && text[z] != '\n' && text[z] != '\t' && text[z] != '\r' && text[z] != 8195)
                                paraCount++;
                        }
                        if (paraCount > 0)
                        {
                            if (text[z] == '\n' || text[z] == '\f' || text[z] == 8195) paragraphEnded = true;
                        }
                        if (paragraphEnded == true && text[z] != ' ' && text[z] != '\n' && text[z] != '\t'
                            && text[z] != '\r' && text[z] != '\f' && text[z] != 8195)
                        {
                            paraCount++; paragraphEnded = false;
                        }

                        if (pageCount == 0)
                        {
                            if (BigText.Text.Length > 0) pageCount = 1;
                        }
                        if (text[z] == 8195 && pageCount > 0)
                            pageCount++;

                        // Counts how often this pass's character occurs; its count is stored in
                        // the odd slot right after it.
                        if (charCounts[i * 2] == text[z].ToString())
                            count++;
                    }

                    charCounts[i * 2 + 1] = count.ToString();
                }
                // Empty text gives no unique characters, so the loop never runs and would leave
                // the earlier totals; this resets them.
                if (text.Length == 0)
                {
                    nwords = 0; sentCount = 0; paraCount = 0; pageCount = 0;
                }

                // charCountsShown is the copy shown in the grid, with whitespace replaced by
                // visible escapes. charCounts keeps the raw characters, because the grid click
                // handler searches the text with them.
                this.charCounts = charCounts;
                // The array copy lets the escapes below replace elements without changing
                // charCounts.
                charCountsShown = (string[])charCounts.Clone(); //копия

                // Steps by 2 so only character cells are rewritten and count cells stay as
                // numbers.
                for (int i = 0; i < charCountsShown.Length; i += 2)
                {
                    switch (charCounts[i])
                    {
                        case " ": charCountsShown[i] = "\\s"; break;
                        case "\r": charCountsShown[i] = "\\r"; break;
                        case "\n": charCountsShown[i] = "\\n"; break;
                        case "\t": charCountsShown[i] = "\\t"; break;
                        // U+2003, the page and paragraph marker, appears in the grid as "\f".
                        case "\u2003": charCountsShown[i] = "\\f"; break;
                    }

                }
            }

            buttonpaste.Click += (sender, e) =>
            {
                // Closes the screen; OnStop then saves the text.
                Finish();
            };

        }

        /// <summary>
        /// Saving here stores the text whenever the screen stops, including after the button above
        /// closes it.
        /// </summary>
        protected override void OnStop()        // вызывается когда activity "closed"
        {
            saveText();
            base.OnStop();
        }

    }


}
