/*
 * Reads the device's location state through Android's LocationManager service.
 * Is_Location_Service_ON reports whether either the GPS provider or the network provider is
 * enabled. Get_Latitude_Longitude returns the last known fix, preferring GPS, inside a task that
 * is already finished, with its coordinates as strings.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;

namespace ERP
{
    public class GoogleMap_Utility
    {
        public bool Is_Location_Service_ON(Context context)
        {
            LocationManager lm = (LocationManager)context.GetSystemService(Context.LocationService);
            return lm.IsProviderEnabled(LocationManager.GpsProvider) || lm.IsProviderEnabled(LocationManager.NetworkProvider);
        }

        /// <summary>
        /// The last known GPS or else network location; "0" and "0" when there is none.
        /// </summary>
        public Task<BO.LT_Location_BO> Get_Latitude_Longitude()
        {
            LocationManager lm = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            // When there is no GPS fix, this falls back to the network provider's last fix.
            Location loc = lm.GetLastKnownLocation(LocationManager.GpsProvider) ?? lm.GetLastKnownLocation(LocationManager.NetworkProvider);
            // No waiting happens here, and ToString uses the current culture, so a comma may stand
            // for the decimal point.
            return Task.FromResult(new BO.LT_Location_BO
            {
                _latitude = loc == null ? "0" : loc.Latitude.ToString(),
                _longitude = loc == null ? "0" : loc.Longitude.ToString()
            });
        }
    }
}
