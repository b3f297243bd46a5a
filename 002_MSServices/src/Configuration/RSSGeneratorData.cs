/*
 * Configuration element for RSSGenerator. Each channel and image setting is a plain string
 * attribute, read and written through the element indexer. Extension and MimeType override the
 * base generator's properties and give them default values. FieldMappings is a named collection of
 * name-value pairs that ties item fields to columns. None of the attributes is required, and the
 * class adds no comparison of its own beyond what GeneratorData provides.
 */
using System.Configuration;
using MS.Services.Generators;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Settings of the RSS 2.0 feed: channel and image fields, and the field mappings that name
	/// the columns of each item (title, link, guid, category, author, date, description).
	/// </summary>
	public class RSSGeneratorData : GeneratorData, IMSComparable
	{
		/// <summary>
		/// Attribute names used both in the ConfigurationProperty attributes and in the indexer
		/// calls, so each property reads the same key it declares.
		/// </summary>
		private const string extensionProperty = "extension";
		private const string mimeTypeProperty = "mimeType";
		private const string fieldMappingsProperty = "fieldMappings";
		private const string imageLinkProperty = "imageLink";
		private const string imageURLProperty = "imageURL";
		private const string imageTitleProperty = "imageTitle";
		private const string feedDescriptionProperty = "feedDescription";
		private const string feedLanguageProperty = "feedLanguage";
		private const string feedCreatorProperty = "feedCreator";
		private const string feedCopyrightsProperty = "feedCopyrights";
		private const string feedLinkAdsProperty = "feedLinkAds";
		private const string feedLinkProperty = "feedLink";
		private const string feedTitleProperty = "feedTitle";
		private const string xslURLProperty = "xslURL";

		public RSSGeneratorData()
		{}

		/// <summary>
		/// Passes the name and the RSSGenerator type to the base constructor, which ties this
		/// element to that generator.
		/// </summary>
		public RSSGeneratorData(string name)
			: base(name, typeof(RSSGenerator))
		{
		}

		/// <summary>
		/// Editable in the design tool; "RSS" unless configured.
		/// </summary>
		[ConfigurationProperty(extensionProperty, IsRequired = false, DefaultValue = "RSS")]
		public override string Extension
		{
			get { return (string)this[extensionProperty]; }
			set { this[extensionProperty] = value; }
		}

		/// <summary>
		/// Falls back to "text/xml" through DefaultValue, so a configuration without a mimeType
		/// attribute still yields that type.
		/// </summary>
		[ConfigurationProperty(mimeTypeProperty, IsRequired = false, DefaultValue = "text/xml")]
		public override string MimeType
		{
			get { return (string)this[mimeTypeProperty]; }
			set { this[mimeTypeProperty] = value; }
		}

		/// <summary>
		/// The image and feed attributes from here on carry no DefaultValue, unlike Extension and
		/// MimeType above.
		/// </summary>
		[ConfigurationProperty(imageLinkProperty, IsRequired = false)]
		public string ImageLink
		{
			get { return (string)this[imageLinkProperty]; }
			set { this[imageLinkProperty] = value; }
		}

		[ConfigurationProperty(imageURLProperty, IsRequired = false)]
		public string ImageURL
		{
			get { return (string)this[imageURLProperty]; }
			set { this[imageURLProperty] = value; }
		}

		[ConfigurationProperty(imageTitleProperty, IsRequired = false)]
		public string ImageTitle
		{
			get { return (string)this[imageTitleProperty]; }
			set { this[imageTitleProperty] = value; }
		}

		[ConfigurationProperty(feedDescriptionProperty, IsRequired = false)]
		public string FeedDescription
		{
			get { return (string)this[feedDescriptionProperty]; }
			set { this[feedDescriptionProperty] = value; }
		}

		[ConfigurationProperty(feedLanguageProperty, IsRequired = false)]
		public string FeedLanguage
		{
			get { return (string)this[feedLanguageProperty]; }
			set { this[feedLanguageProperty] = value; }
		}

		[ConfigurationProperty(feedCreatorProperty, IsRequired = false)]
		public string FeedCreator
		{
			get { return (string)this[feedCreatorProperty]; }
			set { this[feedCreatorProperty] = value; }
		}

		[ConfigurationProperty(feedCopyrightsProperty, IsRequired = false)]
		public string FeedCopyrights
		{
			get { return (string)this[feedCopyrightsProperty]; }
			set { this[feedCopyrightsProperty] = value; }
		}

		[ConfigurationProperty(feedLinkAdsProperty, IsRequired = false)]
		public string FeedLinkAds
		{
			get { return (string)this[feedLinkAdsProperty]; }
			set { this[feedLinkAdsProperty] = value; }
		}

		[ConfigurationProperty(feedLinkProperty, IsRequired = false)]
		public string FeedLink
		{
			get { return (string)this[feedLinkProperty]; }
			set { this[feedLinkProperty] = value; }
		}

		[ConfigurationProperty(feedTitleProperty, IsRequired = false)]
		public string FeedTitle
		{
			get { return (string)this[feedTitleProperty]; }
			set { this[feedTitleProperty] = value; }
		}

		/// <summary>
		/// Stored exactly as written; nothing in this element checks it as a URL.
		/// </summary>
		[ConfigurationProperty(xslURLProperty, IsRequired = false)]
		public string XslURL
		{
			get { return (string)this[xslURLProperty]; }
			set { this[xslURLProperty] = value; }
		}

		/// <summary>
		/// Item field name to '+'-separated column names, for example title = "name+surname".
		/// </summary>
		[ConfigurationProperty(fieldMappingsProperty, IsRequired = false)]
		public NamedElementCollection<NameValueData> FieldMappings
		{
			// This property has only a getter, so mappings are added or removed through the
			// returned collection, and an item field with no mapping simply has no entry.
			get { return (NamedElementCollection<NameValueData>)this[fieldMappingsProperty]; }
		}
	}
}
