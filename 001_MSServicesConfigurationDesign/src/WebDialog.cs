using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Shows a web page of the security site in a browser control.
    /// </summary>
    public class WebDialog : Form
    {
        public WebDialog(string url, string title, int width, int height)
        {
            Text = title;
            Width = width;
            Height = height;
            WebBrowser browser = new WebBrowser { Dock = DockStyle.Fill };
            Controls.Add(browser);
            browser.Navigate(url);
        }
    }
}
