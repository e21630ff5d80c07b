/*
 * Drops the four season preset collections of velvibex.db, spring through winter, in a single open
 * of the database. The preset inserts that follow then start from empty collections, and their
 * fixed Ids cannot clash with old records. Errors are logged, not thrown.
 */
using System;
using System.Globalization;
using System.Threading;
using LiteDB;

namespace velvibex.Functions
{
    class Database
    {
        Folder myFolder;
        ErrorHandling myErr;

        //----------------------------------------------------------------------------------------

        // readies velvibex.db for the preset inserts: the preset collections are made anew
        public void CreateInitialDataBase()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                myFolder = new Folder();

                using (var db = new LiteDatabase(myFolder.GetFolder() + @"\velvibex.db"))
                {
                    // DropCollection returns false for a collection that does not exist, so a
                    // fresh database passes through these steps without error.
                    db.DropCollection("springpresets");
                    db.DropCollection("summerpresets");
                    db.DropCollection("autumnpresets");
                    db.DropCollection("winterpresets");
                }
            }
            catch (Exception ex)
            {
                myErr = new ErrorHandling();
                myErr.ErrorMessage("Database.cs", "CreateInitialDataBase()", ex.ToString());
            }
        }

        //----------------------------------------------------------------------------------------
    }
}
