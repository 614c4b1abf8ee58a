/*
 * Creates objects by reflection from an assembly name and a type name, given together as
 * "TypeName, AssemblyName" or separately. An assembly already loaded in the current AppDomain is
 * used before one is loaded by name, and the type is then instantiated through Activator with or
 * without constructor arguments. Load and create failures are rethrown as Exception with the type
 * and assembly in the message and the cause as inner exception.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
    public class GenericFactory
    {
        const string COMMA_DELIMITER = ",";

        static GenericFactory()
        {
        }

        /// <summary>
        /// The private constructor prevents instances; all members are static.
        /// </summary>
        private GenericFactory()
        {
        }

        /// <summary>
        /// Requires exactly one comma: "A.B.Widget, Widgets" gives "A.B.Widget" and "Widgets",
        /// while "A.B.Widget, Widgets, Version=..." splits into three parts and, like a name
        /// without a comma, throws ArgumentException.
        /// </summary>
        private static void SplitType(string fullType, out string typeName, out string assemblyName)
        {
            string[] assemblyFullType = fullType.Split(COMMA_DELIMITER.ToCharArray());
            if (2 != assemblyFullType.Length)
            {
                throw new ArgumentException();
            }

            typeName = assemblyFullType[0].Trim();
            assemblyName = assemblyFullType[1].Trim();
        }

        public static object Create(string fullTypeName)
        {
            string assemblyName;
            string typeName;
            SplitType(fullTypeName, out typeName, out assemblyName);
            return Create(assemblyName, typeName, (object[])null);
        }

        public static object Create(string fullTypeName, object[] constructorArguments)
        {
            string assemblyName;
            string typeName;
            SplitType(fullTypeName, out typeName, out assemblyName);
            return Create(assemblyName, typeName, constructorArguments);
        }

        /// <summary>
        /// Joins and re-splits the two arguments so the same trimming and one-comma rule apply; a
        /// type or assembly name containing a comma makes SplitType throw.
        /// </summary>
        public static object Create(string assemblyName, string typeName)
        {
            string splitAssemblyName;
            string splitTypeName;
            SplitType(typeName + "," + assemblyName, out splitTypeName, out splitAssemblyName);
            return Create(splitAssemblyName, splitTypeName, (object[])null);
        }

        /// <summary>
        /// A null constructorArguments selects the public parameterless constructor.
        /// </summary>
        public static object Create(string assemblyName, string typeName, object[] constructorArguments)
        {
            //
            // try loading the assembly of the plug-in object to create
            //
            Assembly assembly = null;
            Type type = null;

            try
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                bool loadedByContext = false;

                // Matching is a case-insensitive test of the requested name against the leading
                // comma-separated parts of each loaded assembly's full name, and the first match
                // in load order wins. "Core" matches only an assembly whose simple name is "CORE".
                assemblyName = assemblyName.ToUpper(CultureInfo.InvariantCulture);
                string loadedAssemblyName;
                foreach (Assembly loadedAssembly in assemblies)
                {
                    loadedAssemblyName = loadedAssembly.GetName().FullName.ToUpper(CultureInfo.InvariantCulture);
                    if (loadedAssemblyName == assemblyName
                        || loadedAssemblyName.StartsWith(assemblyName + COMMA_DELIMITER, StringComparison.Ordinal))
                    {
                        assembly = loadedAssembly;
                        loadedByContext = true;
                        break;
                    }
                }

                if (!loadedByContext)
                {
                    // Reached only when no loaded assembly matched; Assembly.Load receives the
                    // uppercased name.
                    assembly = Assembly.Load(assemblyName.Trim());
                }
            }
            catch (Exception ex)
            {
                // The message holds the uppercased assembly name, since assemblyName was
                // reassigned above.
                throw new Exception("Could not load type : '" + typeName + "'\n from assembly : '"
                    + assemblyName, ex);
            }

            //
            // try to create the plug-in object type
            //
            try
            {
                // The type lookup is case-sensitive and throws when the type is missing, unlike
                // the case-insensitive assembly match; that error is wrapped below.
                type = assembly.GetType(typeName.Trim(), true, false);
                if (constructorArguments != null)
                {
                    return Activator.CreateInstance(type, constructorArguments);
                }
                else
                {
                    return Activator.CreateInstance(type);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not create instance of type : '" + typeName + "'\n from assembly : '"
                    + assemblyName, ex);
            }
        }
    }
}
