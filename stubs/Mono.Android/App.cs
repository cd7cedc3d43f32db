// Stand-in for Xamarin.Android's Android.App: activities, dialogs and the host that runs them.
// No Android runtime for C# runs here; Host keeps what Android keeps for the phone and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class ActionBar
    {
        /// <summary>
        /// Hide does nothing in this stub; on Android it hides the action bar.
        /// </summary>
        public void Hide() { }
    }

    public class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        internal Activity caller;
        internal int requestCode = -1;
        Result result = Result.Canceled;
        Intent resultData;
        View content;

        public Intent Intent { get; set; }
        public ActionBar ActionBar { get; } = new ActionBar();
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public void SetContentView(int layoutResID) => content = Inflate(layoutResID);
        public T FindViewById<T>(int id) where T : View => content.FindViewById<T>(id);
        public View Find(string name) => content?.Find(name);
        public IEnumerable<View> Views => content?.All ?? Enumerable.Empty<View>();
        /// <summary>
        /// The new activity's OnCreate runs before this call returns in this stub; Android starts
        /// the activity later, after the current callback ends.
        /// </summary>
        public void StartActivity(Intent intent) => Host.Start(intent, this);
        public void StartActivityForResult(Intent intent, int requestCode) => Host.Start(intent, this, requestCode);
        public void SetResult(Result resultCode, Intent data = null) { result = resultCode; resultData = data; }
        /// <summary>
        /// Runs the action at once on the calling thread under the Ui lock, whereas Android runs it
        /// on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action) { lock (Host.Ui) action(); }

        public void Finish()
        {
            Host.Activities.Remove(this);
            // The caller's OnActivityResult runs at once, inside Finish, in this stub; Android
            // delivers the result later, when the caller comes back to the front.
            if (requestCode >= 0) caller.OnActivityResult(requestCode, result, resultData);
        }
    }

    public class Dialog
    {
        public string Title, Message;
        public readonly Dictionary<string, EventHandler<DialogClickEventArgs>> Buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();
        internal View view;
        public void Show() { lock (Host.Ui) Host.Dialogs.Add(this); }
        public void Dismiss() { lock (Host.Ui) Host.Dialogs.Remove(this); }
        public T FindViewById<T>(int id) where T : View => view.FindViewById<T>(id);
        public View Find(string name) => view?.Find(name);
        public IEnumerable<View> Views => view?.All ?? Enumerable.Empty<View>();
        public void Tap(string button) { Dismiss(); Buttons[button]?.Invoke(this, new DialogClickEventArgs()); }
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            readonly Context context;
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { this.context = context; }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetView(int layoutResId) { dialog.view = context.Inflate(layoutResId); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[text] = handler; return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) { }
        public void SetMessage(string message) => Message = message;
    }

    /// <summary>What the device holds: the activity stack, open dialogs, toasts, intents asked of
    /// other apps and the location. Ui is the one UI lock.</summary>
    public static class Host
    {
        public static readonly object Ui = new object();
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Asked> Asks = new List<Asked>();
        public static LocationManager Location = new LocationManager();
        public static Activity Current => Activities.LastOrDefault();
        /// <summary>A view of the open dialog, else of the screen.</summary>
        public static View Find(string id) => Dialogs.LastOrDefault()?.Find(id) ?? Current?.Find(id);

        public static Activity Launch(Assembly app) =>
            Start(new Intent(null, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));

        public static Activity Start(Intent intent, Activity caller = null, int requestCode = -1)
        {
            if (intent.Component == null) { Asks.Add(new Asked(intent, caller, requestCode)); return null; }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.caller = caller;
            activity.requestCode = requestCode;
            Activities.Add(activity);
            activity.OnCreate(null);
            return activity;
        }

        /// <summary>The other app answers the last intent asked with this request code.</summary>
        public static void Answer(int requestCode, Result result, Intent data)
        {
            var asked = Asks.Last(a => a.RequestCode == requestCode);
            Asks.Remove(asked);
            asked.Caller.OnActivityResult(requestCode, result, data);
        }

        public static void Back()
        {
            if (Dialogs.Count > 0) Dialogs.Last().Dismiss();
            else Current?.Finish();
        }

        public static void Reset()
        {
            Activities.Clear(); Dialogs.Clear(); Toasts.Clear(); Asks.Clear();
            Location = new LocationManager();
        }
    }

    public record Asked(Intent Intent, Activity Caller, int RequestCode);
}
