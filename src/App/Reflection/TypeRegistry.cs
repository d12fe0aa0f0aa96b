/*
 * Indexes the types of the executing assembly by name once, in the static constructor. Top-level
 * types that are not compiler-generated are keyed by their NameAttribute name if they have one and
 * by full name otherwise, and FindType and the CreateInstance methods look them up there.
 */
using Logging;
using App.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace App.Reflection
{
    public class TypeRegistry
    {
        private static List<Type> allTypes = new List<Type>();
        private static Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        static TypeRegistry()
        {
            Assembly tCurAssembly = Assembly.GetExecutingAssembly();
            try
            {
                allTypes.AddRange(tCurAssembly.GetTypes());
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the array holds null for them; the rest are still
                // registered.
                allTypes.AddRange(ex.Types.Where(type=>type!=null));
            }
            List<Type> tResultList = new List<Type>();
            foreach (Type xType in allTypes)
            {
                try
                {
                    if (xType.IsNested || Attribute.IsDefined(xType, typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                    {
                        continue;
                    }
                    // For example, TestWindowController carries Name("TestWindow"), so
                    // FindType("TestWindow") returns it, while its full name is not a key.
                    NameAttribute tNameAttr = Attribute.GetCustomAttribute(xType, typeof(NameAttribute)) as NameAttribute;
                    if (tNameAttr != null)
                    {
                        // Only NameAttribute names are checked for duplicates: a clash is logged
                        // and the later type in enumeration order replaces the earlier one.
                        if (typesByName.ContainsKey(tNameAttr.Name))
                        {
                            DebugLog.LogInfo("type already exist: " + typesByName[tNameAttr.Name].ToString());
                        }
                        typesByName[tNameAttr.Name] = xType;
                    }
                    else
                    {
                        typesByName[xType.FullName] = xType;
                    }
                    tResultList.Add(xType);
                }
                catch (Exception ex)
                {
                    DebugLog.LogInfo(ex.ToString());
                }
            }
            // Types skipped or failing above are left out, so GetAllTypes returns only the indexed
            // ones.
            allTypes = tResultList;
            DebugLog.LogInfo("xTypes init ok!");
        }
        public static Type FindType(string name)
        {
            Type tType = null;
            typesByName.TryGetValue(name, out tType);
            return tType;
        }
        public static object CreateInstanceByName(string name)
        {
            Type tType = FindType(name);
            // An unknown name leaves tType null, and Activator.CreateInstance then throws
            // ArgumentNullException; the type needs a parameterless constructor.
            return Activator.CreateInstance(tType);
        }
        public static T CreateInstanceOf<T>(string name)
        {
            object tObj = CreateInstanceByName(name);
            return (T)tObj;
        }
        public static List<Type> GetAllTypes()
        {
            // Returns the internal list itself, so changes made by a caller are seen by later
            // callers.
            return allTypes;
        }
    }
}
