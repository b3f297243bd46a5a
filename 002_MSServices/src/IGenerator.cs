/*
 * Output writer contract that carries the atom and service being answered and takes its context in
 * Start. It exposes separate writes for the header, DataSet detail, parameters, raw text, ticket,
 * exception and footer, and ends with End.
 */
using System;
using System.Data;
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IGenerator
	{
		AtomData Atom {get; set;}
		ServiceProviderData Service {get; set;}
		IBriteZaContext Context {get;}
		string Extension {get;}  // file extension
		string MimeType {get;}	 // mime type
		void Start(IBriteZaContext context);
		void WriteHeader(bool writeResponseTag);
		void WriteDetail(DataSet dataSet);
		void WriteParameters();
		void WriteRaw(string text);
		void WriteFooter(bool writeResponseTag);
		void WriteTicket(string ticket);
		void WriteException(Exception ex);
		void End();
	}
}
