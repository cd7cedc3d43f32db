/*
 * Lets the user place a point on a map and returns it to the screen that started this one.
 * OnCreate wires the OK button and asks for the map. OnMapReady then reads the user record and the
 * coordinates from the intent's extras and drops the marker, and later taps on the map move it.
 * The OK handler reads the marker's position back into the result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Shows the officer's marker at the "lat"/"lng" extras; a tap on the map moves it, and OK
    /// hands the marker's "lat" and "lng" back.
    /// </summary>
    [Activity(Label = "Office Location")]
    public class LT_Location_LatLng_On_Map_Activity : Activity, IOnMapReadyCallback
    {
        /// <summary>
        /// Set in OnMapReady; both the map-tap handler and the OK handler read it.
        /// </summary>
        Marker marker;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Location_LatLng_On_Map_Layout);
            FindViewById<Button>(Resource.Id.btn_ok).Click += Btn_ok_Click;
            FindViewById<MapView>(Resource.Id.map).GetMapAsync(this);
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // The LT_User_BO extra must hold the user as JSON; its _nm becomes the marker's title.
            BO.LT_User_BO user_bo = JsonConvert.DeserializeObject<BO.LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            // A missing or unparsable lat or lng extra reads as 0, so the marker can land at 0, 0.
            LatLng point = new LatLng(new MyCommon_BLL().Convert_Double_Value(Intent.GetStringExtra("lat")), new MyCommon_BLL().Convert_Double_Value(Intent.GetStringExtra("lng")));
            marker = googleMap.AddMarker(new MarkerOptions().SetPosition(point).SetTitle(user_bo._nm));
            googleMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(point, 15));
            // A tap moves only the marker; the camera stays where MoveCamera put it.
            googleMap.MapClick += (sender, e) => marker.Position = e.Point;
        }

        private void Btn_ok_Click(object sender, EventArgs e)
        {
            Intent data = new Intent();
            // Coordinates go back as strings in the current culture's format, which
            // Convert_Double_Value parses back under that same culture.
            data.PutExtra("lat", marker.Position.Latitude.ToString());
            data.PutExtra("lng", marker.Position.Longitude.ToString());
            SetResult(Result.Ok, data);
            Finish();
        }
    }
}
