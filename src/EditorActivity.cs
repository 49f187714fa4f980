using Android.App;
using Android.OS;
using Android.Views;

namespace App.Calendar
{
    /// <summary>
    /// Edits the title of the calendar entry that CalendarFragment2 passes in as XML. Leaving
    /// through Up saves it and reports Ok, so the caller redraws that row.
    /// </summary>
    [Activity(Label = "ActivityEditor")]
    internal class EditorActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private CalendarEntry entry;
        private LineNumberEditText editText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            entry = CalendarEntry.FromXml(Intent.GetStringExtra(StringTable.Get(40374)));

            // Created in code, as TextInputDialog creates its EditText, and shown as the whole
            // screen.
            editText = new LineNumberEditText(this)
            {
                Text = entry.Title
            };
            SetContentView(editText);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                SaveEntry();
                SetResult(Result.Ok);
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Blank text deletes the entry, as the delete menu item does; any other text is saved with
        /// the statement parsed from it, as ImportText does.
        /// </summary>
        private void SaveEntry()
        {
            entry.Title = editText.Text;
            using (CalendarDatabase database = new CalendarDatabase(this))
            {
                if (string.IsNullOrWhiteSpace(entry.Title))
                {
                    database.DeleteItem(entry);
                }
                else
                {
                    Statement statement = new Statement { Date = entry.Date, Period = entry.Index };
                    statement.ParseLines(entry.Title);
                    database.SaveItem(entry, statement);
                }
            }
        }
    }
}
