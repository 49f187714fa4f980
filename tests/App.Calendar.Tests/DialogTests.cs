/*
 * Checks that each dialog type, recreated from its saved Bundle, still has the request code it was
 * opened with. One case is a target fragment that the fragment manager hands back; the other is no
 * target, where only the saved state carries the code.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using Xunit;

namespace App.Calendar.Tests
{
    public class DialogTests
    {
        [Fact]
        public void ARecreatedDialogKeepsItsTargetAndRequestCode()
        {
            Func<DialogFragment>[] dialogs =
            {
                DatePickerFragment.Create, TabbedDialog.Create, () => ChoiceDialog.Create("t", new[] { "a" }, 0),
                () => TextInputDialog.Create("t", "a"), () => TextViewDialog.Create("t", "a"),
            };
            foreach (var create in dialogs)
            {
                // Opened from a fragment: the fragment manager itself gives the target and its code back.
                var target = new Fragment();
                var dialog = create();
                // The second instance gets the same target again before OnCreate, as the fragment
                // manager would restore it. The saved state alone must not overwrite it.
                dialog.SetTargetFragment(target, 7);
                var state = new Bundle();
                dialog.OnSaveInstanceState(state);
                dialog = create();
                dialog.SetTargetFragment(target, 7);
                dialog.OnCreate(state);
                Assert.Same(target, dialog.TargetFragment);
                Assert.Equal(7, dialog.TargetRequestCode);

                // Opened from the activity: only the saved state carries the code, through two rotations.
                dialog.SetTargetFragment(null, 5);
                // Two rounds show that a dialog which itself got the code only from state saves it
                // again.
                for (int rotation = 0; rotation < 2; rotation++)
                {
                    state = new Bundle();
                    dialog.OnSaveInstanceState(state);
                    dialog = create();
                    dialog.OnCreate(state);
                }
                Assert.Equal(5, dialog.TargetRequestCode);
            }
        }
    }
}
