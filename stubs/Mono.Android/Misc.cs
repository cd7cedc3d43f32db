// Stand-in for the rest of Xamarin.Android that the app names: OS, files, URIs, providers,
// network and location. The location manager takes Android's test-provider calls as the device's fix.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.GetTempPath());
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string pathname) { AbsolutePath = pathname; }
        public File(File parent, string child) { AbsolutePath = System.IO.Path.Combine(parent.AbsolutePath, child); }
        public string AbsolutePath { get; }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string uri;
        Uri(string uri) { this.uri = uri; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        public string Path => new System.Uri(uri).LocalPath;
        public override string ToString() => uri;
    }

    public class NetworkInfo
    {
        /// <summary>
        /// The network always counts as connected in this stub, and ActiveNetworkInfo is never
        /// null, whereas Android gives null when no network is active.
        /// </summary>
        public bool IsConnected => true;
    }

    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE", ExtraOutput = "output";
        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Locations
{
    public class Location
    {
        /// <summary>
        /// The provider name is dropped here; Android's Location keeps it.
        /// </summary>
        public Location(string provider) { }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager
    {
        public const string GpsProvider = "gps", NetworkProvider = "network";
        readonly HashSet<string> enabled = new HashSet<string>();
        readonly Dictionary<string, Location> fixes = new Dictionary<string, Location>();

        public bool IsProviderEnabled(string provider) => enabled.Contains(provider);
        public Location GetLastKnownLocation(string provider) => enabled.Contains(provider) ? fixes.GetValueOrDefault(provider) : null;
        /// <summary>
        /// Works without a prior AddTestProvider call in this stub; Android throws for a provider
        /// that was not added as a test provider.
        /// </summary>
        public void SetTestProviderLocation(string provider, Location loc) => fixes[provider] = loc;

        public void SetTestProviderEnabled(string provider, bool enabled)
        {
            if (enabled) this.enabled.Add(provider);
            else this.enabled.Remove(provider);
        }
    }
}

// Namespaces the screens name in a using line and call nothing from.
namespace Android.Runtime { public class JNIEnv { } }
namespace Android.Media { public class ExifInterface { } }
namespace AndroidX.Core.Content { public class ContextCompat { } }
