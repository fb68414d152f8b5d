// Stand-in for Google GData (Google.GData.Tools.GoogleClientLogin): the sign-in window that asks for
// the account and password. It signs in nowhere; it only hands the typed credentials on.
using System.Windows.Forms;
using Google.GData.Client;

namespace Google.GData.Tools
{
    public class GoogleClientLogin : Form
    {
        private readonly TextBox _User = new TextBox();
        private readonly TextBox _Password = new TextBox();

        public GoogleClientLogin(string userName)
        {
            Text = "Sign in";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(280, 110);
            _User.Text = userName;
            _User.SetBounds(10, 10, 260, 22);
            _Password.UseSystemPasswordChar = true;
            _Password.SetBounds(10, 40, 260, 22);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(110, 75, 75, 25);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(195, 75, 75, 25);
            Controls.AddRange(new Control[] { _User, _Password, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The typed credentials once OK was pressed; null otherwise.
        /// </summary>
        public GDataCredentials Credentials
        {
            get
            {
                if (DialogResult != DialogResult.OK || string.IsNullOrEmpty(_User.Text))
                {
                    return null;
                }
                return new GDataCredentials(_User.Text, _Password.Text);
            }
        }

        public string YoutubeAccount
        {
            get { return _User.Text; }
        }
    }
}
