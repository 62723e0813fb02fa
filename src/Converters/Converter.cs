using UnityEngine;

namespace Converters
{
    /// <summary>
    /// Base converter class to convert one value to another and vise versa.
    /// </summary>
    internal abstract class Converter<U,V>
    {
        /// <summary>
        /// Converts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public abstract U Convert(V source);

        /// <summary>
        /// Converts the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public abstract V Convert(U source);
    }
}
