using System;

namespace PhotoLib
{
    public static class Extensions
    {
        /// <summary>
        /// The function's value, or the default of T when it throws.
        /// </summary>
        public static T Try<T>(Func<T> function)
        {
            try
            {
                return function();
            }
            catch
            {
                return default(T);
            }
        }
    }
}
