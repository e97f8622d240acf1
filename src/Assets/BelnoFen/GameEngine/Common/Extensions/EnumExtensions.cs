namespace Assets.BelnoFen.GameEngine.Common.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using JetBrains.Annotations;

    /// <summary>
    /// Provides extensions for Enum instances.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Caches the results of "Enum.GetValues" per type for performance.
        /// </summary>
        private static readonly Dictionary<Type, object> EnumValuesArraysCache = new Dictionary<Type, object>();

        /// <summary>
        /// Get the attribute of type T for the enum value.
        /// </summary>
        /// <param name="value">The enum instance with the method applied.</param>
        /// <typeparam name="T">The type of the attribute to find.</typeparam>
        /// <returns>The attribute object instance or null if there's no appropriate attribute.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [CanBeNull]
        public static T GetAttribute<T>([NotNull] this Enum value)
            where T : Attribute
        {
            var type = value.GetType();
            // For combined flags or undefined values ToString yields text that names no member, so
            // null is returned.
            var memInfo = type.GetMember(value.ToString());
            if (memInfo.Length == 0)
            {
                return null;
            }

            // Only the first attribute of type T is used.
            var attributes = memInfo[0].GetCustomAttributes(
                typeof(T),
                inherit: false);

            return attributes.Length > 0
                       ? (T)attributes[0]
                       : null;
        }

        /// <summary>
        /// Get the Description attribute value for the enum value.
        /// </summary>
        /// <param name="value">The enum instance with the method applied.</param>
        /// <returns>The value of Description attribute, or null if not defined.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [CanBeNull]
        public static string GetDescription([NotNull] this Enum value)
        {
            var attribute = value.GetAttribute<DescriptionAttribute>();
            return attribute?.Description;
        }

        /// <summary>
        /// Retrieves all non-duplicate values of the enum stored as an array.
        /// Uses an internal caching mechanism for maximum performance (as the returned array should never be modified).
        /// </summary>
        /// <typeparam name="T">The enum type.</typeparam>
        /// <returns>An array of values.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        [NotNull]
        public static T[] GetValues<T>()
            where T : struct
        {
            var enumType = typeof(T);

            // Every caller receives the same cached array instance, so it must not be modified.
            if (EnumValuesArraysCache.TryGetValue(enumType, out var arrayAsObject))
            {
                // return cached array
                return (T[])arrayAsObject;
            }

            // ReSharper disable once Unity.IterateEnumValuesUsingGetValues
            var valuesArray = Enum.GetValues(enumType)
                                  .Cast<T>()
                                  .ToArray();
            EnumValuesArraysCache[enumType] = valuesArray;
            return valuesArray;
        }

        /// <summary>
        /// Checks if value is defined in the enum type. Supports value names.
        /// </summary>
        /// <param name="type">The enum type to check in.</param>
        /// <param name="valueToParse">The value to be checked.</param>
        /// <param name="ignoreCase">True if case insensitive comparison should be used.</param>
        /// <returns>True if value is defined in the enum type, false otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool IsDefined([NotNull] this Type type, [NotNull] string valueToParse, bool ignoreCase = true)
        {
            // Compares names only, so a numeric string such as "3" is never reported as defined.
            return Enum.GetNames(type)
                       .Any(name => name.Equals(
                                        valueToParse,
                                        ignoreCase
                                            ? StringComparison.InvariantCultureIgnoreCase
                                            : StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Tries to convert the specified value to enum T value.
        /// </summary>
        /// <param name="valueToParse">The value to convert.</param>
        /// <param name="returnValue">The converted enum value.</param>
        /// <typeparam name="T">The enum type for the conversion.</typeparam>
        /// <returns>True if conversion has succeeded.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool TryParse<T>([NotNull] this string valueToParse, out T returnValue)
            where T : struct
        {
            // Stays default(T) when the name is not defined.
            returnValue = default;
            if (!IsDefined(typeof(T), valueToParse, true))
            {
                return false;
            }

            var converter = TypeDescriptor.GetConverter(typeof(T));
            returnValue = (T)converter.ConvertFromString(valueToParse);
            return true;
        }

        /// <summary>
        /// Tries to convert the specified value to Nullable enum T value.
        /// </summary>
        /// <param name="valueToParse">The value to convert.</param>
        /// <param name="returnValue">The converted nullable enum value.</param>
        /// <typeparam name="T">The enum type for the conversion.</typeparam>
        /// <returns>True if conversion, false otherwise.</returns>
        [PublicAPI]
        [DebuggerStepThrough]
        public static bool TryParseNullable<T>([NotNull] this string valueToParse, out T returnValue)
        {
            // T must be a generic type such as Nullable<TEnum>; otherwise First throws. Unlike
            // TryParse, Enum.IsDefined matches the name case-sensitively here.
            returnValue = default;
            var underlying = typeof(T).GetGenericArguments().First();
            if (!Enum.IsDefined(underlying, valueToParse))
            {
                return false;
            }

            var converter = TypeDescriptor.GetConverter(underlying);
            returnValue = (T)converter.ConvertFromString(valueToParse);
            return true;
        }

        /// <summary>
        /// Provides a convenient enum getter from the integer selection index from UI elements.
        /// </summary>
        /// <param name="selectionIndex">The integer value (may be a selection index for Dropdown etc.)</param>
        /// <typeparam name="T">The enum to retrieve the value for.</typeparam>
        /// <returns>Value of the enum</returns>
        public static T GetValue<T>(int selectionIndex)
        {
            // The unboxing cast succeeds only when T is an enum backed by int; other types throw
            // InvalidCastException. The index becomes the numeric value, which equals the
            // declaration position only for members numbered 0, 1, 2 and so on.
            return (T)(object)selectionIndex;
        }
    }
}
