using System;
using MS.Services.Configuration.Shields;

namespace MS.Services
{
	/// <summary>
	/// ShieldFactory is a shield class factory.
	/// Its responsability is to create systems shields
	/// </summary>
	public class ShieldFactory
	{
		#region Static Methods

		/// <summary>
		/// * Shield creation
		/// </summary>
		/// <param name="data">Configuration data</param>
		/// <returns>Shield instance</returns>
		public static IShield CreateShield(ShieldData data)
		{
         // The shield type must have a public constructor taking its ShieldData; the cast returns
         // null if the created object is not an IShield.
         return Activator.CreateInstance(data.Type, new object[]{data}) as IShield;

		}

		#endregion Static Methods
	}
}
