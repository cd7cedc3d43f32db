/*
 * Launcher screen. On create it makes sure the local user-access table exists and, if it already
 * holds a row, opens the login screen straight away. Otherwise the user chooses: Yes opens login,
 * No opens company setup once internet and location checks pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "Brightline Mobile", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Welcome_Activity : Activity
    {
        Button btn_no, btn_yes;
        DataBase db = new DataBase();


        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Welcome_Layout);
            FindViews();
            HandleEvents();
            try
            {
                // The table is created before it is queried, so the select has a table to read
                // even on first start; any error leaves the user on this screen.
                db.LT_User_Access_BO_CreateTable();
                List<BO.LT_User_Access_BO> list_ual = new List<BO.LT_User_Access_BO>();
                list_ual = db.LT_User_Access_BO_Select();
                // A stored row means setup was done before; this activity is not finished, so Back
                // from login returns here.
                if (list_ual.Count > 0)
                {
                    Intent intent = new Intent(this, typeof(UserLoging_Activity));
                    StartActivity(intent);
                }
            }
            catch(Exception ex) { }
        }
        private void FindViews()
        {  
            btn_no = FindViewById<Button>(Resource.Id.btn_no);
            btn_yes = FindViewById<Button>(Resource.Id.btn_yes);
        }

        private void HandleEvents()
        {
            try
            {
                btn_no.Click += Btn_no_Click;
                btn_yes.Click += Btn_yes_Click;
            }
            catch (Exception ex) { }
        }

        private void Btn_yes_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(UserLoging_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Each failed check shows a message and returns; if a check itself throws, the catch falls
        /// through and company setup still opens.
        /// </summary>
        private void Btn_no_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                    return;
                }

                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service.");
                    return;
                }
            }
            catch(Exception ex) { }
            Intent intent = new Intent(this, typeof(LT_Company_Setup_Activity));
            StartActivity(intent);

        }
    }
}
