using System.Collections.Generic;

namespace ERP
{
    /// <summary>
    /// Values shared by the screens: the web service's address, the order being built and the
    /// product catalogue (filled by the order screens).
    /// </summary>
    public static class MyStatic_Class
    {
        public static string _service_url = "http://localhost:5000/";
        public static BO.OR_Sales_Order_BO _sales_order = new BO.OR_Sales_Order_BO();
        public static List<BO.OR_Product_BO> _list_product_pbo = new List<BO.OR_Product_BO>();
    }
}
