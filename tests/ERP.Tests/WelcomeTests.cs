/*
 * Tests where the launch screen leads. Launch starts the app from its assembly under Host.Ui.
 * After Reset there is no login user and no location provider, so a test sets up either one before
 * acting on the screen.
 */
using Android.App;
using Android.Locations;
using Xunit;

namespace ERP.Tests
{
    public class WelcomeTests
    {
        public WelcomeTests() => Phone.Reset();
        static void Launch() { lock (Host.Ui) Host.Launch(typeof(LT_Welcome_Activity).Assembly); }

        [Fact]
        public void Launch_creates_the_table_and_opens_sign_in_only_for_a_stored_login_user()
        {
            Launch();
            Assert.IsType<LT_Welcome_Activity>(Host.Current);
            // Once a login user is stored, the next launch goes straight to sign-in.
            new DataBase().LT_User_Access_BO_Insert(new BO.LT_User_Access_BO { _uid = "u1001", _cc = 1 });
            Launch();
            Assert.IsType<UserLoging_Activity>(Host.Current);
        }

        [Fact]
        public void Yes_opens_sign_in()
        {
            Launch();
            Phone.Tap("btn_yes");
            Assert.IsType<UserLoging_Activity>(Host.Current);
        }

        [Fact]
        public void No_with_location_off_asks_for_it()
        {
            Launch();
            Phone.Tap("btn_no");
            Assert.Equal("Please turn on your location service.", Phone.Dialog.Message);
            Assert.IsType<LT_Welcome_Activity>(Host.Current);
        }

        [Fact]
        public void No_with_location_on_opens_company_setup()
        {
            // The network provider alone is enough for No to open company setup. It is enabled
            // before launch.
            Host.Location.SetTestProviderEnabled(LocationManager.NetworkProvider, true);
            Launch();
            Phone.Tap("btn_no");
            Assert.IsType<LT_Company_Setup_Activity>(Host.Current);
        }
    }
}
