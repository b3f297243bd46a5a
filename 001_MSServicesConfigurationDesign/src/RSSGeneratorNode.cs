/*
 * Lets the configuration tool edit an RSS feed generator. When built, the node copies every feed
 * and image setting out of an RSSGeneratorData and shows each one as a property-grid entry. On
 * request it writes them all into a fresh RSSGeneratorData. The child nodes beneath it are the RSS
 * item mappings, and validation checks them: there must be at least one, one must be named after
 * the Title field, and no RSS item field may be mapped twice. Extension and MimeType have no
 * setter, so they always keep the values loaded from the data.
 */
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;
using MS.Services;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents the information required to edit a <see cref="RSSGeneratorData"/> in the Configuration Tool.
    /// </summary>
    [ImageAttribute(typeof(RSSGeneratorNode))]
    public class RSSGeneratorNode : GeneratorNode
    {
        /// <summary>
        /// Working copies of the feed and image settings. Grid edits change only these fields, and
        /// the values reach a data object only when GeneratorData copies them into a new
        /// RSSGeneratorData.
        /// </summary>
        private string imageLink;
        private string imageURL;
        private string imageTitle;
        private string feedDescription;
        private string feedLanguage;
        private string feedCreator;
        private string feedCopyrights;
        private string feedLinkAds;
        private string feedLink;
        private string feedTitle;
        private string extension;
        private string mimeType;

        /// <summary>
        /// Initializes a new instance of the <see cref="RSSGeneratorNode"/> class.
        /// </summary>
        public RSSGeneratorNode() : this(new RSSGeneratorData(Resources.RSSGenerator))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RSSGeneratorNode"/> class based on
        /// a <see cref="RSSGeneratorData"/> object.
        /// </summary>
        /// <param name="data">The <see cref="RSSGeneratorData"/> that represents the
        /// configuration of the current formatter node.</param>
        public RSSGeneratorNode(RSSGeneratorData data)
            : base(data)
        {
            // Each field is read from data once, here. Later reads go to the fields, so changes
            // made to data after construction never reach the node.
            extension = data.Extension;
            mimeType = data.MimeType;
            imageLink = data.ImageLink;
            imageURL = data.ImageURL;
            imageTitle = data.ImageTitle;
            feedDescription = data.FeedDescription;
            feedLanguage = data.FeedLanguage;
            feedCreator = data.FeedCreator;
            feedCopyrights = data.FeedCopyrights;
            feedLinkAds = data.FeedLinkAds;
            feedLink = data.FeedLink;
            feedTitle = data.FeedTitle;
        }

        /// <summary>
        /// Property to get and set Image Link
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RSSGeneratorImageLink", typeof(Resources))]
        public string ImageLink
        {
            // Plain field access. As with the other feed and image properties, a value set here is
            // kept only on the node until GeneratorData is read.
            get
            {
                return imageLink;
            }
            set
            {
                imageLink = value;
            }
        }

        /// <summary>
        /// Property to get and set Image URL
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RSSGeneratorImageURL", typeof(Resources))]
        public string ImageURL
        {
            get
            {
                return imageURL;
            }
            set
            {
                imageURL = value;
            }
        }

        /// <summary>
        /// Property to get and set Image Title
        /// </summary>
        [SRDescription("RSSGeneratorImageTitle", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string ImageTitle
        {
            get
            {
                return imageTitle;
            }
            set
            {
                imageTitle = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Description
        /// </summary>
        [SRDescription("RSSGeneratorFeedDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string FeedDescription
        {
            get
            {
                return feedDescription;
            }
            set
            {
                feedDescription = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Language
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RSSGeneratorFeedLanguage", typeof(Resources))]
        public string FeedLanguage
        {
            get
            {
                return feedLanguage;
            }
            set
            {
                feedLanguage = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Creator
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RSSGeneratorFeedCreator", typeof(Resources))]
        public string FeedCreator
        {
            get
            {
                return feedCreator;
            }
            set
            {
                feedCreator = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Copyrights
        /// </summary>
        [SRDescription("RSSGeneratorFeedCopyrights", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string FeedCopyrights
        {
            get
            {
                return feedCopyrights;
            }
            set
            {
                feedCopyrights = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Link Advertisement
        /// </summary>
        [SRDescription("RSSGeneratorFeedLinkAds", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string FeedLinkAds
        {
            get
            {
                return feedLinkAds;
            }
            set
            {
                feedLinkAds = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Link
        /// </summary>
        [SRDescription("RSSGeneratorFeedLink", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string FeedLink
        {
            get
            {
                return feedLink;
            }
            set
            {
                feedLink = value;
            }
        }

        /// <summary>
        /// Property to get and set Feed Title
        /// </summary>
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("RSSGeneratorFeedTitle", typeof(Resources))]
        public string FeedTitle
        {
            get
            {
                return feedTitle;
            }
            set
            {
                feedTitle = value;
            }
        }

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <value>The extension.</value>
        [ReadOnly(true)]
        [SRDescription("RSSGeneratorExtensionDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string Extension
        {
            // There is no setter, so the value read from the data in the constructor is the one
            // GeneratorData writes back.
            get
            {
                return extension;
            }
        }

        /// <summary>
        /// Gets the mime type.
        /// </summary>
        /// <value>The mime type.</value>
        [ReadOnly(true)]
        [SRDescription("RSSGeneratorMimeTypeDescription", typeof(Resources))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        public string MimeType
        {
            // Like Extension, fixed at construction and passed through unchanged to the serialized
            // data.
            get
            {
                return mimeType;
            }
        }

        /// <summary>
        /// Validate the state of this <see cref="GeneratorNode"/> .
        /// </summary>
        /// <param name="errors">A collection of errors to which this object can add its own validation errors.</param>
        public override void Validate(IList<ValidationError> errors)
        {
            // The base checks run first, so their errors come before the RSS-specific ones in the
            // list.
            base.Validate(errors);

            // With no child nodes there is nothing to search, so only the count error is reported
            // and the Title search is skipped.
            if (Nodes.Count == 0)
            {
                errors.Add(new ValidationError(this, "Nodes", Resources.AtLeastOneRSSItemException));
            }
            else
            {
                bool foundTitle = false;
                // Children are scanned in order, and the first one that matches ends the scan.
                foreach (ConfigurationNode node in Nodes)
                {
                    // A child counts as the title only when its node name equals the enum name of
                    // RSSItemField.title, compared ordinally and case-sensitively.
                    if (node.Name == RSSItemField.title.ToString())
                    {
                        foundTitle = true;
                        break;
                    }
                }
                if (!foundTitle)
                {
                    errors.Add(new ValidationError(this, "Nodes", Resources.TitleMustExistInRSSItemException));
                }
            }

            // Every pair of children is compared once, by the RSSItem each one maps rather than by
            // its name. One error is added per matching pair, so three children mapped to the same
            // field give three errors, for pairs (0,1), (0,2) and (1,2).
            if (Nodes.Count > 1)
            {
                // look for duplicates
                for (int i = 0; i < Nodes.Count - 1; i++)
                {
                    // Every child must be a NameValueNode for this cast to succeed. Each child's
                    // RSSItem is then compared with those of all the children after it.
                    RSSItemField toCompare = ((NameValueNode)Nodes[i]).RSSItem;
                    for (int j = i + 1; j < Nodes.Count; j++)
                    {
                        if (toCompare == ((NameValueNode)Nodes[j]).RSSItem)
                        {
                            // The message is formatted with the generator's name and the
                            // duplicated field, using the invariant culture.
                            errors.Add(
                                new ValidationError(
                                this,
                                "Nodes",
                                string.Format(CultureInfo.InvariantCulture, Resources.MoreThanOneRSSItemException, Name, toCompare.ToString())));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="GeneratorData"/> object to serialize.
        /// </summary>
        public override GeneratorData GeneratorData
        {
            get
            {
                // Builds a new data object on every read rather than returning a stored one. It
                // carries the current node name and all twelve settings.
                RSSGeneratorData data = new RSSGeneratorData(Name);
                data.Extension = Extension;
                data.MimeType = MimeType;
                data.ImageLink = ImageLink;
                data.ImageURL = ImageURL;
                data.ImageTitle = ImageTitle;
                data.FeedDescription = FeedDescription;
                data.FeedLanguage = FeedLanguage;
                data.FeedCreator = FeedCreator;
                data.FeedCopyrights = FeedCopyrights;
                data.FeedLinkAds = FeedLinkAds;
                data.FeedLink = FeedLink;
                data.FeedTitle = FeedTitle;
                return data;
            }
        }
    }
}
