/*
 * A user record that is posted to the web service as JSON and read back from it; the map screen
 * uses _nm as its marker title. Every field is a string except _op and the image bytes, so
 * coordinates and dates travel as text.
 */
namespace ERP.BO
{
    public class LT_User_BO
    {
        public string _id { get; set; }
        public string _cc { get; set; }
        public string _nm { get; set; }
        public string _pwd { get; set; }
        public string _fn { get; set; }
        public string _em { get; set; }
        public string _mob { get; set; }
        public string _doj { get; set; }
        public string _st { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _des { get; set; }
        public string _eby { get; set; }
        public string _off_lat { get; set; }
        public string _off_lng { get; set; }
        public string _pre_add { get; set; }
        public int _op { get; set; }
        public byte[] _img_byte { get; set; }
    }
}
