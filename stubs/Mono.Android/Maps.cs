// Stand-in for Xamarin's Google Play services maps (Android.Gms.Maps): no tiles are drawn; the map
// keeps its markers and camera, and Tap plays a tap on the map.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : Android.Views.View
    {
        public readonly GoogleMap Map = new GoogleMap();
        /// <summary>
        /// OnMapReady runs before GetMapAsync returns in this stub; the real MapView calls it
        /// later, once the map is ready.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(Map);
    }

    public class GoogleMap
    {
        public readonly List<Marker> Markers = new List<Marker>();
        public CameraUpdate Camera;
        public event EventHandler<MapClickEventArgs> MapClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker { Position = options.Position, Title = options.Title };
            Markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;
        public void Tap(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; }
        }
    }

    public class CameraUpdate
    {
        public LatLng Target;
        public float Zoom;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate { Target = latLng, Zoom = zoom };
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude;
        public double Longitude;
    }

    public class MarkerOptions
    {
        internal LatLng Position;
        internal string Title;
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
    }

    public class Marker
    {
        public LatLng Position { get; set; }
        public string Title { get; set; }
    }
}
