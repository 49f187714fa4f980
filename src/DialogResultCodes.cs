namespace App.Calendar
{
    /// <summary>
    /// Extra keys under which the dialogs return their results; each equals the key its reader
    /// takes.
    /// </summary>
    internal static class DialogResultCodes
    {
        public const string ListDialogFragmentResult = "selection";
        public const string ListDialogEditTextFragmentResult = "data";
        public const string PagerDialogFragmentResult = "result";
        public const string DatePickerDialogFragmentResult = "SelectedMonth";
    }
}
