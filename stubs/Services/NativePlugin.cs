// Stand-in for the phone's native UI plugin: toast, share sheet and text input dialog.
using System;

namespace Services
{
    public static class NativePlugin
    {
        public static void ShowToast(string message)
        {
            Console.WriteLine("Toast: " + message);
        }

        public static void ShowShareSheet(string app, string text)
        {
            Console.WriteLine("Share sheet (" + app + "): " + text);
        }

        /// <summary>
        /// A dialog with a text field; nobody types in it here.
        /// </summary>
        public static void ShowTextDialog(string title, string okButton, string cancelButton)
        {
            Console.WriteLine("Dialog: " + title + " [" + okButton + "] [" + cancelButton + "]");
        }
    }
}
