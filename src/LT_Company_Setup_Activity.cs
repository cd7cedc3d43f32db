using Android.App;

namespace ERP
{
    /// <summary>
    /// The company setup screen of the larger program; this part holds only its class.
    /// </summary>
    [Activity(Label = "Company Setup")]
    public class LT_Company_Setup_Activity : Activity
    {
    }
}
