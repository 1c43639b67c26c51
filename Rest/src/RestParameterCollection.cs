namespace Rest {
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;

	/// <summary>
	/// The parameters of a request, kept in the order they were added.
	/// </summary>
	public class RestParameterCollection : Collection<IRestParameter> {
		/// <summary>
		/// Adds a parameter.
		/// </summary>
		public void Add(String name, String value) {
			this.Add(new RestParameter(name, value));
		}

		/// <summary>
		/// Adds every value of every key of the collection.
		/// </summary>
		public void Add(NameValueCollection values) {
			foreach (String name in values.AllKeys) {
				foreach (String value in values.GetValues(name)) {
					this.Add(name, value);
				}
			}
		}
	}
}
