/*
 * Reflection helpers: a cached lookup of types by name across loaded assemblies, a field collector
 * that walks a type's base chain, and a conversion of an object's public properties into a
 * name-to-text dictionary.
 */
namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class TypesHelper
    {
        /// <summary>
        /// Misses are cached as null too, so each name scans the assemblies at most once; all
        /// access goes through the lock in FindType.
        /// </summary>
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static Type FindType(string typeName)
        {
            lock (typeCache)
            {
                Type type;
                if (!typeCache.TryGetValue(typeName, out type))
                {
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var a in assemblies)
                    {
                        // Assembly.GetType needs the namespace-qualified name; the first assembly
                        // in load order that has it wins.
                        type = a.GetType(typeName);
                        if (type != null)
                        {
                            break;
                        }
                    }

                    typeCache[typeName] = type;
                }

                return type;
            }
        }

        // https://stackoverflow.com/a/323856
        public static Dictionary<string, FieldInfo>.ValueCollection GetFieldsInSelfAndParent(
            this Type type,
            BindingFlags bindingFlags)
        {
            var allFields = new Dictionary<string, FieldInfo>();
            // Walks from the given type up through its base types, stopping before object; the
            // first field seen under a name is kept, so a derived field hides a base field with
            // the same name.
            for (; type != typeof(object) && type != null; type = type.BaseType)
            {
                var fields = type.GetFields(bindingFlags);
                foreach (var field in fields)
                {
                    if (!allFields.ContainsKey(field.Name))
                    {
                        allFields.Add(field.Name, field);
                    }
                }
            }

            return allFields.Values;
        }

        public static Dictionary<string, string> ObjectToDictionary(object obj)
        {
            var settingsEntriesDictionary = new Dictionary<string, string>();

            if (obj == null)
            {
                return settingsEntriesDictionary;
            }

            var propertyInfos = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var propertyInfo in propertyInfos)
            {
                var value = propertyInfo.GetValue(obj, null);
                // Strings are stored unchanged, and other values go through Convert.ToString,
                // which gives an empty string for null.
                var textRepresentation = value as string ?? Convert.ToString(value);
                settingsEntriesDictionary.Add(propertyInfo.Name, textRepresentation);
            }

            return settingsEntriesDictionary;
        }
    }
}
