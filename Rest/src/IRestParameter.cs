namespace Rest {
	using System;

	/// <summary>
	/// Common interface for parameters
	/// </summary>
	public interface IRestParameter {
		/// <summary>
		/// Gets or sets the name of the parameter.
		/// </summary>
		String Name { get; set; }
		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		String Value { get; set; }

		/// <summary>
		/// Gets a byte[] of the name/value.
		/// </summary>
		byte[] GetBytes();
	}
}
