/*
 * Lets the signed-in user edit their own profile: full name, email, mobile, office GPS
 * coordinates, address and photo. On create it loads the locally stored user record into _me,
 * fetches the current profile from the web service into the form, and wires the buttons. A photo
 * comes from the camera (request 0, then cropped as request 1) or the gallery (request 2), and the
 * location button opens a map screen (request 4). OnActivityResult dispatches on these request
 * codes and sets is_photo_changed whenever a new image lands in the preview. Sending validates the
 * form, posts a user object with operation 5 on a background thread and, on success, rebuilds the
 * local user record with a freshly downloaded image.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FFImageLoading.Views;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "User Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_User_Setup_Own_Activity : Activity
    {
        TextView tv_user_id;
        EditText  et_f_name, et_email, et_mobile;
        ImageViewAsync _user_image;
        Button btn_camera, btn_gallery, btn_nothing, btn_send;
        /// <summary>
        /// Set by the camera handler and read by Crop_Image, so both the post-capture crop and a
        /// tap on the preview crop the most recent capture file.
        /// </summary>
        Android.Net.Uri uri;
        Java.IO.File file;
        /// <summary>
        /// Only when true does Get_User_Object put the preview image into the request; gallery and
        /// crop results set it, the no-photo button clears it.
        /// </summary>
        bool is_photo_changed;
        int _img_option = 1;
        EditText et_gps_latitude, et_gps_longitude, et_address;
        Button btn_loc;
        /// <summary>
        /// Replaced in FindViews by the stored own-user record; its _uid, _cc and _fn feed the
        /// profile lookup, the send request and the map screen.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Setup_Own_Layout);
            // FindViews must run first: it loads _me, which Initial_View reads, and assigns the
            // controls that HandleEvents subscribes to.
            FindViews();
            Initial_View();
            HandleEvents();

        }
        private void FindViews()
        {
            // Every later step that needs the user id or company code reads it from this field.
            _me = new DataBase().LT_User_Own_Info_Select();
            RelativeLayout lout_master = FindViewById<RelativeLayout>(Resource.Id.lout_master);
            FindViewById<TextView>(Resource.Id.tv_app_name).Text = "OFFICER SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile));

            tv_user_id = FindViewById<TextView>(Resource.Id.tv_user_id);
            et_f_name = FindViewById<EditText>(Resource.Id.et_f_name);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            _user_image = FindViewById<ImageViewAsync>(Resource.Id.user_image);
          
            btn_camera = FindViewById<Button>(Resource.Id.btn_camera);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
            btn_nothing = FindViewById<Button>(Resource.Id.btn_nothing);

            et_address = FindViewById<EditText>(Resource.Id.et_address);
            et_gps_latitude = FindViewById<EditText>(Resource.Id.et_off_lat);
            et_gps_longitude = FindViewById<EditText>(Resource.Id.et_off_lng);
            btn_loc = FindViewById<Button>(Resource.Id.btn_loc);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            // The text fields start blank and are filled by Initial_View from the service;
            // coordinates and address are not cleared here.
            Clear_View();

            // Focus goes to the outer layout so that no text field starts focused when the screen
            // opens.
            lout_master.RequestFocus();
            try
            {
                string app_tital = new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_app_name).Text);
            }
            catch { }
        }
        private void Initial_View()
        {
            try
            {
                _user_image.SetImageResource(Resource.Drawable.no_photo);
                btn_send.Visibility = ViewStates.Visible;
                // The local id shows first; Populate_User_Information overwrites it with the id
                // returned by the service, and if that call throws the local id stays.
                tv_user_id.Text = _me._uid;
                Populate_User_Information();
            }
            catch { }
        }

        private void HandleEvents()
        {
            try
            {
                btn_send.Click += Btn_send_Click;
                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;
                _user_image.Click += _user_image_Click;
                btn_loc.Click += Btn_Loc_Click;
            }
            catch { }
        }

        /// <summary>
        /// Takes one of three paths: location service off shows a message and opens system location
        /// settings; an empty latitude fetches the device position first; otherwise the map opens
        /// with the coordinates already typed. The map's answer comes back as request 4.
        /// </summary>
        private void Btn_Loc_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        var settings_intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        settings_intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(settings_intent);
                    }
                    catch { }
                    return;
                }

                // An empty latitude means no office position is known yet, so the current device
                // position is fetched before the map opens.
                if (et_gps_latitude.Text.Trim() == "")
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                    try
                    {
                        prodialog.Show();
                        // Runs on a new thread so the progress dialog stays responsive while the
                        // position is awaited; every view change is posted back with
                        // RunOnUiThread.
                        ThreadStart starter = async delegate                        
                        {
                            try
                            {
                                BO.LT_Location_BO bo = new BO.LT_Location_BO();
                                bo = await new GoogleMap_Utility().Get_Latitude_Longitude();
                                RunOnUiThread(() =>
                                {
                                    // A null result or a longitude of "0" counts as no fix: the
                                    // map does not open and the fields stay empty.
                                    if(bo!=null && bo._longitude !="0")
                                    {
                                        BO.LT_User_BO _user_bo = new BO.LT_User_BO();
                                        _user_bo._nm = _me._fn;
                                        Intent intent_1 = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                                        intent_1.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user_bo));
                                        // The fields are still empty on this path, so these pick
                                        // the fetched coordinates; the same values are written
                                        // into the fields just after.
                                        intent_1.PutExtra("lat", (et_gps_latitude.Text.Trim() == "") ? bo._latitude : et_gps_latitude.Text.Trim());
                                        intent_1.PutExtra("lng", (et_gps_longitude.Text.Trim() == "") ? bo._longitude : et_gps_longitude.Text.Trim());
                                        et_gps_latitude.Text = bo._latitude;
                                        et_gps_longitude.Text = bo._longitude;
                                        StartActivityForResult(intent_1, 4);
                                    }
                                    
                                });
                            }
                            catch (Exception ex) { }
                            // Reached whether the fetch gave a fix, gave none or threw, so the
                            // dialog closes in each case.
                            prodialog.Dismiss();
                        };
                        Thread thread = new Thread(starter);
                        thread.Start();
                    }

                    catch { }
                    return;
                }
                // Coordinates already in the fields are passed as they are, with the user's name
                // for the map screen.
                BO.LT_User_BO _user_bo1 = new BO.LT_User_BO();
                _user_bo1._nm = _me._fn;
                Intent intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user_bo1));
                intent.PutExtra("lat", et_gps_latitude.Text.Trim());
                intent.PutExtra("lng", et_gps_longitude.Text.Trim());
                StartActivityForResult(intent, 4);

            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// The confirmation dialog is shown first; only its Yes button goes on to
        /// Set_Officer_Information, No just closes it.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var ad = new MyMessageForm().PopUp_YesNo(this, "Send Info", "Do you want to send ?").Create();
                ad.Show();
                ad.FindViewById<Button>(Resource.Id.btn_yes).Click += delegate
                {
                    ad.Dismiss();
                    Set_Officer_Information();
                };

                ad.FindViewById<Button>(Resource.Id.btn_no).Click += delegate
                {
                    ad.Dismiss();
                    return;
                };
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Checks full name, mobile, email and latitude in that order and stops at the first
        /// failure with a message; then the request is posted from a worker thread and the result
        /// is reported on the UI thread.
        /// </summary>
        async void Set_Officer_Information()
        {
            BO.Result_BO rbo = new BO.Result_BO();
            BO.LT_User_BO bo = new BO.LT_User_BO();
            bo = Get_User_Object();
            if (bo._fn == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter full name.");
                return;
            }
            if (bo._mob == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter your mobile number.");
                return;
            }

            // A blank email passes; a non-blank one must pass the validator.
            if (!new MyCommon_BLL().my_IsValid_EmailAddress(bo._em) && bo._em!="")
            {
                new MyMessageForm().Information_Message(this, "Please enter valid email address.");
                return;
            }

            // Only latitude is checked, since the location flow fills latitude and longitude
            // together.
            if (bo._off_lat == "")
            {
                new MyMessageForm().Information_Message(this, "Please generate your GPS address.");
                return;
            }
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            try
            {
                prodialog.Show();
                ThreadStart starter = async delegate
                {
                    // The web call runs on the worker thread; rbo is captured by the lambdas below
                    // to report the outcome.
                    rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);
                    if (rbo._Result)
                    {
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // On success the local user record is rebuilt: the profile image
                                // is downloaded from the URL built for _me, the table is emptied
                                // and _me reinserted. If the download or a database step throws,
                                // the success message still shows.
                                using (var web_client = new WebClient())
                                {
                                    _me._user_image = web_client.DownloadData(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                    new DataBase().LT_User_Access_BO_Delete_All();
                                    new DataBase().LT_User_Access_BO_Insert(_me);
                                }
                            }
                            catch { }
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, rbo._Message);
                        });
                    }
                    // Runs after either branch has been posted, so the dialog closes whatever the
                    // server answered.
                    prodialog.Dismiss();
                };
                Thread thread = new Thread(starter);
                thread.Start();
            }
            catch { }
        }
        /// <summary>
        /// Asks a camera app to write the photo to a new file; a successful result (request 0) goes
        /// on to Crop_Image. Any exception is shown to the user with a "Camera" prefix.
        /// </summary>
        private void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // A new GUID per capture gives each photo its own file name in the external
                // storage root.
                file = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "file_" + Guid.NewGuid().ToString());
                uri = Android.Net.Uri.FromFile(file);
                intent.PutExtra(MediaStore.ExtraOutput, uri);
                intent.PutExtra("return-data", true);  
                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Camera " + ex.Message);
            }
        }
        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                // The picked image (request 2) is set on the preview as a URI, without cropping.
                Intent intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception ex) { }
        }

        private void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                // Resets the preview and clears is_photo_changed, so the placeholder is not sent.
                _user_image.SetImageResource(Resource.Drawable.no_photo);
                is_photo_changed = false;
            }
            catch { }
        }
        private void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }

        /// <summary>
        /// Asks a crop activity to crop the file at uri and return the bitmap in the "data" extra,
        /// which OnActivityResult handles as request 1. Tapping the preview calls this again on the
        /// last captured file.
        /// </summary>
        private void Crop_Image()
        {
            try
            {
                Intent intent = new Intent("com.android.camera.action.CROP");
                intent.SetDataAndType(uri, "image/*");
                intent.PutExtra("crop", "true");
                intent.PutExtra("aspectX", 1);  
                intent.PutExtra("aspectY", 1);  
                intent.PutExtra("outputX", 150);  
                intent.PutExtra("outputY", 200);  
                intent.PutExtra("scaleUpIfNeeded", true);  
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Crop " + ex.Message);
            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // A successful capture goes straight to cropping.
                if (requestCode == 0 && resultCode == Result.Ok)
                {
                    Crop_Image();
                }
                else if (requestCode == 2 && resultCode == Result.Ok)
                {
                    _user_image.SetImageURI(data.Data);
                    is_photo_changed = true;
                }
                else if (requestCode == 1)
                {
                    // A cancelled crop can come back with no intent; then the preview and
                    // is_photo_changed keep their previous state.
                    if (data != null)
                    {
                        Bitmap bitmap = (Bitmap)data.GetParcelableExtra("data");
                        _user_image.SetImageBitmap(bitmap);
                        is_photo_changed = true;
                    }
                }
                else if (requestCode == 4)
                {
                    // Request 4 is read regardless of result code; if the map returns no intent,
                    // the access throws and the catch leaves the coordinate fields unchanged.
                    et_gps_latitude.Text = data.GetStringExtra("lat");
                    et_gps_longitude.Text = data.GetStringExtra("lng");
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Queries the service for this user with operation 2, department and location "0", and
        /// fills the form from the first returned row. An empty list makes the indexing throw,
        /// which the catch absorbs, leaving the cleared fields. The photo is loaded asynchronously
        /// only when a HEAD request to its URL succeeds.
        /// </summary>
        private void Populate_User_Information()
        {
            try
            {
                List<BO.LT_User_BO> list_user_bo = new List<BO.LT_User_BO>();
                BO.LT_User_BO bo = new BO.LT_User_BO();
                bo._cc = _me._cc.ToString();
                bo._dept = "0";
                bo._loc = "0";
                bo._id = _me._uid;
                bo._op = 2;

                list_user_bo = new LT_WebService_Access().Get_Lt_User_Info(bo);
                tv_user_id.Text = list_user_bo[0]._id;
                et_f_name.Text = list_user_bo[0]._fn;
                et_email.Text = list_user_bo[0]._em;
                et_mobile.Text = list_user_bo[0]._mob;
                et_gps_latitude.Text = list_user_bo[0]._off_lat;
                et_gps_longitude.Text = list_user_bo[0]._off_lng;
                et_address.Text = list_user_bo[0]._pre_add;

                string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(bo._id, bo._cc);
                if (URLExists(_url))
                {
                    new ImageHelper().Set_Image_FromUrl_Async(_url, _user_image);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Sends a HEAD request with a 1200 ms timeout and returns false on any exception, such as
        /// a timeout, an unreachable host or an error status that the request reports as an
        /// exception; otherwise true.
        /// </summary>
        public bool URLExists(string url)
        {
            bool result = true;

            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Timeout = 1200;
                webRequest.Method = "HEAD";
                webRequest.GetResponse().Close();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private void Clear_View()
        {
            tv_user_id.Text = "";
            et_f_name.Text = "";
            et_email.Text = "";
            et_mobile.Text = "";
        }

        /// <summary>
        /// Copies trimmed form values into a request object with operation 5; fields not on this
        /// form are sent as "". The full name is title-cased with en-US rules, e.g. "john smith"
        /// becomes "John Smith" while an all-caps word like "JOHN" is left as it is. If a step
        /// throws, the object is returned as filled so far.
        /// </summary>
        private BO.LT_User_BO Get_User_Object()
        {
            TextInfo my_text_info = new CultureInfo("en-US", false).TextInfo;
            BO.LT_User_BO bo = new BO.LT_User_BO();
            try
            {
                bo._id = tv_user_id.Text.Trim();
                bo._cc = _me._cc.ToString();
                bo._nm = "";
                bo._pwd = "";
                bo._fn = my_text_info.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = "";
                bo._st = "";
                bo._dept = "";
                bo._loc = "";
                bo._des = "";
                bo._eby = _me._uid.ToString();
                bo._off_lat = et_gps_latitude.Text.Trim();
                bo._off_lng = et_gps_longitude.Text.Trim();
                bo._pre_add = et_address.Text.Trim();
                bo._op = 5;
                if (is_photo_changed)
                {
                    // Only for a changed photo: the preview's bitmap is resized to 130 by 160 and
                    // stored as bytes. The cast needs the preview drawable to be a BitmapDrawable;
                    // otherwise the catch returns the object without image bytes.
                    Bitmap image = ((Android.Graphics.Drawables.BitmapDrawable)_user_image.Drawable).Bitmap;
                    var stream = new System.IO.MemoryStream();
                    image.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    bo._img_byte = new MyCommon_BLL().ResizeImageAndroid(image, 130, 160);

                }
            }
            catch (Exception ex) { }
            return bo;
        }
    }
}
