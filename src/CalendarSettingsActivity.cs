/*
 * Lets the user manage an ordered list of calendar series entries by adding, renaming,
 * recolouring, deleting and drag-reordering rows, with each change saved through CalendarDatabase.
 * OnCreate wires the RecyclerView, its adapter and an ItemTouchHelper, and subscribes to the
 * adapter and drag events. Tapping a row records selectedPosition and opens a popup menu. Each
 * menu choice, like the toolbar add item, shows a dialog under an ActivityRequestCode, and the
 * branch of OnActivityResult for that code updates the adapter list and the database at
 * selectedPosition. Drag moves arrive from ItemDragCallback as ItemMoved events and renumber every
 * row's Rank.
 */
namespace App.Calendar;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using System;
using System.Linq;

[Activity(Label = "ActivityCalendarSetting")]
internal class CalendarSettingsActivity : AppCompatActivity
{
    const string SelectedPositionKey = "selectedPosition";
    PageListAdapter adapter;
    RecyclerView recyclerView;
    LinearLayoutManager layoutManager;
    ItemTouchHelper itemTouchHelper;
    /// <summary>
    /// Index of the row the popup menu was opened for. The edit, colour and delete branches of
    /// OnActivityResult read it after their dialog closes, so it must still point at the same row
    /// then.
    /// </summary>
    int selectedPosition;

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Restores the row index after the activity is recreated, so a dialog result that arrives
        // afterwards still targets the row that was chosen.
        if (savedInstanceState != null)
        {
            selectedPosition = savedInstanceState.GetInt(SelectedPositionKey);
        }
        SetContentView(Resource.Layout.ActivityCalendarSetting);
        var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
        SetSupportActionBar(toolbar);
        SupportActionBar.Title = GetString(Resource.String.action_setting);
        SupportActionBar.SetDisplayShowTitleEnabled(true);
        SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
        layoutManager = new LinearLayoutManager(this);
        recyclerView.SetLayoutManager(layoutManager);
        var divider = new DividerItemDecoration(this, DividerItemDecoration.Vertical);
        divider.Drawable = ContextCompat.GetDrawable(this, Resource.Drawable.divider);
        recyclerView.AddItemDecoration(divider);
        // Only vertical dragging is allowed and the swipe directions are 0, so rows can be
        // reordered but never swiped away.
        var dragCallback = new ItemDragCallback(ItemTouchHelper.Up | ItemTouchHelper.Down, 0);
        itemTouchHelper = new ItemTouchHelper(dragCallback);
        itemTouchHelper.AttachToRecyclerView(recyclerView);
        // The handler is subscribed after the helper is attached, but before any row exists to
        // drag.
        dragCallback.ItemMoved += OnItemMoved;
        adapter = new PageListAdapter();
        adapter.ItemSelected += OnItemSelected;
        adapter.ItemTouched += OnItemTouched;
        recyclerView.SetAdapter(adapter);
    }

    protected override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        outState.PutInt(SelectedPositionKey, selectedPosition);
    }

    public override bool OnCreateOptionsMenu(IMenu menu)
    {
        MenuInflater.Inflate(Resource.Menu.menu_add, menu);
        var tintColor = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.primary));
        // The add item is always shown in the toolbar, and its icon is tinted with the primary
        // colour.
        StringExtensions.Apply(menu.FindItem(Resource.Id.item_add), menuItem =>
        {
            menuItem.SetShowAsAction(ShowAsAction.Always);
            DrawableTint.ApplyTint(menuItem.Icon, tintColor);
        });
        return true;
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        switch (item.ItemId)
        {
            case Resource.Id.item_add:
                // Looking up the tag first means repeated taps open a single dialog instead of
                // stacking copies.
                if (SupportFragmentManager.FindFragmentByTag("inputFragment") == null)
                {
                    var dialog = TextInputDialog.Create(GetString(Resource.String.hint_event), string.Empty);
                    // The request code set here is the value that OnActivityResult switches on to
                    // choose the Add branch.
                    dialog.SetTargetFragment(null, (int)ActivityRequestCode.Add);
                    dialog.Show(SupportFragmentManager, "inputFragment");
                }
                return true;
            case Android.Resource.Id.Home:
                // The Up button leaves with a Canceled result. Each change has already been saved,
                // so nothing is lost.
                SetResult(Android.App.Result.Canceled);
                Finish();
                return true;
        }

        return base.OnOptionsItemSelected(item);
    }

    void OnItemSelected(object? sender, PageListAdapter.ItemEventArgs e)
    {
        selectedPosition = e.Position;
        var popupMenu = new PopupMenu(this, e.Holder.TitleLabel);
        popupMenu.MenuInflater.Inflate(Resource.Menu.menu_setting, popupMenu.Menu);
        popupMenu.MenuItemClick += OnPopupMenuItemClick;
        popupMenu.Show();
    }

    void OnPopupMenuItemClick(object? sender, PopupMenu.MenuItemClickEventArgs e)
    {
        switch (e.Item.ItemId)
        {
            case Resource.Id.item_edit:
                // The item is read before the tag check, so selectedPosition has to be a valid
                // index even when no new dialog is shown.
                var selectedItem = adapter.Items[selectedPosition];
                if (SupportFragmentManager.FindFragmentByTag("inputFragment") == null)
                {
                    var inputDialog = TextInputDialog.Create(GetString(Resource.String.hint_event), selectedItem.Description);
                    inputDialog.SetTargetFragment(null, (int)ActivityRequestCode.Edit);
                    inputDialog.Show(SupportFragmentManager, "inputFragment");
                }
                return;
            case Resource.Id.item_setColor:
                if (SupportFragmentManager.FindFragmentByTag("itemColorPicker") == null)
                {
                    var colorDialog = TabbedDialog.Create();
                    colorDialog.SetTargetFragment(null, (int)ActivityRequestCode.SetColor);
                    colorDialog.Show(SupportFragmentManager, "itemColorPicker");
                }
                return;
            case Resource.Id.item_delete:
                if (SupportFragmentManager.FindFragmentByTag("deleteItemMessageFragment") == null)
                {
                    var messageDialog = TextViewDialog.Create(adapter.Items[selectedPosition].Description, GetString(Resource.String.message_deleteCalendar));
                    messageDialog.SetTargetFragment(null, (int)ActivityRequestCode.Delete);
                    messageDialog.Show(SupportFragmentManager, "deleteItemMessageFragment");
                }
                return;
        }
    }

    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent? data)
    {
        switch (requestCode)
        {
            case (int)ActivityRequestCode.Add:
                using (var database = new CalendarDatabase(this))
                {
                    var entry = new SeriesStyle();
                    // The new entry ranks one past the last row's Rank, not past the count. For
                    // example, with ranks 0, 1 and 4 the new rank is 5, and an empty list gives 0.
                    entry.Rank = adapter.Items.Count > 0 ? adapter.Items.Last().Rank + 1 : 0;
                    entry.IsVisible = true;
                    entry.Description = data!.GetStringExtra("data")!;
                    entry.Color = Android.Graphics.Color.White;
                    // Position comes from the database row count, so it is separate from the Rank
                    // used to order the list.
                    entry.Position = database.CountRows() + 1;
                    // Each entry gets a random 32-hex-digit name, written without hyphens because
                    // of the "N" format.
                    entry.Name = Guid.NewGuid().ToString("N");
                    adapter.Items.Add(entry);
                    database.SaveEntry(entry);
                }
                // The whole list is refreshed, even though only one row was appended at the end.
                adapter.NotifyDataSetChanged();
                break;
            case (int)ActivityRequestCode.Edit:
                using (var database = new CalendarDatabase(this))
                {
                    var entry = adapter.Items[selectedPosition];
                    entry.Description = data!.GetStringExtra("data")!;
                    database.SaveEntry(entry);
                }
                // Only the edited row is redrawn, because its index did not change.
                adapter.NotifyItemChanged(selectedPosition);
                break;
            case (int)ActivityRequestCode.SetColor:
                var res = data.GetIntExtra("result", 0);
                // A result of 0 means no colour was chosen, so nothing is saved. This also means
                // the colour value 0 can never be stored.
                if (res == 0)
                {
                    return;
                }
                using (var database = new CalendarDatabase(this))
                {
                    var entry = adapter.Items[selectedPosition];
                    entry.Color = new Android.Graphics.Color(res);
                    database.SaveEntry(entry);
                }
                adapter.NotifyItemChanged(selectedPosition);
                break;
            case (int)ActivityRequestCode.Delete:
                using (var database = new CalendarDatabase(this))
                {
                    // The entry is taken before RemoveAt so that DeleteEntry receives the removed
                    // object. The remaining rows keep their old Rank values.
                    var entry = adapter.Items[selectedPosition];
                    adapter.Items.RemoveAt(selectedPosition);
                    database.DeleteEntry(entry, false);
                }
                adapter.NotifyDataSetChanged();
                break;
            default:
                base.OnActivityResult(requestCode, resultCode, data);
                break;
        }
    }

    private void OnItemTouched(object? sender, PageListAdapter.ItemEventArgs e)
    {
        // The helper is created in OnCreate, so this check only matters if a touch event arrives
        // before that.
        if (itemTouchHelper != null)
        {
            itemTouchHelper.StartDrag(e.Holder);
        }
    }

    /// <summary>
    /// Moves the dragged item in the backing list, then renumbers every Rank to match its index and
    /// saves every row. For example, with A,B,C,D and a move from 0 to 2, removing A gives B,C,D
    /// and inserting at 2 gives B,C,A,D, with ranks 0 to 3. OnMove fires for each step, so a long
    /// drag triggers several of these full saves.
    /// </summary>
    private void OnItemMoved(object? sender, ItemMovedEventArgs e)
    {
        int from = e.FromPosition;
        int to = e.ToPosition;

        var listItems = adapter.Items;
        {
            var item = listItems[from];
            listItems.RemoveAt(from);
            listItems.Insert(to, item);
        }
        for (int i = 0; i < listItems.Count; ++i)
        {
            listItems[i].Rank = i;
        }
        // Animates the single moved row. The Rank changes on the other rows are invisible, so they
        // need no redraw.
        adapter.NotifyItemMoved(from, to);

        using var database = new CalendarDatabase(this);
        for (int i = 0; i < listItems.Count; ++i)
        {
            database.SaveEntry(listItems[i]);
        }
    }

    class ItemDragCallback : ItemTouchHelper.SimpleCallback
    {
        public ItemDragCallback(int dragDirs, int swipeDirs) : base(dragDirs, swipeDirs)
        {
        }

        /// <summary>
        /// Long-press drag is turned off, so a drag only begins when OnItemTouched calls StartDrag.
        /// </summary>
        public override bool IsLongPressDragEnabled
        {
            get => false;
        }

        public override int GetDragDirs(RecyclerView? recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // Returns Up|Down for every holder, whatever directions were passed to the
            // constructor.
            return ItemTouchHelper.Up | ItemTouchHelper.Down;
        }

        /// <summary>
        /// Reports the source and target adapter positions to the activity, which reorders its
        /// list. Returning true either way tells ItemTouchHelper that the move was accepted.
        /// </summary>
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            if (ItemMoved == null)
            {
                return true;
            }
            ItemMoved.Invoke(this, new ItemMovedEventArgs() { FromPosition = viewHolder.AdapterPosition, ToPosition = target.AdapterPosition });
            return true;
        }

        /// <summary>
        /// Left empty because the callback was built with swipe directions 0.
        /// </summary>
        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
        }

        /// <summary>
        /// While a row is being dragged, its background is set to the highlight colour.
        /// Application.Context is used because the callback holds no activity reference.
        /// </summary>
        public override void OnSelectedChanged(RecyclerView.ViewHolder? viewHolder, int actionState)
        {
            if (actionState != ItemTouchHelper.ActionStateIdle)
            {
                viewHolder!.ItemView.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.rippleHighlight)));
            }
            base.OnSelectedChanged(viewHolder, actionState);
        }

        /// <summary>
        /// Runs when the interaction ends and clears the drag highlight by setting the background
        /// back to transparent.
        /// </summary>
        public override void ClearView(RecyclerView? recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);
            viewHolder!.ItemView.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }

        public event EventHandler<ItemMovedEventArgs>? ItemMoved;
    }

    class ItemMovedEventArgs : EventArgs
    {
        public int FromPosition { get; set; }
        public int ToPosition { get; set; }
    }

    /// <summary>
    /// Each value is a request code passed to SetTargetFragment, and OnActivityResult uses it to
    /// tell which dialog produced a result.
    /// </summary>
    enum ActivityRequestCode
    {
        Add, Edit, SetColor, Delete
    }
}
