/*
 * One product line of a sales order; the quantity, rate and percentage fields are decimal, so they
 * add up without binary rounding.
 */
namespace ERP.BO
{
    public class OR_Product_BO
    {
        public string _pid { get; set; }
        public string _pnm { get; set; }
        public string _unm { get; set; }
        public string _tnm { get; set; }
        public decimal _qty { get; set; }
        public decimal _sales_rate { get; set; }
        public decimal _net_rate { get; set; }
        public decimal _bns_qty { get; set; }
        public decimal _dis_percentage { get; set; }
        public decimal _bns_percentage { get; set; }
    }
}
