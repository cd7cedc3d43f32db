using System.Net.Http;
using Android.Graphics;
using Android.Widget;

namespace ERP
{
    public class ImageHelper
    {
        /// <summary>
        /// Downloads the picture off the UI thread and shows it in the view.
        /// </summary>
        public async void Set_Image_FromUrl_Async(string url, ImageView image_view)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    byte[] img = await client.GetByteArrayAsync(url);
                    image_view.Post(() => image_view.SetImageBitmap(BitmapFactory.DecodeByteArray(img, 0, img.Length)));
                }
            }
            catch { }
        }
    }
}
