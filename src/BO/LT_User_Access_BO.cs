/*
 * The login user record that DataBase keeps as a SQLite table row, with photo bytes.
 */
namespace ERP.BO
{
    public class LT_User_Access_BO
    {
        public string _uid { get; set; }
        public int _cc { get; set; }
        public string _fn { get; set; }
        public byte[] _user_image { get; set; }
    }
}
