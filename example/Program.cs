// The host's part: the web page that embeds the ZalvoBex panel, on the Silverlight stand-in. It keeps
// the modeller's selection and engine, answers the panel's requests, stores what the panel sends, and
// reads the user's commands: select SUcol SUphys SUlod SUlodp SUspawn SUent grpcomp, engine N, click NAME.
using System;
using System.Windows.Browser;
using Silverlight;

object[] selection = { 0, 0, 0, "", false, "", 0 };
var engine = 0;
string[] collisions = { "Default", "Enabled", "Disabled", "Proxy", "NoCollide", "Obstruct" };

void Populate()
{
    Console.WriteLine("page calls Page.PopulateFields(" + string.Join(", ", selection) + ")");
    Host.Call("Page", "PopulateFields", selection);
}

void Store(string function, int index, Func<string, object> value) => HtmlPage.Window.SetProperty(function, args =>
{
    Console.WriteLine($"page gets {function}({args[0]})");
    selection[index] = value((string)args[0]);
});

HtmlPage.Window.SetProperty("ask_js_for_update", args => Populate());
HtmlPage.Window.SetProperty("ask_for_engine_update", args => Host.Call("Page", "UpdateEngine", engine));
HtmlPage.Window.SetProperty("eval", args => Console.WriteLine($"page gets eval({args[0]})"));
Store("gp_collision_chg", 0, name => Array.IndexOf(collisions, name));
Store("gp_phys_ability_chg", 1, name => name == "Dynamic" ? 1 : 0);
Store("gp_lod_chg", 2, name => int.Parse(name.Substring(3)));
Store("gp_spawn_chg", 4, name => name == "Yes");

Host.Start(new ZalvoBex.App());
Console.Write(Host.Print());
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words[0])
        {
            case "select":
                Array.Copy(words, 1, selection, 0, 7);
                Populate();
                break;
            case "engine":
                engine = int.Parse(words[1]);
                Host.Call("Page", "UpdateEngine", engine);
                break;
            case "click":
                Host.Click(words[1]);
                break;
            default:
                throw new ArgumentException("Commands: select SUcol SUphys SUlod SUlodp SUspawn SUent grpcomp, engine N, click NAME");
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
    Console.Write(Host.Print());
}
Host.Exit();
