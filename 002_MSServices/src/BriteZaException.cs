/*
 * Defines a family of exceptions that each carry a numeric status, a status text and an identifier
 * besides the usual message and inner exception. The base class stores these three values once in
 * its constructor and exposes them read-only. Each subclass fixes the status number and takes the
 * status text, identifier and message template from the project resources, so a caller passes only
 * the details that vary, such as a service or parameter name. The status numbers are not uniform:
 * most subclasses use 200, while a few use 401, 404 or 500, or take the value from the caller.
 */
using System;

using MS.Services.Properties;

namespace MS.Services
{
	/// <summary>
	/// Holds the status, status text and identifier in readonly fields, so they cannot change after
	/// construction.
	/// </summary>
	public class BriteZaException : ApplicationException
	{
		private readonly int status;
		private readonly string statusText;
		private readonly string id;

		/// <summary>
		/// The message and inner exception go to ApplicationException unchanged; the other three
		/// values are kept only for the getters below.
		/// </summary>
		public BriteZaException(int status, string statusText, string id, string message, Exception ex)
			: base(message, ex)
		{
			this.status = status;
			this.statusText = statusText;
			this.id = id;
		}

		public int Status
		{
			get
			{
				return status;
			}
		}
		public string StatusText
		{
			get
			{
				return statusText;
			}
		}
		public string Id
		{
			get
			{
				return id;
			}
		}
	}

	public class XmlParseException : BriteZaException
	{
		/// <summary>
		/// The resource template is formatted with the parser message, then line, then column, and
		/// the status is fixed at 404.
		/// </summary>
		public XmlParseException(String message, int line, int column, Exception ex)
			: base(404, Resources.XMLParseExceptionStatusText, Resources.XMLParseExceptionID, String.Format(Resources.XMLParseException, message, line, column), ex)
		{
		}
	}

	public class NotValidSOAPRequestException : BriteZaException
	{
		/// <summary>
		/// This is the only subclass here that fixes the status at 500, and its message takes no
		/// arguments.
		/// </summary>
		public NotValidSOAPRequestException(Exception ex)
			: base(500, Resources.NotValidSOAPRequestExceptionStatusText, Resources.NotValidSOAPRequestExceptionID, Resources.NotValidSOAPRequestException, ex)
		{
		}
	}

	public class ServiceNotFoundException : BriteZaException
	{
		/// <summary>
		/// The service name fills the template; ServiceProvider passes an empty string when no
		/// service has been selected yet.
		/// </summary>
		public ServiceNotFoundException(string serviceName, Exception ex)
			: base(200, Resources.ServiceNotFoundExceptionStatusText, Resources.ServiceNotFoundExceptionID, String.Format(Resources.ServiceNotFoundException, serviceName), ex)
		{ }
	}

	public class DefinitionGeneratorNotFoundException : BriteZaException 
	{
		public DefinitionGeneratorNotFoundException(string serviceName, string definitionGeneratorName, Exception ex)
			: base(200, Resources.DefinitionGeneratorNotFoundExceptionStatusText, Resources.DefinitionGeneratorNotFoundExceptionID, String.Format(Resources.DefinitionGeneratorNotFoundException, serviceName, definitionGeneratorName), ex)
		{ }
	}

	public class AtomNotFoundException : BriteZaException
	{
		public AtomNotFoundException(string atomName, string serviceName, Exception ex)
			: base(200, Resources.AtomNotFoundExceptionStatusText, Resources.AtomNotFoundExceptionID, String.Format(Resources.AtomNotFoundException, atomName, serviceName), ex)
		{ }
	}

	public class ParameterException : BriteZaException
	{
		/// <summary>
		/// The inner exception defaults to null, so validation code can throw with just a parameter
		/// name and a text.
		/// </summary>
		public ParameterException(string parameterName, string message, Exception ex = null)
			: base(200, Resources.ParameterExceptionStatusText, Resources.ParameterExceptionID, String.Format(Resources.ParameterException, parameterName, message), ex)
		{ }
	}

	public class ShieldException : BriteZaException
	{
		/// <summary>
		/// The message is passed through as given rather than formatted into a resource template.
		/// </summary>
		public ShieldException(string message, Exception ex)
			: base(200, Resources.ShieldExceptionStatusText, Resources.ShieldExceptionID, message, ex)
		{ }
	}

	public class AuthorizationRequiredException : BriteZaException
	{
		/// <summary>
		/// The caller chooses the status; ServiceProvider.Authorize passes 401 here.
		/// </summary>
		public AuthorizationRequiredException(int statusCode, Exception ex)
			: base(statusCode, Resources.AuthorizationRequiredExceptionStatusText, Resources.AuthorizationRequiredExceptionID, Resources.AuthorizationRequiredException, ex)
		{ }
		/// <summary>
		/// Without an explicit status this overload uses 404.
		/// </summary>
		public AuthorizationRequiredException(Exception ex)
			: base(404, Resources.AuthorizationRequiredExceptionStatusText, Resources.AuthorizationRequiredExceptionID, Resources.AuthorizationRequiredException, ex)
		{ }
	}

	public class NotEnoughPrivilegesException : BriteZaException
	{
		public NotEnoughPrivilegesException(Exception ex)
			: base(200, Resources.NotEnoughPrivilegesExceptionStatusText, Resources.NotEnoughPrivilegesExceptionID, Resources.NotEnoughPrivilegesException, ex)
		{ }
	}

	public class InvalidLoginRequestException : BriteZaException
	{
		public InvalidLoginRequestException(Exception ex)
			: base(200, Resources.InvalidLoginRequestExceptionStatusText, Resources.InvalidLoginRequestExceptionID, Resources.InvalidLoginRequestException, ex)
		{ }
	}

	public class InvalidLoginParametersException : BriteZaException
	{
		public InvalidLoginParametersException(Exception ex)
			: base(200, Resources.InvalidLoginParametersExceptionStatusText, Resources.InvalidLoginParametersExceptionID, Resources.InvalidLoginParametersException, ex)
		{ }
	}

	public class NotAuthenticatedException : BriteZaException
	{
		/// <summary>
		/// Together with the caller-chosen overload above, this is one of the two places here where
		/// 401 appears; ServiceProvider.Login throws it when credential validation fails.
		/// </summary>
		public NotAuthenticatedException(Exception ex)
			: base(401, Resources.NotAuthenticatedExceptionExceptionStatusText, Resources.NotAuthenticatedExceptionExceptionID, Resources.NotAuthenticatedExceptionException, ex)
        { }
	}

	public class InvalidTicketException : BriteZaException
	{
		/// <summary>
		/// The caller's text fills the resource template before it becomes the message.
		/// </summary>
		public InvalidTicketException(string message, Exception ex)
			: base(200, Resources.InvalidTicketExceptionStatusText, Resources.InvalidTicketExceptionID, String.Format(Resources.InvalidTicketException, message), ex)
		{ }
	}
}
