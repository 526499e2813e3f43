using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Browser;
using Silverlight;
using Xunit;

namespace ZalvoBex.Tests
{
    /// <summary>
    /// Each test starts App on a page whose functions record what they get; the page answers with
    /// Door (a component: Proxy, Dynamic, LoD2, parent Frame, spawn Yes) and engine 3. The tests of
    /// one class run one at a time, so they can share the stand-in's page.
    /// </summary>
    public class PanelTests
    {
        /// <summary>
        /// Every page function adds "name argument" here in call order, and the tests compare
        /// against this list.
        /// </summary>
        readonly List<string> calls = new List<string>();
        readonly App app = new App();

        public PanelTests()
        {
            // The functions are set before Host.Start, because starting raises Loaded and the
            // panel may call the page then.
            foreach (var name in new[] { "gp_collision_chg", "gp_phys_ability_chg", "gp_lod_chg", "gp_spawn_chg", "eval" })
                HtmlPage.Window.SetProperty(name, args => calls.Add(name + " " + args[0]));
            HtmlPage.Window.SetProperty("ask_js_for_update", args =>
            {
                calls.Add("ask_js_for_update");
                // With Door, 3 shows as Proxy, 1 as Dynamic, 2 as LoD2, true as spawn Yes, and the
                // final 1 as "(Component)".
                Host.Call("Page", "PopulateFields", 3, 1, 2, "Frame", true, "Door", 1);
            });
            HtmlPage.Window.SetProperty("ask_for_engine_update", args => Host.Call("Page", "UpdateEngine", 3));
            Host.Start(app);
            // This drops whatever startup sent, so each test sees only its own calls.
            calls.Clear();
        }

        [Fact]
        public void StartShowsWhatThePageAnswers()
        {
            Assert.IsType<MainPage>(app.RootVisual);
            var panel = Host.Print();
            Assert.Contains("collision: Proxy\n", panel);
            Assert.Contains("current_selection: Current selection: Door (Component)\n", panel);
            Assert.Contains("engine_name: Current engine set to CryENGINE 2\n", panel);
        }

        [Fact]
        public void PopulateFieldsShowsTheSelection()
        {
            // Strings are accepted because Host.Call converts each argument with
            // Convert.ChangeType. Here 5 shows as Obstruct, 0 as Static, false as No, and the
            // final 2 as "(Group)".
            Host.Call("Page", "PopulateFields", "5", "0", "2", "Base", "false", "Crate", "2");
            var panel = Host.Print();
            Assert.Contains("collision: Obstruct\ntextBlock2: Physics:\nphys_ability: Static\n", panel);
            Assert.Contains("spawn_no: (x) No\nspawn_yes: ( ) Yes\ntextBlock4: LoD:\nlod: LoD2\n", panel);
            Assert.Contains("lod_parent: Base\ncurrent_selection: Current selection: Crate (Group)\n", panel);
        }

        [Fact]
        public void UpdateEngineShowsTheEngineAndAnyOtherValueAnEmptyIcon()
        {
            Host.Call("Page", "UpdateEngine", 5);
            Assert.Contains("engine_name: Current engine set to Unity 3D\nengine_icon: /ZalvoBex;component/Images/icon-unity.png\n", Host.Print());
            // Engine 6 leaves the name at Unity 3D, but the icon is emptied.
            Host.Call("Page", "UpdateEngine", 6);
            Assert.Contains("engine_name: Current engine set to Unity 3D\nengine_icon: (empty)\n", Host.Print());
        }

        [Fact]
        public void PickingACollisionSendsItsName()
        {
            Host.Click("Obstruct");
            Assert.Equal(new[] { "gp_collision_chg Obstruct" }, calls);
        }

        [Fact]
        public void PickingPhysicsSendsItsName()
        {
            Host.Click("Static");
            Assert.Equal(new[] { "gp_phys_ability_chg Static" }, calls);
        }

        [Fact]
        public void PickingALoDSendsItsNameThenAsksForTheFields()
        {
            Host.Click("LoD4");
            // Only the first two calls are checked, because the page's answer repopulates the
            // fields and what that adds is not asserted.
            Assert.Equal(new[] { "gp_lod_chg LoD4", "ask_js_for_update" }, calls.Take(2));
        }

        [Fact]
        public void SpawnSendsOneValueForEachChange()
        {
            Host.Click("spawn_no");
            // The second click finds spawn_no already checked, so IsChecked does not change and
            // nothing is sent.
            Host.Click("spawn_no");
            Host.Click("spawn_yes");
            Assert.Equal(new[] { "gp_spawn_chg No", "gp_spawn_chg Yes" }, calls);
        }

        [Fact]
        public void AnUnhandledErrorIsReportedToThePageAfterTheHandler()
        {
            // With the function removed, HtmlWindow.Invoke throws InvalidOperationException.
            HtmlPage.Window.SetProperty("gp_collision_chg", null);
            app.UnhandledException += (sender, e) => calls.Add("handled " + e.Handled);
            Host.Click("Obstruct");
            // This handler was added after App's, so it runs later and already sees Handled true.
            // The eval report comes only after it, and the exception is not rethrown.
            Assert.Equal("handled True", calls[0]);
            Assert.StartsWith("eval throw new Error(\"Unhandled Error in Silverlight Application The page has no function 'gp_collision_chg'.", calls[1]);
            Assert.Equal(2, calls.Count);
        }

        [Fact]
        public void AnIndexOutOfRangeThrowsToThePagesCall()
        {
            // A LoD index of 7 is out of range. Host.Call passes DoNotWrapExceptions, so the
            // ArgumentOutOfRangeException arrives unwrapped instead of as a
            // TargetInvocationException.
            Assert.Throws<ArgumentOutOfRangeException>(() => Host.Call("Page", "PopulateFields", 0, 0, 7, "", false, "", 1));
        }

        [Fact]
        public void WithoutOneComponentOrGroupThePanelAsksForOne()
        {
            // A final 0 disables the controls, and Host.Click skips disabled ones, so neither
            // click sends anything.
            Host.Call("Page", "PopulateFields", 3, 1, 2, "Frame", true, "Door", 0);
            Host.Click("Obstruct");
            Host.Click("spawn_no");
            var panel = Host.Print();
            Assert.Empty(calls);
            Assert.Contains("collision: Proxy (disabled)\n", panel);
            Assert.Contains("spawn_no: ( ) No (disabled)\nspawn_yes: ( ) Yes (disabled)\n", panel);
            Assert.Contains("current_selection: Please select one component/group to view.\n", panel);
            // A final 3 re-enables the controls but still asks for a selection; only 1 and 2 show
            // a name.
            Host.Call("Page", "PopulateFields", 3, 1, 2, "Frame", true, "Door", 3);
            panel = Host.Print();
            Assert.Contains("collision: Proxy\n", panel);
            Assert.Contains("current_selection: Please select one component/group to view.\n", panel);
        }
    }
}
