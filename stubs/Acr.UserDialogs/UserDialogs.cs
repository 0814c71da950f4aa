// Stand-in for the Acr.UserDialogs package (not served here): the loading dialog and the toast
// the app calls, kept as state that the phone stand-in prints.
using System;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Titles of the loading dialogs open now, the newest last.</summary>
        public System.Collections.Generic.List<string> OpenLoadings { get; } = new System.Collections.Generic.List<string>();

        public string LastToast { get; set; }

        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            if (!show) return new Closer(() => { });
            OpenLoadings.Add(title);
            return new Closer(() => OpenLoadings.Remove(title));
        }

        public void Toast(string message) => LastToast = message;

        private class Closer : IDisposable
        {
            private Action close;
            public Closer(Action close) { this.close = close; }
            public void Dispose() { close?.Invoke(); close = null; }
        }
    }
}
