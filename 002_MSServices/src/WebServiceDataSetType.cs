/*
 * Two DataSet formats, DiffGram and Xml; DiffGram is the zero default.
 */
using System.Xml.Serialization;

namespace MS.Services
{
	public enum WebServiceDataSetType
	{
		DiffGram,
		Xml
	}
}
