/*
 * Gathers small helpers that the screens share: a network check, the login user's stored photo, a
 * progress dialog, e-mail validation, server URLs for user photos, JPEG resizing and lenient
 * number parsing. The photo helper reads the local database through DataBase, and the URL helpers
 * build on MyStatic_Class._service_url. The class has no fields, so no state is kept between
 * calls.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Widget;

namespace ERP
{
    public class MyCommon_BLL
    {
        public bool isInternetAviable(Context context)
        {
            NetworkInfo info = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
            // No active network counts as offline.
            return info != null && info.IsConnected;
        }

        /// <summary>
        /// Shows the stored login user's photo, if it has one.
        /// </summary>
        public void Set_Login_User_Image(ImageView image_view)
        {
            // An empty login table gives null here, and the view is left unchanged.
            byte[] img = new DataBase().LT_User_Own_Info_Select()?._user_image;
            if (img != null && img.Length > 0)
            {
                image_view.SetImageBitmap(BitmapFactory.DecodeByteArray(img, 0, img.Length));
            }
        }

        public ProgressDialog Get_ProgressDialog(Context context, string message)
        {
            // The dialog is only built here; the caller shows it and dismisses it.
            ProgressDialog prodialog = new ProgressDialog(context);
            prodialog.SetMessage(message);
            return prodialog;
        }

        public bool my_IsValid_EmailAddress(string email)
        {
            return Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public string Get_User_Image_URL(BO.LT_User_Access_BO bo)
        {
            return Get_User_Image_URL_UserId(bo._uid, bo._cc.ToString());
        }

        public string Get_User_Image_URL_UserId(string user_id, string company_code)
        {
            // For company code 7 and user u1, the result is the service address followed by
            // Images/User/7_u1.jpg.
            return MyStatic_Class._service_url + "Images/User/" + company_code + "_" + user_id + ".jpg";
        }

        /// <summary>
        /// Scales the picture to width x height and returns it as JPEG bytes.
        /// </summary>
        public byte[] ResizeImageAndroid(Bitmap image, int width, int height)
        {
            // The picture is stretched to exactly width x height with filtering on, so the aspect
            // ratio is not kept.
            Bitmap resized = Bitmap.CreateScaledBitmap(image, width, height, true);
            using (var stream = new MemoryStream())
            {
                // 100 is the encoder's highest JPEG quality.
                resized.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// An empty or unparsable value counts as 0.
        /// </summary>
        public decimal Convert_Decimal_Value(string value)
        {
            // TryParse sets d to 0 when parsing fails, so its return value needs no check; parsing
            // follows the current culture.
            decimal.TryParse(value, out decimal d);
            return d;
        }

        public double Convert_Double_Value(string value)
        {
            // The same rule applies to doubles: abc gives 0, and so do null and the empty string.
            double.TryParse(value, out double d);
            return d;
        }
    }
}
