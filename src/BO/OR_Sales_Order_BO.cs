/*
 * A sales order held as its product lines; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace ERP.BO
{
    public class OR_Sales_Order_BO
    {
        public List<OR_Product_BO> _product_list { get; set; } = new List<OR_Product_BO>();
    }
}
