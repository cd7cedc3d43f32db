/*
 * Carries one latitude and one longitude, both kept as text.
 */
namespace ERP.BO
{
    public class LT_Location_BO
    {
        public string _latitude { get; set; }
        public string _longitude { get; set; }
    }
}
