/*
 * Edits one product line of the shared sales order. The product arrives as JSON in the
 * "OR_Product_BO" extra and fills the form; changing the quantity recomputes the totals and the
 * bonus quantity. Order updates the matching line in MyStatic_Class._sales_order._product_list or
 * adds a copy of the catalogue entry from MyStatic_Class._list_product_pbo; Cancel removes every
 * line with this product id and returns Ok to the caller. Both end the activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Text;
using Newtonsoft.Json;
using Android.Content.PM;
using Android.Content.Res;

namespace ERP
{
    [Activity(Label = "Product Details", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_ProductDetails_Activity : Android.App.Activity
    {
        TextView tv_product_name, tv_type_name, tv_unit_name;
        EditText et_sale_qty, et_net_rate, et_rate, et_bns_qty, et_discount;
        TextView tv_total_sales_amount, tv_total_discount_amount, tv_sales_after_discount, tv_total_vat_amt, tv_net_sales_amount, tv_discount_type;
        Button btn_cancel, btn_order;
        LinearLayout lout_button;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Product_Details_Layout);
            // Must be set before Populate_Product_Details and the handlers, which all read
            // _prd_bo.
            _prd_bo = JsonConvert.DeserializeObject<BO.OR_Product_BO>(Intent.GetStringExtra("OR_Product_BO"));
            FindViews();
            HandleEvents();
            Populate_Product_Details();
        }

        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.tv_app_name).Text = "Product Details";
                tv_product_name = FindViewById<TextView>(Resource.Id.tv_product_name);
                tv_type_name = FindViewById<TextView>(Resource.Id.tv_type_name);
                tv_unit_name = FindViewById<TextView>(Resource.Id.tv_unit_name);
                et_sale_qty = FindViewById<EditText>(Resource.Id.et_sales_qty);
                et_net_rate = FindViewById<EditText>(Resource.Id.et_net_rate);
                et_rate = FindViewById<EditText>(Resource.Id.et_rate);
                et_bns_qty = FindViewById<EditText>(Resource.Id.et_bns_qty);
                et_discount = FindViewById<EditText>(Resource.Id.et_discount);
                tv_total_sales_amount = FindViewById<TextView>(Resource.Id.tv_total_sales_amount);
                tv_total_discount_amount = FindViewById<TextView>(Resource.Id.tv_total_discount_amount);
                tv_sales_after_discount = FindViewById<TextView>(Resource.Id.tv_sales_after_discount);
                tv_total_vat_amt = FindViewById<TextView>(Resource.Id.tv_total_vat_amt);
                tv_net_sales_amount = FindViewById<TextView>(Resource.Id.tv_net_sales_amount);
                tv_discount_type = FindViewById<TextView>(Resource.Id.tv_discount_type);
                btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
                btn_order = FindViewById<Button>(Resource.Id.btn_order);
                lout_button = FindViewById<LinearLayout>(Resource.Id.lout_button);

                FindViewById<ScrollView>(Resource.Id.lout_master).RequestFocus();
            }
            catch (Exception ex) { }
            try
            {
                string app_tital = new CultureInfo("en-US", false).TextInfo.ToTitleCase(FindViewById<TextView>(Resource.Id.tv_app_name).Text);
            }
            catch { }
        }
        private void HandleEvents()
        {
            // Wired before Populate_Product_Details sets the quantity, so that assignment already
            // fires a recompute; the stored bonus quantity is written afterwards and is what shows
            // at first.
            et_sale_qty.TextChanged += Et_sale_qty_TextChanged;
            btn_order.Click += Btn_order_Click;
            btn_cancel.Click += Btn_cancel_Click;
        }

        /// <summary>
        /// Removes every line whose _pid matches, so duplicates go too. A null list is left null
        /// and written back as it is; Ok lets the caller refresh its view of the order.
        /// </summary>
        private void Btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                List<BO.OR_Product_BO> list_prd = new List<BO.OR_Product_BO>();
                list_prd = MyStatic_Class._sales_order._product_list;
                if (MyStatic_Class._sales_order._product_list != null)
                {
                    list_prd = MyStatic_Class._sales_order._product_list;
                    list_prd.RemoveAll(bo => bo._pid == _prd_bo._pid);
                }
                MyStatic_Class._sales_order._product_list = list_prd;
                Toast.MakeText(this, "Successfully removed from your order list.", ToastLength.Short).Show();
                SetResult(Android.App.Result.Ok);
                Finish();
            }
            catch { }
        }

        private void Btn_order_Click(object sender, EventArgs e)
        {
            try
            {

                // A quantity that converts to 0 is rejected before the order list is touched.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim()) == 0)
                {
                    Toast.MakeText(this, "Please enter valid sales quantity.", ToastLength.Long).Show();
                    return;
                }

                List<BO.OR_Product_BO> list_prd = new List<BO.OR_Product_BO>();
                BO.OR_Product_BO bo = new BO.OR_Product_BO();
                list_prd = MyStatic_Class._sales_order._product_list;
                Boolean isfound = false;
                // An existing line for this product is updated in place, so ordering the same
                // product again changes its line rather than adding a second one.
                if (list_prd.Count > 0)
                {
                    foreach (BO.OR_Product_BO bo1 in list_prd)
                    {
                        if (bo1._pid == _prd_bo._pid)
                        {
                            isfound = true;
                            bo1._sales_rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            bo1._net_rate = new MyCommon_BLL().Convert_Decimal_Value(et_net_rate.Text.Trim());
                            bo1._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                            bo1._dis_percentage = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                            bo1._bns_qty = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());

                            break;
                        }
                    }
                }
                if (!isfound)
                {
                    // If the product is not in the catalogue either, nothing is added, but the
                    // success message still shows.
                    foreach (BO.OR_Product_BO bo1 in MyStatic_Class._list_product_pbo)
                    {
                        // Here the catalogue _pid is compared as a string with _prd_bo._pid. A copy
                        // of the shared catalogue entry is changed and added, not the entry itself.
                        if (_prd_bo._pid.ToString() == bo1._pid)
                        {
                            bo = JsonConvert.DeserializeObject<BO.OR_Product_BO>(JsonConvert.SerializeObject(bo1));
                            bo._sales_rate = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim());
                            bo._net_rate = new MyCommon_BLL().Convert_Decimal_Value(et_net_rate.Text.Trim());
                            bo._qty = new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                            bo._dis_percentage = new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim());
                            bo._bns_qty = new MyCommon_BLL().Convert_Decimal_Value(et_bns_qty.Text.Trim());
                            list_prd.Add(bo);
                            break;
                        }
                    }
                }   
                // list_prd is the same list object, so the updates above are already visible
                // through the shared order.
                MyStatic_Class._sales_order._product_list = list_prd;
                Toast.MakeText(this, "Product added succesfully.", ToastLength.Short).Show();
                Finish();
            }
            catch (Exception ex) { }
        }

        private void Et_sale_qty_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Populate_Total();
                // Bonus is floor(quantity × bonus percentage × 0.01): a quantity of 25 at 10
                // percent gives floor(2.5) = 2.
                et_bns_qty.Text = (Math.Floor(new MyCommon_BLL().Convert_Double_Value(et_sale_qty.Text) * (new MyCommon_BLL().Convert_Double_Value(_prd_bo._bns_percentage.ToString()))*0.01)  ).ToString();
            }
            catch { }
        }

        /// <summary>
        /// Total is rate × quantity; discount is that total × discount percent / 100, rounded to 2
        /// places; net is total minus discount. Example: rate 12.50, quantity 3, discount 5 gives
        /// 37.50, 1.88 (from 1.875) and 35.62. The VAT field is not written here, and the net
        /// amount shows the same value as the after-discount amount.
        /// </summary>
        private void Populate_Total()
        {
            try
            {
                decimal total_amount = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                decimal total_discount = Math.Round((total_amount * (new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim()) / 100)),2);
                decimal sales_after_discount = total_amount - total_discount;
                tv_total_sales_amount.Text = Math.Round(total_amount, 2).ToString("N2");
                tv_total_discount_amount.Text = Math.Round(total_discount, 2).ToString("N2");
                tv_sales_after_discount.Text = Math.Round(sales_after_discount, 2).ToString("N2");
                tv_net_sales_amount.Text = Math.Round(sales_after_discount, 2).ToString("N2");
            }
            catch { }
        }
        private void Populate_Product_Details()
        {
            try
            {

                tv_product_name.Text = _prd_bo._pnm;
                tv_unit_name.Text = _prd_bo._unm;
                tv_type_name.Text = _prd_bo._tnm;
               
                // A quantity of 0 is shown as 1, so a new line starts at one unit.
                et_sale_qty.Text = _prd_bo._qty == 0 ? "1" : _prd_bo._qty.ToString();
                et_rate.Text = _prd_bo._sales_rate.ToString();
                et_net_rate.Text = _prd_bo._net_rate.ToString();
                et_bns_qty.Text = _prd_bo._bns_qty.ToString();
                et_discount.Text = _prd_bo._dis_percentage.ToString();
                Populate_Total();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Default instance, replaced in OnCreate by the product passed in the intent.
        /// </summary>
        BO.OR_Product_BO _prd_bo = new BO.OR_Product_BO();
    }
}
