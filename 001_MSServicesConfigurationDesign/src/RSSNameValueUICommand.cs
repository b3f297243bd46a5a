using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Windows.Forms;
using MS.Services.Configuration.Design.Properties;


namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Provides a command to add items to the configuration's settings.
    /// </summary>
    class RSSNameValueUICommand : ConfigurationUICommand
    {
          private String title;
          
          /// <summary>
          /// Initializes a new instance of the <see cref="RSSNameValueUICommand"/> class with a <see cref="IServiceProvider"/>, a text description and
          /// a title.
          /// </summary> 
          /// <param name="serviceProvider">The service provider to use.</param>
          /// <param name="text">The command text.</param>
          /// <param name="title">The command title.</param>
          public RSSNameValueUICommand(IServiceProvider serviceProvider,
                                       string text,
                                       string title)
              :base(
                  serviceProvider,
                  text,
                  string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.GenericCommandLongText, text),
                  CommandState.Enabled,
                  NodeMultiplicity.Disallow,
                  new RSSNameValueCommand(serviceProvider, title),
                  typeof(NameValueNode),
                  Shortcut.None,
                  InsertionPoint.New, 
                  null)
          {
              // Kept for GetCommandState; the same title also goes to the RSSNameValueCommand
              // built in the base call.
              this.title = title;
          }

        /// <summary>
        /// Returns the appropriate <b>CommandState</b> for this command,
        /// given the current node state.
        /// </summary>
        /// <param name="node">The <see cref="ConfigurationNode"/> to use as the new parent.</param>
        /// <returns><see cref="CommandState"/> indicating the command state.</returns>
        public override CommandState GetCommandState(ConfigurationNode node)
        {
            foreach(ConfigurationNode cn in node.Nodes)
            {
                // Exact, case-sensitive comparison of direct children only, so an entry already
                // named with the title disables the command and one name differing only by case
                // does not.
                if(cn.Name == title)
                {
                    return CommandState.Disabled;
                }   
            }
            
            // A node with no children leaves the loop at once and gets Enabled.
            return CommandState.Enabled;
        }
    }
}
