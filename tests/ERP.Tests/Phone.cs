// Drives the screens as the example phone does, on the stand-in host, with a database of its own.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Widget;
using SkiaSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ERP.Tests
{
    /// <summary>
    /// All state lives in the static Host, which is why the assembly turns off test
    /// parallelization.
    /// </summary>
    static class Phone
    {
        /// <summary>
        /// Runs before any test, so HOME, and with it the Personal folder holding ERP.db3, is a
        /// fresh temp folder for each run.
        /// </summary>
        [ModuleInitializer]
        internal static void UseOwnHome() => Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("erp-tests").FullName);

        public static void Reset()
        {
            Host.Reset();
            // Deleting the database file gives each test an empty database. The Create option
            // makes sure the folder exists first.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "ERP.db3"));
        }

        public static Activity Start<T>(string key = null, string value = null, Activity caller = null)
        {
            // A missing extra key becomes "". The request code is -1 without a caller and 7 with
            // one.
            lock (Host.Ui) return Host.Start(new Android.Content.Intent(null, typeof(T)).PutExtra(key ?? "", value), caller, caller == null ? -1 : 7);
        }

        public static Dialog Dialog => Host.Dialogs.LastOrDefault();
        public static string Text(string id) => ((TextView)Host.Find(id)).Text;
        public static void Tap(string id) { lock (Host.Ui) Host.Find(id).PerformClick(); }
        public static void Type(string id, string text) { lock (Host.Ui) ((TextView)Host.Find(id)).Text = text; }

        /// <summary>Waits for the app's own threads to bring the screen to done.</summary>
        public static bool Until(Func<bool> done)
        {
            // Checks up to 200 times, 25 ms apart (about 5 seconds), holding Host.Ui so the app's
            // threads cannot change the screen mid-check.
            for (int i = 0; i < 200; i++) { lock (Host.Ui) if (done()) return true; Thread.Sleep(25); }
            return false;
        }

        public static byte[] Jpeg(int width, int height)
        {
            var stream = new MemoryStream();
            // Only the picture's size matters to the tests. It is encoded at JPEG quality 90.
            new SKBitmap(width, height).Encode(stream, SKEncodedImageFormat.Jpeg, 90);
            return stream.ToArray();
        }
    }
}
