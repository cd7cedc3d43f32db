/*
 * Tests the product line screen, which gets a product as JSON in an intent extra and edits the
 * order in MyStatic_Class._sales_order. Because that order and the catalogue are static and
 * outlive a test, the constructor resets them to an empty order and two catalogue products with
 * zero quantity. Caller stands in for the calling screen, so a test can see the result code it
 * gets back.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using ERP.BO;
using Newtonsoft.Json;
using Xunit;

namespace ERP.Tests
{
    public class ProductDetailsTests
    {
        public ProductDetailsTests()
        {
            Phone.Reset();
            MyStatic_Class._sales_order = new OR_Sales_Order_BO();
            MyStatic_Class._list_product_pbo = new List<OR_Product_BO> { Product("P1", 0), Product("P2", 0) };
        }

        /// <summary>
        /// Rate 12.50 and 5% discount drive the totals checked below. Net rate 12.00 is shown but
        /// not used in them.
        /// </summary>
        static OR_Product_BO Product(string pid, decimal qty) => new OR_Product_BO
        {
            _pid = pid, _pnm = "Napa 500", _tnm = "Tablet", _unm = "Box", _qty = qty,
            _sales_rate = 12.50m, _net_rate = 12.00m, _bns_qty = 1, _dis_percentage = 5, _bns_percentage = 10
        };

        static Activity Open(OR_Product_BO bo, Activity caller = null) => Phone.Start<OR_ProductDetails_Activity>("OR_Product_BO", JsonConvert.SerializeObject(bo), caller);

        class Caller : Activity
        {
            public Result? Got;
            protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => Got = resultCode;
        }

        [Fact]
        public void Open_shows_the_line_and_its_totals()
        {
            Open(Product("P1", 8));
            // With quantity 8: 8 × 12.50 = 100.00; 5% of that is 5.00, leaving 95.00. A product
            // with quantity 0 opens with quantity 1.
            Assert.Equal(new[] { "Napa 500", "Tablet", "Box", "8.0", "12.50", "12.00", "1.0", "5.0" },
                new[] { "tv_product_name", "tv_type_name", "tv_unit_name", "et_sales_qty", "et_rate", "et_net_rate", "et_bns_qty", "et_discount" }.Select(Phone.Text));
            Assert.Equal(new[] { "100.00", "5.00", "95.00", "95.00" },
                new[] { "tv_total_sales_amount", "tv_total_discount_amount", "tv_sales_after_discount", "tv_net_sales_amount" }.Select(Phone.Text));
            Open(Product("P1", 0));
            Assert.Equal("1", Phone.Text("et_sales_qty"));
        }

        [Fact]
        public void Typed_quantity_computes_totals_and_bonus()
        {
            Open(Product("P1", 8));
            // 24 × 12.50 = 300.00, less 5% (15.00) = 285.00.
            Phone.Type("et_sales_qty", "24");
            Assert.Equal("300.00", Phone.Text("tv_total_sales_amount"));
            Assert.Equal("285.00", Phone.Text("tv_net_sales_amount"));
            Assert.Equal("2", Phone.Text("et_bns_qty"));
        }

        [Fact]
        public void Order_refuses_zero_then_adds_the_catalogue_entry_then_updates_its_line()
        {
            Open(Product("P1", 0));
            // Zero is refused with a toast, and nothing is added to the order.
            Phone.Type("et_sales_qty", "0");
            Phone.Tap("btn_order");
            Assert.Equal("Please enter valid sales quantity.", Host.Toasts.Last());
            Assert.Empty(MyStatic_Class._sales_order._product_list);

            Phone.Type("et_sales_qty", "3");
            Phone.Tap("btn_order");
            Assert.Equal("Product added succesfully.", Host.Toasts.Last());
            // A successful add closes the screen. The catalogue entry keeps quantity 0, so the
            // order line is a separate object.
            Assert.Null(Host.Current);
            Assert.Equal(3, MyStatic_Class._sales_order._product_list.Single()._qty);
            Assert.Equal(0, MyStatic_Class._list_product_pbo[0]._qty);

            // Opening the same product again updates its one line to 6 instead of adding a second
            // line.
            Open(Product("P1", 3));
            Phone.Type("et_sales_qty", "6");
            Phone.Tap("btn_order");
            Assert.Equal(6, MyStatic_Class._sales_order._product_list.Single()._qty);
        }

        [Fact]
        public void Cancel_removes_every_line_of_the_product()
        {
            // P1 appears twice. Cancel removes both lines and returns Ok to the caller.
            MyStatic_Class._sales_order._product_list.AddRange(new[] { Product("P1", 2), Product("P2", 1), Product("P1", 4) });
            var caller = new Caller();
            Open(Product("P1", 2), caller);
            Phone.Tap("btn_cancel");
            Assert.Equal("P2", MyStatic_Class._sales_order._product_list.Single()._pid);
            Assert.Equal("Successfully removed from your order list.", Host.Toasts.Last());
            Assert.Equal(Result.Ok, caller.Got);
            Assert.Null(Host.Current);
        }
    }
}
