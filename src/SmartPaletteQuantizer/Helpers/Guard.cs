/*
 * Throws ArgumentNullException for a null argument, naming the parameter only when the supplied
 * name is not blank.
 */
using System;
using System.Runtime.CompilerServices;

namespace SmartPaletteQuantizer.Helpers
{
    public static class Guard
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckNull(object argument, string argumentName)
        {
            // ReferenceEquals bypasses any overloaded equality operator, so only a true null
            // reference throws.
            if (ReferenceEquals(argument, null))
            {
                if (string.IsNullOrWhiteSpace(argumentName))
                {
                    throw new ArgumentNullException();
                }
                else
                {
                    throw new ArgumentNullException(argumentName);
                }
            }
        }
    }
}
