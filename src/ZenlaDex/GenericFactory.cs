using System;
using System.Reflection;

namespace ZenlaDex
{
    /// <summary>
    /// This class is all static members. Creates objects that implement interfaces from the configuration file using the provided type name and assembly.
    /// </summary>
    public sealed class GenericFactory
    {
        /// <summary>
        /// Delimiter between the type name and the parts of the assembly name.
        /// </summary>
        private const string COMMA_DELIMITER = ",";

        /// <summary>
        /// Implicit default contructor.
        /// </summary>
        static GenericFactory() {}

        /// <summary>
        /// Private constructor as we don't want to have an instance of this class.
        /// </summary>
        private GenericFactory() {}

        /// <summary>
        /// Splits a fully qualified type into its assembly name and type parameters.
        /// </summary>
        /// <param name="fullType">The full type.</param>
        /// <param name="typeName">Out parameter for the type name.</param>
        /// <param name="assemblyName">Out parameter for the assembly type.</param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the number of comma delimited strings is not 5.
        /// </exception>
        private static void SplitType(string fullType, out string typeName, out string assemblyName)
        {
            // The full type must consist of the type name followed by the 4 parts of the assembly name.
            string[] typeNameParts = fullType.Split(COMMA_DELIMITER.ToCharArray());
            // The split is on every comma, so exactly five parts are required; a generic type name
            // or a name with fewer assembly parts is rejected.
            if(5 != typeNameParts.Length)
            {
                throw new ArgumentException("The type names must be specified using the full type name and the 5 parts of the assembly name: typeName, assemblyName, version, publicToken, culture.", "fullType");
            }

            // Do the split
            typeName = typeNameParts[0].Trim();
            // Trimming each part means spaces after the commas in configuration do not change the
            // assembly name.
            assemblyName = typeNameParts[1].Trim() + COMMA_DELIMITER + typeNameParts[2].Trim() + COMMA_DELIMITER + typeNameParts[3].Trim() + COMMA_DELIMITER + typeNameParts[4].Trim();
        }

        /// <summary>
        /// Creates an instance of a class type using the Activator and the specified
        /// type name.
        /// </summary>
        /// <param name="fullTypeName">The assembly qualified name of the Type that you wish to instantiate.</param>
        /// <returns>The resulting instance of the type.</returns>
        /// <exception cref="TypeLoadException">Thrown when the type requested cannot be 
        /// created for some reason.</exception>
        public static object Create(string fullTypeName)
        {
            // Extract the individual parts of the assembly identifiers
            string assemblyName;
            string typeName;
            // An ArgumentException from SplitType is not wrapped into TypeLoadException.
            SplitType(fullTypeName, out typeName, out assemblyName);

            // Create the instance
            return Create(assemblyName, typeName, null);
        }

        /// <summary>
        /// Creates an instance of a class type using the Activator and the specified
        /// assembly name and type name.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly that the Type should be loaded from.</param>
        /// <param name="typeName"></param>
        /// <returns>The resulting instance of the type.</returns>
        /// <exception cref="TypeLoadException">Thrown when the type requested cannot be 
        /// created for some reason.</exception>
        public static object Create(string assemblyName, string typeName)
        {
            string splitAssemblyName;
            string splitTypeName;
            // Rejoining and splitting again enforces the same four-part assembly name rule as the
            // single-string overload.
            SplitType(typeName + COMMA_DELIMITER + assemblyName, out splitTypeName, out splitAssemblyName);

            return Create(splitAssemblyName, splitTypeName, null);
        }

        /// <summary>
        /// Creates an instance of a class type using the Activator and the specified
        /// type name and an array of constructor arguments corresponding to those 
        /// specified in the Create() parameter <i>constructorArguments</i>. If the 
        /// type available at the <i>fullTypeName</i> does not have constructor
        /// parameters, use the other overload of Create() which simply takes a type
        /// name.
        /// </summary>
        /// <param name="assemblyName">The AssemblyName where the type resides.</param>
        /// <param name="typeName">The Type Name (name including the namespace).</param>
        /// <param name="constructorArguments">
        /// An array of objects representing the arguments to pass to the type 
        /// constructor. Set to null for no arguments.
        /// </param>
        /// <returns>The resulting instance of the type.</returns>
        /// <exception cref="TypeLoadException">Thrown when the type requested cannot be
        /// created for some reason.</exception>
        public static object Create(string assemblyName, string typeName, object[] constructorArguments)
        {
            // First load the assembly. Better to a less optimal exception than the
            // Activator.CreateInstance() exception.
            Assembly assembly = null;
            // Loading the assembly separately gives a message that says whether the assembly or
            // the type failed.
            Type type = null;
            try
            {
                assembly = Assembly.Load(assemblyName.Trim());
            }
            catch(Exception ex)
            {
                // Throw more indicative exception.
                throw new TypeLoadException(String.Format("Could not load the Assembly specified where AssemblyName = {0} and TypeName = {1}.", assemblyName, typeName), ex);
            }

            // Now load the type
            try
            {
                // Get the type information.
                type = assembly.GetType(typeName.Trim(), true, false);

                // Activate the type.
                if(constructorArguments != null)
                {
                    // A null argument array selects the parameterless constructor; an empty array
                    // also works through this overload.
                    return Activator.CreateInstance(type, constructorArguments);
                }
                else
                {
                    // Any failure, including an exception thrown by the constructor itself, is
                    // reported as TypeLoadException with the original as inner exception.
                    return Activator.CreateInstance(type);
                }
            }
            catch(Exception ex)
            {
                // Throw more indicative exception.
                throw new TypeLoadException(String.Format("Could not Activate the Type specified where AssemblyName = {0} and TypeName = {1}.", assemblyName, typeName), ex);
            }
        }
    }       
}
