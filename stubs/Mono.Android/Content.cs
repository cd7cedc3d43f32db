// Stand-in for Xamarin.Android's Android.Content: contexts, intents and layout inflation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public class Context
    {
        public const string LocationService = "location", ConnectivityService = "connectivity";
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Any name other than location gives a new ConnectivityManager in this stub, whereas
        /// Android returns null for a name it does not know.
        /// </summary>
        public object GetSystemService(string name) => name == LocationService ? Host.Location : new Android.Net.ConnectivityManager();

        /// <summary>The app's Resource.Layout, Resource.Id or Resource.Drawable class.</summary>
        Type ResourceClass(string kind) => GetType().Assembly.GetTypes().First(t => t.FullName.EndsWith(".Resource+" + kind));
        internal string ResourceName(string kind, int value) => ResourceClass(kind).GetFields().First(f => (int)f.GetValue(null) == value).Name;

        internal Stream ResourceStream(string suffix)
        {
            var assembly = GetType().Assembly;
            return assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(n => n.EndsWith(suffix)));
        }

        internal View Inflate(int layout) => Build(XElement.Load(ResourceStream(".layout." + ResourceName("Layout", layout) + ".xml")));

        View Build(XElement element)
        {
            string typeName = element.Name.LocalName.Split('.').Last();
            var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetTypes().First(t => typeof(View).IsAssignableFrom(t) && t.Name == typeName));
            view.Context = this;
            string id = (string)element.Attribute(android + "id");
            if (id != null)
            {
                view.IdName = id.Split('/')[1];
                view.Id = (int)ResourceClass("Id").GetField(view.IdName).GetValue(null);
            }
            if (view is TextView text) text.Text = (string)element.Attribute(android + "text");
            foreach (var child in element.Elements()) view.Children.Add(Build(child));
            return view;
        }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class DialogClickEventArgs : EventArgs { }

    public class Intent
    {
        public const string ActionPick = "android.intent.action.PICK";
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action, Android.Net.Uri uri = null) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public Type Component { get; }
        public Intent PutExtra(string name, object value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;
        public object GetParcelableExtra(string name) => extras.GetValueOrDefault(name);
        /// <summary>
        /// SetFlags ignores the flags in this stub; Android stores them on the intent.
        /// </summary>
        public Intent SetFlags(ActivityFlags flags) => this;
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; return this; }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.Content.Res
{
    public class Resources { }
}
