/*
 * Declares an awaitable dialog that reports whether the primary or cancel button was chosen.
 */
namespace App.Dialogs
{
    public enum DialogBoxResult
    {
        PrimaryButton,
        CancelButton
    }

    public interface IDialogService
    {
        Task<DialogBoxResult> ShowDialogAsync();
    }
}
