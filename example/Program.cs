// The phone: plays the host's part for the app on the stand-in Android (stubs/Mono.Android).
// Starts the launcher screen, prints the screen after each command read from standard input.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Locations;
using Android.Widget;

// The app's assembly is found through one of its own types; Launch starts the type whose Activity
// attribute sets MainLauncher, and the start command looks up ERP.NAME in this same assembly.
Assembly app = typeof(ERP.MyStatic_Class).Assembly;
Do(() => Host.Launch(app));
string line;
// Reading stops at the end of input or at a line that is just quit once trimmed; each other line
// is run as one command.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // A quoted run counts as one word without its quotes, so type txt_name 'A B' gives the three
    // words type, txt_name and A B.
    string[] w = Regex.Matches(line, @"'([^']*)'|(\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
    if (w.Length == 0) continue;
    // Word i is parsed with the invariant culture, so 23.8 always reads with a dot as the decimal
    // point; a bad number throws, and Do prints that as an error line.
    double Number(int i) => double.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
    Do(() =>
    {
        switch (w[0])
        {
            case "tap":
                // A view with this id, on the open dialog first and then on the screen, is
                // clicked; otherwise the word is taken as the text of a button on the newest
                // dialog, and Tap throws when there is no dialog or no such button.
                if (Host.Find(w[1]) is Android.Views.View view) view.PerformClick();
                else Host.Dialogs.Last().Tap(w[1]);
                break;
            // The text is every word after the id, joined by single spaces, so a run of spaces
            // outside quotes becomes one space.
            case "type": ((TextView)Host.Find(w[1])).Text = string.Join(" ", w.Skip(2)); break;
            case "back": Host.Back(); break;
            case "start":
                // GetType with true throws for an unknown activity name; the words after it become
                // string extras in pairs, and the loop bound drops an odd last word.
                var intent = new Intent(null, app.GetType("ERP." + w[1], true));
                for (int i = 2; i + 1 < w.Length; i += 2) intent.PutExtra(w[i], w[i + 1]);
                Host.Start(intent);
                break;
            case "result":
                Intent data = null;
                // With an image file, the answer carries a file URI of the file's full path and
                // the decoded bitmap under the data extra.
                if (w.Length > 3) data = new Intent(null, Android.Net.Uri.FromFile(new Java.IO.File(System.IO.Path.GetFullPath(w[3])))).PutExtra("data", BitmapFactory.DecodeFile(w[3]));
                // Any word other than ok answers as cancelled; Answer goes to the newest pending
                // ask that has this request code.
                Host.Answer(int.Parse(w[1]), w[2] == "ok" ? Result.Ok : Result.Canceled, data);
                break;
            case "gps":
                // gps off disables the GPS provider; any other first word enables it and makes the
                // two numbers its fix.
                Host.Location.SetTestProviderEnabled(LocationManager.GpsProvider, w[1] != "off");
                if (w[1] != "off") Host.Location.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = Number(1), Longitude = Number(2) });
                break;
            // Plays a tap at the given point on the current screen's view whose id is map.
            case "map": ((MapView)Host.Current.Find("map")).Map.Tap(new LatLng(Number(1), Number(2))); break;
            default: Console.WriteLine("commands: tap ID, type ID TEXT, back, start ACTIVITY [KEY VALUE]..., result CODE ok|cancel [IMAGEFILE], gps LAT LNG, gps off, map LAT LNG, quit"); break;
        }
    });
}

// Runs the command under the UI lock, waits while the app's own work shows a progress dialog, prints.
void Do(Action command)
{
    // The command runs under the UI lock, so background work that posts through RunOnUiThread
    // waits for it; an exception prints as one line starting with ! and the screen is still
    // printed.
    try { lock (Host.Ui) command(); }
    catch (Exception e) { Console.WriteLine("! " + e.Message); }
    // Waits at least 4 ticks of 50 ms, then keeps waiting while a progress dialog is open, for at
    // most 100 ticks, which is five seconds, and then prints anyway.
    for (int i = 0; i < 100 && (i < 4 || Busy()); i++) Thread.Sleep(50);
    lock (Host.Ui) Print();
}

bool Busy() { lock (Host.Ui) return Host.Dialogs.Any(d => d is ProgressDialog); }

void Print()
{
    Activity screen = Host.Current;
    // The title line is the Label of the Activity attribute on the current activity's class.
    Console.WriteLine("== " + (screen == null ? "(no screen)" : screen.GetType().GetCustomAttribute<ActivityAttribute>().Label) + " ==");
    foreach (var v in screen?.Views ?? Enumerable.Empty<Android.Views.View>())
    {
        if (v is TextView text) Console.WriteLine($"  {v.IdName}: {text.Text}");
        // An image line shows the view's Source and the bitmap's size, or (none) when no bitmap is
        // set.
        if (v is ImageView image) Console.WriteLine($"  {v.IdName}: " + (image.Drawable is Android.Graphics.Drawables.BitmapDrawable b ? $"{image.Source} {b.Bitmap.Width}x{b.Bitmap.Height}" : "(none)"));
        if (v is MapView map) foreach (var m in map.Map.Markers) Console.WriteLine($"  marker \"{m.Title}\" at {m.Position.Latitude}, {m.Position.Longitude}");
    }
    foreach (var d in Host.Dialogs)
        Console.WriteLine($"  [dialog] {d.Title}: {d.Message} " + string.Join(" ", d.Buttons.Keys.Concat(d.Views.OfType<Button>().Select(b => b.IdName)).Select(b => "[" + b + "]")));
    foreach (var t in Host.Toasts) Console.WriteLine("  [toast] " + t);
    foreach (var a in Host.Asks) Console.WriteLine($"  [asked, request {a.RequestCode}] {a.Intent.Action} {a.Intent.Data}");
    // Toasts are cleared after printing, so each one shows once; asks stay listed until they are
    // answered.
    Host.Toasts.Clear();
}
