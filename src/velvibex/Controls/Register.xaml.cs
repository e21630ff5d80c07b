/*
 * Collects a username, email, serial key and store choice, checks them locally, then registers
 * them with a web service over HTTP. LoadData runs first: it fetches the store list into the combo
 * box and enables the register button only when that list arrives. On a valid submit the entered
 * values are copied into GlobalSettings and GoRegister is raised. A rejected or failed request
 * raises GoError, while the cancel and close controls raise GoCancel. The HttpClient, the entered
 * values and the last responses are static, so all instances share them.
 */
using velvibex.Functions;
using velvibex.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Net.Http;
using System.Threading.Tasks;

namespace velvibex.Controls
{
    /// <summary>
    /// Interaction logic for Register.xaml
    /// </summary>
    public partial class Register
    {
        private ErrorHandling myErr;
        private Folder myFolder;
        private Validate myVal;
        /// <summary>
        /// One shared client serves every request from every instance.
        /// </summary>
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Set by cmdRegister_Click and read by RegisterUser, which takes no parameters. These
        /// fields must therefore be assigned before RegisterUser is awaited.
        /// </summary>
        private static string sUsername;
        private static string sEmail;
        private static string sKey;
        private static string sStore;
        /// <summary>
        /// Cleared by any failed check in cmdRegister_Click; the web request only runs while this
        /// stays true.
        /// </summary>
        private static bool bValid;
        /// <summary>
        /// Holds the last store list LoadStores returned, or null after a failed load.
        /// </summary>
        private static List<_Stores> storedata = new List<_Stores>();
        /// <summary>
        /// Holds the last profile RegisterUser returned, or null after a failed request.
        /// </summary>
        private static _UserProfile userdata = new _UserProfile();

        public event EventHandler GoRegister;
        public event EventHandler GoCancel;
        public event EventHandler GoError;

        public Register()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs every check before deciding, so all empty or bad fields show their "*" marker at
        /// once instead of stopping at the first.
        /// </summary>
        private async void cmdRegister_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bValid = true;

            myVal = new Validate();

            // clean strings
            sUsername = myVal.StringCleaner(txtUsername.Text);
            sEmail = myVal.StringCleaner(txtEmail.Text);
            sKey = myVal.StringCleaner(txtSerialKey.Text);
            // The store name is taken from the combo box text as it stands, without the cleaning
            // applied to the typed fields.
            sStore = cboStores.Text;

            if (myVal.ValidateEmptyString(sUsername) == true)
            {
                valName.Content = "*";
                bValid = false;
            }
            else
            {
                valName.Content = "";
            }

            if (myVal.ValidateEmptyString(sEmail) == true)
            {
                valEmail.Content = "*";
                bValid = false;
            }
            else
            {
                // The format check only runs on a non-empty email, so an empty email and a badly
                // formed one produce the same marker.
                if (myVal.ValidateEmail(sEmail) == false)
                {
                    valEmail.Content = "*";
                    bValid = false;
                }
                else
                {
                    valEmail.Content = "";
                }
            }

            if (myVal.ValidateEmptyString(sKey) == true)
            {
                valSerialKey.Content = "*";
                bValid = false;
            }
            else
            {
                valSerialKey.Content = "";
            }

            // call web service to validate user data
            if (bValid == true)
            {
                _UserProfile myuser = new _UserProfile();
                // Disabling the button while the request is pending stops a second click from
                // sending another registration. RegisterUser catches its own exceptions, so the
                // button is always re-enabled.
                cmdRegister.IsEnabled = false;
                myuser = await RegisterUser();
                cmdRegister.IsEnabled = true;

                // A null profile means the request or its parsing failed. A profile whose Valid is
                // anything but "1" means the service rejected the data. Both cases raise GoError.
                if (myuser != null)
                {
                    if (myuser.Valid == "1")
                    {
                        // GlobalSettings is written only on success, so a failed attempt leaves
                        // the earlier values in place.
                        GlobalSettings.ServerId = myuser.ServerID;
                        GlobalSettings.UserName = sUsername;
                        GlobalSettings.Email = sEmail;
                        GlobalSettings.SerialKey = sKey;
                        GlobalSettings.Store = sStore;

                        OnGoRegister(e);
                    }
                    else
                    {
                        // display error message
                        OnGoError(e);
                    }
                }
                else
                {
                    // display error message
                    OnGoError(e);
                }

            }
        }

        /// <summary>
        /// The cancel button and both close images all raise GoCancel.
        /// </summary>
        private void cmdCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnGoCancel(e);
        }

        private void cmdClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }

        private void xClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnGoCancel(e);
        }


        protected virtual void OnGoRegister(EventArgs e)
        {
            if (GoRegister != null)
            {
                GoRegister(this, e);
            }
        }

        protected virtual void OnGoCancel(EventArgs e)
        {
            if (GoCancel != null)
            {
                GoCancel(this, e);
            }
        }

        protected virtual void OnGoError(EventArgs e)
        {
            if (GoError != null)
            {
                GoError(this, e);
            }
        }


        /// <summary>
        /// Clears the validation markers and refills the store list on every call. It is async
        /// void, so callers cannot await it, and the list fills in after the method returns to
        /// them.
        /// </summary>
        public async void LoadData()
        {
            valName.Content = "";
            valEmail.Content = "";
            valSerialKey.Content = "";

            List<_Stores> mystore = new List<_Stores>();
            mystore = await LoadStores();
            cboStores.Items.Clear();

            if (mystore != null)
            {
                foreach (var item in mystore)
                {
                    cboStores.Items.Add(item.Store.ToString());
                }
                cmdRegister.IsEnabled = true;
            }
            else
            {
                // The combo box then holds only this message, which the index 0 selection below
                // displays, and registration stays disabled.
                cboStores.Items.Add("ERROR - NO STORE DATA AVAILABLE");
                cmdRegister.IsEnabled = false;
            }


            // set the initial selection
            cboStores.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the deserialized store list, or null when the request or parsing throws. A body
        /// that deserializes to null also yields null.
        /// </summary>
        private static async Task<List<_Stores>> LoadStores()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                string sWebUrl = "https://webservices.example/svcapi/api/stores";

                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    storedata = Newtonsoft.Json.JsonConvert.DeserializeObject<List<_Stores>>(results);
                }
            }
            catch
            {
                storedata = null;
            }

            return storedata;
        }

        private static async Task<_UserProfile> RegisterUser()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // Each value is percent-escaped with Uri.EscapeDataString, and a null becomes an
                // empty string, so characters such as & or spaces in a name do not break the query
                // string.
                string sWebUrl = "https://webservices.example/svcapi/api/userprofile"
                         + "?prodid=30&username=" + Uri.EscapeDataString(sUsername ?? "")
                         + "&email=" + Uri.EscapeDataString(sEmail ?? "")
                         + "&store=" + Uri.EscapeDataString(sStore ?? "")
                         + "&key=" + Uri.EscapeDataString(sKey ?? "");

                var results = await client.GetStringAsync(sWebUrl);

                if (results != null)
                {
                    // The reply is parsed as a single profile whose Valid and ServerID fields are
                    // read by cmdRegister_Click.
                    userdata = Newtonsoft.Json.JsonConvert.DeserializeObject<_UserProfile>(results);
                }
            }
            catch
            {
                // Any exception, whether from the network, a non-success HTTP status or the JSON,
                // is swallowed here and reaches the caller only as a null result.
                userdata = null;
            }

            return userdata;
        }


    }
}
