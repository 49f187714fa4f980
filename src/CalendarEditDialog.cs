/*
 * Shows a dialog listing named entries that CalendarDatabase keeps under a request code, and
 * returns the tapped entry's label to whoever opened it. Users can also add, rename, delete and
 * drag-reorder entries, and every change is saved back to the database. NewInstance puts the
 * request code into Arguments. OnCreateDialog reads it, builds the adapter and wires the adapter's
 * events. Add and rename go through a TextInputDialog whose answer comes back in OnActivityResult,
 * keyed by DialogRequest. selectedPosition carries the row chosen in the popup menu through to
 * that answer, and it is kept across fragment recreation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using PopupMenu = AndroidX.AppCompat.Widget.PopupMenu;

namespace App.Calendar
{
    class CalendarEditDialog:DialogFragment
    {
        /// <summary>
        /// Bundle key for the entries; nothing in this class reads or writes it.
        /// </summary>
        private const string CALENDARSKEY = "Calendar";

        private const string REQUESTCODEKEY = "RequestCode";

        private const string SELECTEDPOSITIONKEY = "SelectedPosition";

        /// <summary>
        /// Picks which stored list the adapter loads, and the key that delete, add and rename pass
        /// to SaveLinks.
        /// </summary>
        private int requestCode;

        /// <summary>
        /// Row index last chosen from the popup menu; the Edit result and the delete action both
        /// act on it.
        /// </summary>
        private int selectedPosition;

        private PlaylistAdapter adapter;

        private RecyclerView recyclerView;
        private LinearLayoutManager layoutManager;

        /// <summary>
        /// Drives drag reordering; drags start only through StartDrag, because long-press drag is
        /// turned off in ItemMoveCallback.
        /// </summary>
        private ItemTouchHelper itemTouchHelper;

        private TextView messageTextView;

        public CalendarEditDialog()
        {
        }

        /// <summary>
        /// The request code travels in Arguments rather than a field so it is still there when the
        /// system recreates the fragment.
        /// </summary>
        public static CalendarEditDialog NewInstance(int requestCode)
        {
            var fragment = new CalendarEditDialog();

            var args = new Bundle();
            args.PutInt(REQUESTCODEKEY, requestCode);
            fragment.Arguments = args;

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // The key is only written when there was no target fragment, so this restores the
                // target request code that the activity-result path in Adapter_ItemClick relies
                // on.
                if (savedInstanceState.ContainsKey(REQUESTCODEKEY))
                    SetTargetFragment(null, savedInstanceState.GetInt(REQUESTCODEKEY));

                selectedPosition = savedInstanceState.GetInt(SELECTEDPOSITIONKEY);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Pairs with OnCreate: with no target fragment, the request code is stored here so it
            // can be put back after recreation.
            if (TargetFragment == null)
                outState.PutInt(REQUESTCODEKEY, this.TargetRequestCode);

            outState.PutInt(SELECTEDPOSITIONKEY, selectedPosition);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            requestCode = Arguments.GetInt(REQUESTCODEKEY);

            // The adapter uses the request code to choose its entries; ShowUnregisteredMessage
            // below depends on adapter.Items being filled here.
            adapter = new(requestCode);

            //項目選択
            adapter.ItemClicked += Adapter_ItemClick;

            //編集、削除ボタン押下
            adapter.ThumbnailClicked += Adapter_ItemLongClick;

            //ドラッグ開始通知
            adapter.ItemTouched += Adapter_StartDrag;

            // Inflated without a parent because the AlertDialog hosts the view through SetView.
            View view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_select_calendar, null, false);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);

            //一列ずつ縦にスクロールするレイアウト
            layoutManager = new LinearLayoutManager(Context);

            recyclerView.SetLayoutManager(layoutManager);

            //仕切り線
            DividerItemDecoration divider = new(Context, DividerItemDecoration.Vertical);
            divider.Drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.tml);

            recyclerView.AddItemDecoration(divider);

            recyclerView.SetAdapter(adapter);

            // 3 is ItemTouchHelper.Up or Down, so rows move only vertically; 0 turns swiping off.
            ItemMoveCallback actionCallback = new(3, 0);
            actionCallback.ItemMoved += Adapter_Moved;

            itemTouchHelper = new ItemTouchHelper(actionCallback);
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            ImageView imageViewAdd = view.FindViewById<ImageView>(Resource.Id.image_add);
            imageViewAdd.Click += ImageViewAdd_Click;

            messageTextView = view.FindViewById<TextView>(Resource.Id.messageTextView);

            //まだ何もデータを追加してない場合は、未登録メッセージを表示
            ShowUnregisteredMessage();

            var alertDialogBuilder = new AlertDialog.Builder(Activity);
            alertDialogBuilder.SetView(view);
            alertDialogBuilder.SetNegativeButton(Resource.String.close, Close);

            return alertDialogBuilder.Create();
        }

        /// <summary>
        /// 未登録メッセージを表示。カレンダー情報記録ファイルが楜在しないか、記録していない場合に表示される。
        /// </summary>
        private void ShowUnregisteredMessage()
        {
            // Called after every add, rename and delete, so the empty message and the list swap
            // visibility as the count reaches or leaves zero.
            if (adapter.Items.Count == 0)
            {
                messageTextView.Visibility = ViewStates.Visible;
                recyclerView.Visibility = ViewStates.Gone;
            }
            else
            {
                messageTextView.Visibility = ViewStates.Gone;
                recyclerView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Reports each single-step move to Adapter_Moved and tints the dragged row while it is
        /// held.
        /// </summary>
        class ItemMoveCallback : ItemTouchHelper.SimpleCallback
        {
            public ItemMoveCallback(int dragDirs, int swipeDirs) : base(dragDirs, swipeDirs)
            {
            }

            //１行ずつドラッグします
            public override bool IsLongPressDragEnabled => false;

            // 1行ずつ上下にドラッグ制御
            public override int GetDragDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                return ItemTouchHelper.Up | ItemTouchHelper.Down;
            }

            public event EventHandler<MoveEventArgs> ItemMoved;
            public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
            {
                // Fires once each time the dragged row crosses a neighbour, so a drag from row 0
                // to row 2 reports 0→1 and then 1→2.
                if (ItemMoved != null)
                    ItemMoved(this, new MoveEventArgs { FromPosition = viewHolder.AdapterPosition, ToPosition = target.AdapterPosition });

                // Returning true tells ItemTouchHelper the move is accepted; the list itself is
                // reordered in Adapter_Moved.
                return true;
            }

            public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
            {
                //使用しない
            }

            public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
            {
                // Fires for any non-idle state, but swiping is off, so in practice this is the
                // start of a drag.
                if (actionState != ItemTouchHelper.ActionStateIdle)
                {
                    //ドラッグ開始時に背景色を変更
                    viewHolder.ItemView.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.Content_ExText)));
                }

                base.OnSelectedChanged(viewHolder, actionState);
            }
            
            public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
                base.ClearView(recyclerView, viewHolder);
                // Runs after the drag ends and removes the tint set in OnSelectedChanged.
                viewHolder.ItemView.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }

        /// <summary>
        /// Carries one step of a drag from ItemMoveCallback to Adapter_Moved, as adapter positions.
        /// </summary>
        class MoveEventArgs: EventArgs
        {
            private int movedFrom, movedTo;
            public int FromPosition { 
                get
                {
                    return movedFrom;
                }
                set
                {
                    movedFrom = value;
                } 
            }
            public int ToPosition {
                get
                {
                    return movedTo;
                }
                set
                {
                    movedTo = value;
                }
            }
        }

        /// <summary>
        /// Request codes handed to TextInputDialog through SetTargetFragment; OnActivityResult uses
        /// them to tell its answers from any other result.
        /// </summary>
        enum DialogRequest
        {
            Add = 0,
            Edit = 1
        }

        /// <summary>
        /// 項目選択。選択した名前を呼び出し元へ返して閉じる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Adapter_ItemClick(object sender, PlaylistAdapter.ItemClickEventArgs e)
        {
            string name = e.Holder.Item.Label;
            // Entries with an empty label are ignored and the dialog stays open.
            if (name.Length == 0)
                return;

            var intent = new Intent();
            intent.PutExtra(TextInputDialog.EXTRA, name);

            // With a target fragment, the result is delivered by a direct call. Otherwise it goes
            // to the hosting activity through a one-shot pending result under the saved target
            // request code.
            if (TargetFragment != null)
            {
                TargetFragment.OnActivityResult(TargetRequestCode, (int)Result.Ok, intent);
            }
            else
            {
                PendingIntent pendingIntent = Activity.CreatePendingResult(TargetRequestCode, intent, PendingIntentFlags.OneShot);
                try
                {
                    // Any exception from Send is caught and dropped, so the dialog still closes.
                    pendingIntent.Send(Result.Ok);
                }
                catch
                {
                }
            }

            Dismiss();
        }

        /// <summary>
        /// ポップアップメニュー表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Adapter_ItemLongClick(object sender, PlaylistAdapter.ItemClickEventArgs e)
        {
            // Saved first because the menu handler runs later and needs to know which row the menu
            // was opened on.
            selectedPosition = e.Position;

            var menu = new PopupMenu(Context, (View)sender);
            menu.MenuInflater.Inflate(Resource.Menu.popup_menu_select_calendar, menu.Menu);
            menu.MenuItemClick += Menu_MenuItemClick;
            menu.Show();
        }

        /// <summary>
        /// 追加ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageViewAdd_Click(object sender, System.EventArgs e)
        {
            // The tag check stops a second input dialog from opening if the button is tapped again
            // while one is showing.
            if (ParentFragmentManager.FindFragmentByTag(TextInputDialog.FRAGMENTNAME) == null)
            {
                TextInputDialog newFragment = TextInputDialog.Create(GetString(Resource.String.window_title_add_calendar), string.Empty);

                newFragment.SetTargetFragment(this, (int)DialogRequest.Add);

                newFragment.Show(ParentFragmentManager, TextInputDialog.FRAGMENTNAME);
            }
        }

        /// <summary>
        /// ポップアップメニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int resID = e.Item.ItemId;

            //編集
            if (resID == Resource.Id.menu_edit)
            {
                if (ParentFragmentManager.FindFragmentByTag(TextInputDialog.FRAGMENTNAME) == null)
                {
                    // The input dialog opens pre-filled with the current label of the row chosen
                    // in the popup.
                    TextInputDialog newFragment = TextInputDialog.Create(GetString(Resource.String.window_title_edit_calendar), adapter.Items[selectedPosition].Label);

                    newFragment.SetTargetFragment(this, (int)DialogRequest.Edit);

                    newFragment.Show(ParentFragmentManager, TextInputDialog.FRAGMENTNAME);
                }
            }
            else if (resID == Resource.Id.menu_delete)
            {
                using var db = new CalendarDatabase(Activity);
                {
                    // The row is removed from the adapter first, so SaveLinks writes the list
                    // without it.
                    adapter.RemoveItem(selectedPosition);

                    db.SaveLinks(requestCode, adapter.Items);

                    ShowUnregisteredMessage();
                }
            }
        }

        /// <summary>
        /// アクティビティからの戻り値受け取り
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Only the two codes this dialog gives TextInputDialog are handled here; any other
            // code goes to the base class.
            if(requestCode == (int)DialogRequest.Add || requestCode == (int)DialogRequest.Edit)
            {
                switch((DialogRequest)requestCode)
                {
                    //追加
                    case DialogRequest.Add:
                    {
                        using var fileManager = new CalendarDatabase(Activity);
                        {
                            // The new label is appended through the adapter, and the whole list is
                            // then saved under this dialog's request code.
                            adapter.AddItem(data.GetStringExtra(TextInputDialog.EXTRA));
                            fileManager.SaveLinks(this.requestCode, adapter.Items);
                            ShowUnregisteredMessage();
                        }
                        break;
                    }

                    //編集
                    case DialogRequest.Edit:
                    {
                        using var fileManager = new CalendarDatabase(Activity);
                        {
                            // selectedPosition is restored in OnCreate, so the rename still hits
                            // the chosen row if the fragment was recreated while the input dialog
                            // was open.
                            adapter.Items[selectedPosition].Label = data.GetStringExtra(TextInputDialog.EXTRA);

                            adapter.NotifyItemChanged(selectedPosition);

                            fileManager.SaveLinks(this.requestCode, adapter.Items);

                            ShowUnregisteredMessage();
                        }
                        break;
                    }
                }
            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// ドラッグ開始
        /// </summary>
        private void Adapter_StartDrag(object sender, PlaylistAdapter.ItemClickEventArgs e)
        {
            if(itemTouchHelper != null)
            {
                itemTouchHelper.StartDrag(e.Holder);
            }
        }

        /// <summary>
        /// ドラッグ後のアイテムの位置を移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Adapter_Moved(object sender, MoveEventArgs e)
        {
            int movedFrom = e.FromPosition;
            int movedTo = e.ToPosition;

            // Remove then insert shifts the rows in between. For [A,B,C] moved from 0 to 1,
            // removing gives [B,C] and inserting A at 1 gives [B,A,C].
            var calendar = adapter.Items[movedFrom];
            adapter.Items.RemoveAt(movedFrom);
            adapter.Items.Insert(movedTo, calendar);

            // 移動後の並び順で優先度を更新
            for (int i = 0; i < adapter.Items.Count; i++)
            {
                adapter.Items[i].Row = i;
            }

            // Notifying after the list change keeps the RecyclerView animation in line with
            // adapter.Items.
            adapter.NotifyItemMoved(movedFrom, movedTo);

            using var fileManager = new CalendarDatabase(Context);
            {
                // The moved entry's Column, not this dialog's request code, picks where the
                // reordered list is saved.
                fileManager.SaveLinks(calendar.Column, adapter.Items);
            }
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        /// <summary>
        /// Handler for the dialog's negative button; closing this way returns nothing to the
        /// caller.
        /// </summary>
        private void Close(object sender, DialogClickEventArgs e)
        {
            Dismiss();
        }
     }
}
