using Android.App;

namespace ERP
{
    /// <summary>
    /// The sign-in screen of the larger program; this part holds only its class.
    /// </summary>
    [Activity(Label = "Sign In")]
    public class UserLoging_Activity : Activity
    {
    }
}
