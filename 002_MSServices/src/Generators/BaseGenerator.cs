/*
 * Abstract base for output generators: it holds the atom and service configuration plus the
 * execution context, and leaves the format-specific writing steps to subclasses. Start must run
 * before any writing, as it records the context and pushes the generator's MIME type to it. The
 * dispose pattern ends in an empty Dispose(bool) for subclasses to override.
 */
using System;
using System.Data;

using MS.Services.Configuration;

namespace MS.Services.Generators
{
	public abstract class BaseGenerator : IGenerator, IDisposable
	{
		public abstract string Extension { get; }
		public abstract string MimeType { get; }

		public abstract void WriteHeader(bool writeResponseTag);
		public abstract void WriteDetail(DataSet dataSet);
		public abstract void WriteParameters();
		public abstract void WriteFooter(bool writeResponseTag);
		public abstract void WriteTicket(string ticket);
		public abstract void WriteException(Exception ex);
		public abstract void WriteRaw(string text);
		public abstract void End();

		private AtomData atom;
		private ServiceProviderData service;
		private IBriteZaContext context;

		protected BaseGenerator()
		{
		}

		protected BaseGenerator(AtomData atom, ServiceProviderData service, IBriteZaContext context)
		{
			this.atom = atom;
			this.service = service;
			this.context = context;
		}

		~BaseGenerator()
		{
			Dispose(false);
		}

		public AtomData Atom
		{
			get { return atom; }
			set { atom = value; }
		}

		public ServiceProviderData Service
		{
			get { return service; }
			set { service = value; }
		}

		/// <summary>
		/// No setter: the context comes only from the constructor or from Start.
		/// </summary>
		public IBriteZaContext Context
		{
			get { return context; }
		}

		public virtual void Start(IBriteZaContext context)
		{
			this.context = context;

			this.context.ContentType = MimeType;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
