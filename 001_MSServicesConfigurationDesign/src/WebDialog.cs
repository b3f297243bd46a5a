using System.Text.RegularExpressions;
using System.Net;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Shows a page of the security site: its text, a table's rows one a line and their cells
    /// split by tabs (Mono's WebBrowser control renders nothing, so the page is read and shown
    /// as text).
    /// </summary>
    public class WebDialog : Form
    {
        private readonly TextBox page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public WebDialog(string url, string title, int width, int height)
        {
            Text = title;
            Width = width;
            Height = height;
            Controls.Add(page);
            string html = Helper.WebRequest(url).Replace("\r", "").Replace("\n", "");
            html = Regex.Replace(html, @"<(head|script|style)[\s\S]*?</\1>|<!--[\s\S]*?-->", "", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</t[dh]>", "\t", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(/tr|/h\d|/p|br|/div|/li)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<[^>]*>", "");
            page.Text = WebUtility.HtmlDecode(html).Trim();
        }

        /// <summary>The page as shown.</summary>
        public string PageText
        {
            get { return page.Text; }
        }
    }
}
