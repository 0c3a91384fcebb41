/*
 * Show wraps MessageDialog and returns its operation unawaited, so callers await it for the chosen
 * command.
 */
using Windows.Foundation;
using Windows.UI.Popups;

namespace RFIDIM_Mobile
{
    //알림 팝업
    public static class MessageBox
    {
        public static IAsyncOperation<IUICommand> Show(string content, string title)
        {
            return new MessageDialog(content, title).ShowAsync();
        }
    }
}
