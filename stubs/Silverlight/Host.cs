// Stand-in for the Silverlight plug-in runtime's host side, what the browser does with the plug-in:
// start it, pass on the page's calls into it and the user's clicks, and show it (as text).
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace Silverlight
{
    public static class Host
    {
        static Application application;

        static FrameworkElement Root => (FrameworkElement)application.RootVisual;

        /// <summary>
        /// Raises Startup, then Loaded on the RootVisual.
        /// </summary>
        public static void Start(Application app)
        {
            application = app;
            UiEvent(() =>
            {
                app.OnStartup();
                Root.OnLoaded();
            });
        }

        public static void Exit() => application.OnExit();

        /// <summary>
        /// The page calls the [ScriptableMember] method of the object registered under that key, the
        /// arguments converted to its parameter types; an exception in it reaches this call.
        /// </summary>
        public static object Call(string scriptKey, string member, params object[] args)
        {
            var target = HtmlPage.ScriptableObjects[scriptKey];
            var method = target.GetType().GetMethods().Single(m => m.Name == member && m.IsDefined(typeof(ScriptableMemberAttribute)));
            var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        /// <summary>
        /// The user clicks the ComboBox item or the radio button of that x:Name; a disabled control ignores it.
        /// </summary>
        public static void Click(string name)
        {
            var element = (FrameworkElement)Root.FindName(name) ?? throw new ArgumentException($"Nothing is named {name}.");
            UiEvent(() =>
            {
                if (element is RadioButton button && button.IsEnabled)
                    button.IsChecked = true;
                else if (element.Parent is ComboBox box && box.IsEnabled)
                    box.SelectedItem = element;
            });
        }

        /// <summary>
        /// An exception that escapes a UI event goes to UnhandledException, and is rethrown unless it is
        /// marked handled; then the dispatcher's queued work runs.
        /// </summary>
        static void UiEvent(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var args = new ApplicationUnhandledExceptionEventArgs(e);
                application.OnUnhandledException(args);
                if (!args.Handled)
                    throw;
            }
            finally
            {
                Deployment.Current.Dispatcher.Run();
            }
        }

        /// <summary>
        /// The RootVisual as text: a line for each TextBlock, ComboBox, RadioButton and Image.
        /// </summary>
        public static string Print() => string.Concat(Root.Tree().Select(e => e switch
        {
            TextBlock t => $"{t.Name}: {t.Text}\n",
            ComboBox c => $"{c.Name}: {(c.SelectedItem as ContentControl)?.Content}{Disabled(c)}\n",
            RadioButton r => $"{r.Name}: ({(r.IsChecked ? "x" : " ")}) {r.Content}{Disabled(r)}\n",
            Image i => $"{i.Name}: {Picture(i.Source?.UriSource)}\n",
            _ => ""
        }));

        static string Disabled(Control c) => c.IsEnabled ? "" : " (disabled)";

        static string Picture(Uri uri)
        {
            if (uri == null)
                return "(empty)";
            using var stream = Application.Open(uri);
            return stream == null ? uri + " (failed to load)" : uri.ToString();
        }
    }
}
