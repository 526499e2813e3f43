// Stand-in for Silverlight's browser bridge (System.Windows.Browser). The page's global script
// functions are delegates that the page (the example or a test) sets on HtmlPage.Window by name;
// no JavaScript runs. Host.Call is the page's way into the registered objects.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        internal static readonly Dictionary<string, object> ScriptableObjects = new Dictionary<string, object>();

        public static HtmlWindow Window { get; } = new HtmlWindow();

        public static void RegisterScriptableObject(string scriptKey, object instance) => ScriptableObjects[scriptKey] = instance;
    }

    public class HtmlWindow
    {
        readonly Dictionary<string, Action<object[]>> functions = new Dictionary<string, Action<object[]>>();

        /// <summary>
        /// The page defines (or, with null, removes) its global function of that name.
        /// </summary>
        public void SetProperty(string name, Action<object[]> function) => functions[name] = function;

        /// <summary>
        /// Calls the page's function of that name; one the page never defined throws, as Silverlight does.
        /// </summary>
        public object Invoke(string name, params object[] args)
        {
            var function = functions.GetValueOrDefault(name) ?? throw new InvalidOperationException($"The page has no function \"{name}\".");
            function(args);
            return null;
        }

        /// <summary>
        /// Hands the code to the page's eval function.
        /// </summary>
        public object Eval(string code) => Invoke("eval", code);
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ScriptableMemberAttribute : Attribute { }
}
