using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Scripting
{
    /// <summary>
    /// Compiles and runs a user's script. The script is the body of a C# method; it reaches the
    /// client through the script interfaces ScriptApplication, ScriptListArea, ScriptDisplay and
    /// ScriptDictation (null until added with AddScriptInterface). Compile errors are reported
    /// through compileErrorsEvent, and a script with errors is not run.
    /// </summary>
    public class ScriptController : BaseController, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ScriptController));

        private const string ScriptClassName = "ZenlaDexScript";

        private static readonly Dictionary<string, Type> scriptInterfaces = new Dictionary<string, Type>
        {
            { "ScriptApplication", typeof(IScriptApplication) },
            { "ScriptListArea", typeof(IScriptListArea) },
            { "ScriptDisplay", typeof(IScriptDisplay) },
            { "ScriptDictation", typeof(IScriptDictation) }
        };

        private readonly Dictionary<string, object> implementors = new Dictionary<string, object>();

        public delegate void CompileErrorsEvent(object sender, ArrayList errors);

        /// <summary>
        /// Raised with the compile errors (one text per error) of a script that does not compile.
        /// </summary>
        public event CompileErrorsEvent compileErrorsEvent;

        public string Script { get; set; }

        /// <summary>
        /// Makes an object of the client reachable from the script under the given name.
        /// </summary>
        public void AddScriptInterface(string name, object implementor)
        {
            implementors[name] = implementor;
        }

        /// <summary>
        /// Compiles the script and, unless compileOnly, runs it.
        /// </summary>
        public void RunScript(bool compileOnly)
        {
            CompilerResults results = Compile();
            if (results.Errors.HasErrors)
            {
                ArrayList errors = new ArrayList();
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                    {
                        errors.Add(string.Format("({0},{1}): {2}", error.Line, error.Column, error.ErrorText));
                    }
                }
                log.Debug("RunScript: the script has " + errors.Count + " compile errors");
                if (compileErrorsEvent != null)
                {
                    compileErrorsEvent(this, errors);
                }
                return;
            }
            if (compileOnly)
            {
                return;
            }
            Type script = results.CompiledAssembly.GetType(ScriptClassName);
            foreach (KeyValuePair<string, object> implementor in implementors)
            {
                FieldInfo field = script.GetField(implementor.Key);
                if (field != null && field.FieldType.IsInstanceOfType(implementor.Value))
                {
                    field.SetValue(null, implementor.Value);
                }
            }
            try
            {
                script.GetMethod("Run").Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public override void ShutDown()
        {
            implementors.Clear();
            base.ShutDown();
        }

        public void Dispose()
        {
            implementors.Clear();
        }

        private CompilerResults Compile()
        {
            StringBuilder source = new StringBuilder();
            source.AppendLine("using System;");
            source.AppendLine("using ZenlaDex.Scripting;");
            source.AppendLine("public static class " + ScriptClassName + " {");
            foreach (KeyValuePair<string, Type> scriptInterface in scriptInterfaces)
            {
                source.AppendLine("public static " + scriptInterface.Value.FullName + " " + scriptInterface.Key + ";");
            }
            source.AppendLine("public static void Run() {");
            source.AppendLine("#line 1");
            source.AppendLine(Script ?? "");
            source.AppendLine("}");
            source.AppendLine("}");

            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.GenerateExecutable = false;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            parameters.ReferencedAssemblies.Add(typeof(ScriptController).Assembly.Location);
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                return provider.CompileAssemblyFromSource(parameters, source.ToString());
            }
        }
    }
}
