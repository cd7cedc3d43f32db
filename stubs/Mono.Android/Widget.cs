// Stand-in for Xamarin.Android's views and widgets, and FFImageLoading's ImageViewAsync.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class View
    {
        public int Id { get; set; }
        public string IdName;
        public Context Context { get; internal set; }
        public readonly List<View> Children = new List<View>();
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;

        public IEnumerable<View> All => Children.SelectMany(c => c.All).Prepend(this);
        public T FindViewById<T>(int id) where T : View => (T)All.FirstOrDefault(v => v.Id == id);
        public View Find(string name) => All.FirstOrDefault(v => v.IdName == name);
        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        /// <summary>
        /// Always reports success in this stub, unlike Android, where the result tells whether the
        /// view actually took focus.
        /// </summary>
        public bool RequestFocus() => true;
        /// <summary>
        /// Runs the action at once on the calling thread while holding Host.Ui, unlike Android,
        /// which queues it to run later on the UI thread.
        /// </summary>
        public bool Post(Action action) { lock (Host.Ui) action(); return true; }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public string Text
        {
            get => text;
            set { text = value ?? ""; TextChanged?.Invoke(this, new TextChangedEventArgs()); }
        }
    }

    public class EditText : TextView { }
    public class Button : TextView { }
    public class LinearLayout : View { }
    public class RelativeLayout : View { }
    public class ScrollView : View { }

    public class ImageView : View
    {
        /// <summary>What the picture came from, for the phone to print.</summary>
        public string Source;
        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bitmap)
        {
            Drawable = bitmap == null ? null : new BitmapDrawable(bitmap);
            Source = "bitmap";
        }

        public void SetImageResource(int resId)
        {
            string name = Context.ResourceName("Drawable", resId);
            SetImageBitmap(BitmapFactory.DecodeStream(Context.ResourceStream(".drawable." + name + ".png")));
            Source = name;
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            SetImageBitmap(BitmapFactory.DecodeFile(uri.Path));
            Source = uri.ToString();
        }
    }

    public enum ToastLength { Short, Long }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() { lock (Host.Ui) Host.Toasts.Add(text); }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView { }
}
