using System;
using System.Linq;
using System.Reflection;

namespace Host
{
    /// <summary>
    /// Plays the native host program's part: reads calls from standard input, one a line, as
    /// "Namespace.Class.Method", then the arguments, separated by tabs. It invokes that public
    /// static method by reflection, as the host calls the exported function, and prints the return
    /// value and each out value. An array argument is its items joined by '|', an empty item
    /// standing for null. "{name}" in an argument stands for the last value returned by the method of
    /// that name or given out under that name, as the host passes one call's result to the next. A
    /// line naming a form class, then its constructor's arguments, opens that
    /// form and runs it until it is closed.
    /// </summary>
    static class Program
    {
        static readonly string[] Parts = { "posnet_cs", "brasator", "KSeF" };

        [STAThread]
        static int Main()
        {
            foreach (var part in Parts)
                Assembly.Load(part);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "" || line.StartsWith("#"))
                    continue;
                try
                {
                    Call(line.Split('\t'));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + (ex is TargetInvocationException ? ex.InnerException : ex));
                }
            }
            return 0;
        }

        static readonly System.Collections.Generic.Dictionary<string, object> Values = new System.Collections.Generic.Dictionary<string, object>();

        static string Substitute(string text) =>
            Values.Aggregate(text, (current, value) => current.Replace("{" + value.Key + "}", System.Convert.ToString(value.Value)));

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        static object Convert(string text, Type type)
        {
            if (type == typeof(string[]))
                return text.Split('|').Select(item => item == "" ? null : item).ToArray();
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Call(string[] fields)
        {
            Type form = FindType(fields[0]);
            if (form != null && typeof(System.Windows.Forms.Form).IsAssignableFrom(form))
            {
                System.Windows.Forms.Application.Run((System.Windows.Forms.Form)Activator.CreateInstance(form, fields.Skip(1).ToArray<object>()));
                Console.WriteLine(fields[0] + " closed");
                return;
            }
            int dot = fields[0].LastIndexOf('.');
            Type type = FindType(fields[0].Substring(0, dot));
            string name = fields[0].Substring(dot + 1);
            if (type == null)
                throw new ArgumentException("no such class: " + fields[0]);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOut) == fields.Length - 1);
            if (method == null)
                throw new ArgumentException("no such method: " + fields[0] + " with " + (fields.Length - 1) + " arguments");

            ParameterInfo[] parameters = method.GetParameters();
            var args = new object[parameters.Length];
            int given = 1;
            for (int i = 0; i < parameters.Length; i++)
                if (!parameters[i].IsOut)
                    args[i] = Convert(Substitute(fields[given++]), parameters[i].ParameterType);

            object result = method.Invoke(null, args);
            Console.WriteLine(fields[0] + " = " + (method.ReturnType == typeof(void) ? "(void)" : result));
            Values[name] = result;
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].IsOut)
                {
                    Console.WriteLine("  " + parameters[i].Name + " = " + args[i]);
                    Values[parameters[i].Name] = args[i];
                }
        }
    }
}
