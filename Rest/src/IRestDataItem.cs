namespace Rest {
    using System;
    using System.Collections.Specialized;

    /// <summary>
    /// Common interface for elements of data within a request of response.
    /// </summary>
    public interface IRestDataItem {
        /// <summary>
        /// Gets or sets the name associated with the data.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets any attribuets that are part of the data item.
        /// </summary>
        NameValueCollection Attributes { get; set; }

        /// <summary>
        /// Gets or sets the content type associated with the data.
        /// </summary>
        String ContentType { get; set; }

        /// <summary>
        /// Gets a byte array that contains the actual data.
        /// </summary>
        byte[] GetBytes();

        /// <summary>
        /// Gets the length of the data, in bytes.
        /// </summary>
        int Length { get; }
    }
}
