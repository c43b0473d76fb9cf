using System.Collections.Generic;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// Represents a parameter of a view model, with its status and the parameters that it holds.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public ParameterStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        public string StatusMessage { get; set; } = string.Empty;

        /// <summary>
        /// Gets the parameters that this parameter holds.
        /// </summary>
        public List<Parameter> Parameters { get; } = new List<Parameter>();
    }
}
