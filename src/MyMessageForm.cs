/*
 * Builds and shows the app's standard alert dialogs: two messages with fixed titles and an OK
 * button that only closes the dialog, and a yes/no builder that the caller finishes and shows.
 */
using Android.App;
using Android.Content;

namespace ERP
{
    public class MyMessageForm
    {
        public void Information_Message(Context context, string message)
        {
            // The empty OK handler gives the dialog a button, and tapping that button just closes
            // it.
            new AlertDialog.Builder(context).SetTitle("Information").SetMessage(message).SetPositiveButton("OK", delegate { }).Show();
        }

        public void Succesfull_Message(Context context, string message)
        {
            new AlertDialog.Builder(context).SetTitle("Successful").SetMessage(message).SetPositiveButton("OK", delegate { }).Show();
        }

        /// <summary>
        /// A dialog whose view holds the btn_yes and btn_no buttons; the caller wires them.
        /// </summary>
        public AlertDialog.Builder PopUp_YesNo(Context context, string title, string message)
        {
            return new AlertDialog.Builder(context).SetTitle(title).SetMessage(message).SetView(Resource.Layout.LT_PopUp_YesNo_Layout);
        }
    }
}
