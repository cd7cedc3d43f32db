/*
 * Keeps the login user in a local SQLite file with a single LT_User_Access_BO table. Each call
 * opens its own connection and closes it on return, so no connection is held between calls. The
 * table must exist before the first select, insert or delete. Own-info select takes the first row,
 * so it gives the expected user only while the table holds at most one row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace ERP
{
    /// <summary>
    /// The local SQLite database, ERP.db3 in the personal folder, that keeps the login user.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// Environment here is System.Environment; the Create option makes the personal folder if
        /// it is missing.
        /// </summary>
        string db_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "ERP.db3");

        public void LT_User_Access_BO_CreateTable()
        {
            using (var db = new SQLiteConnection(db_path)) { db.CreateTable<BO.LT_User_Access_BO>(); }
        }

        public List<BO.LT_User_Access_BO> LT_User_Access_BO_Select()
        {
            using (var db = new SQLiteConnection(db_path)) { return db.Table<BO.LT_User_Access_BO>().ToList(); }
        }

        public BO.LT_User_Access_BO LT_User_Own_Info_Select()
        {
            // Gives null when the table is empty.
            return LT_User_Access_BO_Select().FirstOrDefault();
        }

        public void LT_User_Access_BO_Delete_All()
        {
            using (var db = new SQLiteConnection(db_path)) { db.DeleteAll<BO.LT_User_Access_BO>(); }
        }

        public void LT_User_Access_BO_Insert(BO.LT_User_Access_BO bo)
        {
            using (var db = new SQLiteConnection(db_path)) { db.Insert(bo); }
        }
    }
}
