/*
 * Drives the officer's own setup screen end to end against the local ERP service, started fresh
 * for each test on a free port. The constructor clears the phone and its database, points the app
 * at that server and stores u1001 as the one login user. Dispose stops the server. Each test opens
 * the screen, types and taps through Phone, and checks fields, dialogs and images. Record reads
 * the officer back from the server with operation 2, so the tests see what a send actually saved.
 * Send confirms the send dialog and waits for the result dialog that the app's background send
 * leaves.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Locations;
using Android.Widget;
using ERP.BO;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace ERP.Tests
{
    public class OfficerSetupTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the server pick a free port. The field initializer runs before the
        /// constructor, so the real address is already in server.Urls when the constructor reads
        /// it.
        /// </summary>
        readonly WebApplication server = Server.Program.Start("http://127.0.0.1:0");

        public OfficerSetupTests()
        {
            Phone.Reset();
            MyStatic_Class._service_url = server.Urls.First() + "/";
            Login("u1001");
        }

        public void Dispose() => server.StopAsync().Wait();

        static void Login(string uid)
        {
            // Creating the table first, then deleting all rows, leaves exactly one login user. Its
            // _cc of 1 matches the company "1" that Record and the server use.
            new DataBase().LT_User_Access_BO_CreateTable();
            new DataBase().LT_User_Access_BO_Delete_All();
            new DataBase().LT_User_Access_BO_Insert(new LT_User_Access_BO { _uid = uid, _cc = 1, _fn = "Rahim Uddin", _user_image = Phone.Jpeg(20, 20) });
        }

        /// <summary>
        /// "0" for department and location matches any on the server. The [0] throws if u1001 is
        /// not among the server's officers.
        /// </summary>
        static LT_User_BO Record() => new LT_WebService_Access().Get_Lt_User_Info(new LT_User_BO { _cc = "1", _id = "u1001", _dept = "0", _loc = "0", _op = 2 })[0];
        static Activity Open() => Phone.Start<LT_User_Setup_Own_Activity>();
        static ImageView Image(string id) => (ImageView)Host.Find(id);

        /// <summary>Send, Yes, and the message the screen ends on.</summary>
        static string Send()
        {
            Phone.Tap("btn_send");
            Assert.Equal("Do you want to send ?", Phone.Dialog.Message);
            Phone.Tap("btn_yes");
            // Succeeds once exactly one dialog is left and it is not the progress dialog, meaning
            // the background send has finished. Until gives up after about 5 seconds.
            Assert.True(Phone.Until(() => Host.Dialogs.Count == 1 && !(Phone.Dialog is ProgressDialog)));
            string message = Phone.Dialog.Message;
            Phone.Dialog.Tap("OK");
            return message;
        }

        [Fact]
        public void Open_fills_the_form_from_the_server_and_loads_the_officers_photo()
        {
            // Saving a 130x160 photo first gives the server an image to serve when the screen
            // opens.
            LT_User_BO record = Record();
            record._op = 5;
            record._img_byte = Phone.Jpeg(130, 160);
            new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(record);
            Open();
            Assert.Equal(new[] { "u1001", "Rahim Uddin", "rahim@example.com", "01711000001", "", "", "House 5, Road 2, Dhanmondi" },
                new[] { "tv_user_id", "et_f_name", "et_email", "et_mobile", "et_off_lat", "et_off_lng", "et_address" }.Select(Phone.Text));
            // The profile picture comes from the login user's stored image at once. The officer's
            // photo comes from the server on another thread, which is why the test waits for it.
            Assert.Equal("bitmap", Image("profile").Source);
            Assert.True(Phone.Until(() => Image("user_image").Source == "bitmap"));
        }

        [Fact]
        public void Send_checks_name_mobile_email_and_gps_in_order()
        {
            Open();
            // A name of only a space counts as empty. Name is checked before mobile, even though
            // mobile is also empty.
            Phone.Type("et_f_name", " ");
            Phone.Type("et_mobile", "");
            Assert.Equal("Please enter full name.", Send());
            Phone.Type("et_f_name", "rahim");
            Assert.Equal("Please enter your mobile number.", Send());
            Phone.Type("et_mobile", "017");
            Phone.Type("et_email", "rahim@");
            Assert.Equal("Please enter valid email address.", Send());
            // An empty email passes, because the next failure is GPS rather than email.
            Phone.Type("et_email", "");
            Assert.Equal("Please generate your GPS address.", Send());
        }

        [Fact]
        public void Send_saves_the_record_with_the_name_title_cased()
        {
            Open();
            // Mobile and email keep the values the record opened with, so only the name and GPS
            // needed typing. "rahim uddin khan" is saved as "Rahim Uddin Khan".
            Phone.Type("et_f_name", "rahim uddin khan");
            Phone.Type("et_off_lat", "23.8");
            Phone.Type("et_off_lng", "90.4");
            Assert.Equal("Information Saved Successfully.", Send());
            Assert.Equal(("Rahim Uddin Khan", "23.8"), (Record()._fn, Record()._off_lat));
        }

        [Fact]
        public void Send_shows_the_servers_refusal_of_an_unknown_officer()
        {
            // u9999 replaces u1001 as the login user. The server finds no such officer, and its
            // _Message is shown unchanged.
            Login("u9999");
            Open();
            Phone.Type("et_f_name", "someone");
            Phone.Type("et_mobile", "017");
            Phone.Type("et_off_lat", "23.8");
            Assert.Equal("User u9999 is not an officer of this company.", Send());
        }

        [Fact]
        public void Office_location_with_location_off_opens_the_settings()
        {
            Open();
            // After Reset no location provider is enabled, so the screen offers the location
            // settings instead.
            Phone.Tap("btn_loc");
            Assert.StartsWith("No Location Found.", Phone.Dialog.Message);
            Assert.Equal(Android.Provider.Settings.ActionLocationSourceSettings, Host.Asks.Single().Intent.Action);
        }

        [Fact]
        public void Office_location_takes_a_fix_then_the_point_picked_on_the_map()
        {
            Open();
            // GPS is on but has no fix yet: the wait ends with no dialog, and latitude stays
            // empty.
            Host.Location.SetTestProviderEnabled(LocationManager.GpsProvider, true);
            Phone.Tap("btn_loc");
            Assert.True(Phone.Until(() => Host.Dialogs.Count == 0));
            Assert.Equal("", Phone.Text("et_off_lat"));

            Host.Location.SetTestProviderLocation(LocationManager.GpsProvider, new Location(LocationManager.GpsProvider) { Latitude = 23.81, Longitude = 90.41 });
            Phone.Tap("btn_loc");
            Assert.True(Phone.Until(() => Host.Current is LT_Location_LatLng_On_Map_Activity));
            GoogleMap map = ((MapView)Host.Find("map")).Map;
            Assert.Equal(("Rahim Uddin", 23.81, 90.41), (map.Markers[0].Title, map.Markers[0].Position.Latitude, map.Markers[0].Position.Longitude));
            // Taken under Host.Ui so the tap cannot interleave with the app's own threads.
            lock (Host.Ui) map.Tap(new LatLng(23.8, 90.42));
            Phone.Tap("btn_ok");
            Assert.Equal(("23.8", "90.42"), (Phone.Text("et_off_lat"), Phone.Text("et_off_lng")));

            // Reopening the map shows the saved point (23.8), not the GPS fix. Going back leaves
            // the fields as they were.
            Phone.Tap("btn_loc");
            Assert.Equal(23.8, ((MapView)Host.Find("map")).Map.Markers[0].Position.Latitude);
            Host.Back();
            Assert.Equal("23.8", Phone.Text("et_off_lat"));
        }

        [Fact]
        public void Photo_from_gallery_or_camera_is_uploaded_as_130x160_and_becomes_the_login_users()
        {
            Open();
            // Camera flow: the capture request uses code 0. Answering it Ok leads to a crop
            // request with code 1, whose bitmap arrives in the "data" extra.
            Phone.Tap("btn_camera");
            Assert.Equal(Android.Provider.MediaStore.ActionImageCapture, Host.Asks.Single().Intent.Action);
            lock (Host.Ui) Host.Answer(0, Result.Ok, null);
            Assert.Equal(1, Host.Asks.Single().RequestCode);
            byte[] cropped = Phone.Jpeg(150, 200);
            lock (Host.Ui) Host.Answer(1, Result.Ok, new Intent().PutExtra("data", BitmapFactory.DecodeByteArray(cropped, 0, cropped.Length)));
            Assert.Equal("bitmap", Image("user_image").Source);

            Phone.Type("et_off_lat", "23.8");
            Assert.Equal("Information Saved Successfully.", Send());
            // The server's photo is 130x160 even though the crop gave 150x200. The same bytes
            // become the login user's stored image.
            byte[] served = new HttpClient().GetByteArrayAsync(new MyCommon_BLL().Get_User_Image_URL_UserId("u1001", "1")).Result;
            Bitmap photo = BitmapFactory.DecodeByteArray(served, 0, served.Length);
            Assert.Equal((130, 160), (photo.Width, photo.Height));
            Assert.Equal(served, new DataBase().LT_User_Own_Info_Select()._user_image);

            string file = Path.Combine(Path.GetTempPath(), "erp-gallery.jpg");
            File.WriteAllBytes(file, Phone.Jpeg(300, 400));
            Phone.Tap("btn_gallery");
            // Gallery requests use code 2. The picture is read from the file behind the returned
            // URI.
            lock (Host.Ui) Host.Answer(2, Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(file)) });
            Assert.EndsWith("erp-gallery.jpg", Image("user_image").Source);

            // Clearing the photo shows the no_photo resource. Tapping the picture itself then asks
            // with request code 1, the code the crop step used.
            Phone.Tap("btn_nothing");
            Assert.Equal("no_photo", Image("user_image").Source);
            Phone.Tap("user_image");
            Assert.Equal(1, Host.Asks.Single().RequestCode);
        }
    }
}
