using System.Collections.Generic;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// Helpers for the parameters of a view model.
    /// </summary>
    public static class ViewModelUtility
    {
        /// <summary>
        /// Gets the worst status of the parameters and the parameters that they hold, with their messages joined.
        /// </summary>
        public static ParameterStatus GetCombinedStatus(List<Parameter> parameters, out string message)
        {
            List<Parameter> all = Flatten(parameters).ToList();
            message = string.Join(" ", all.Select(p => p.StatusMessage).Where(m => !string.IsNullOrEmpty(m)));
            return all.Select(p => p.Status).DefaultIfEmpty(ParameterStatus.OK).Max();
        }

        /// <summary>
        /// Lists the parameters and, after each, the parameters that it holds.
        /// </summary>
        internal static IEnumerable<Parameter> Flatten(IEnumerable<Parameter> parameters)
        {
            return parameters.SelectMany(p => new[] { p }.Concat(Flatten(p.Parameters)));
        }
    }
}
