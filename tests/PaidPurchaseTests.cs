using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

namespace CampCats.Tests {
    /// <summary>
    /// A paid answer can only come from a test's own call, so this one test runs the host in the test's
    /// own process, with the billing stand-in set to answer paid.
    /// </summary>
    [Collection("engine in this process")]
    public class PaidPurchaseTests {
        [Fact]
        public void APaidPurchaseGivesTheConesTheProductNames() {
            string prefs;
            using (HostRun save = Saves.PastTutorial()) {
                prefs = save.Prefs;
                File.Copy(prefs, prefs + ".paid");
            }
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Billing.answerPaidForTests = true;
            try {
                Console.SetIn(new StringReader("wait 1\npress UIManager.ShowInAppShop\npress UI_InAppPanel.OnClickPurchase 3\nwait 1\nshow\n"));
                Console.SetOut(output);
                CampHost.Program.Main(new[] { "--scene", "Main", "--prefs", prefs + ".paid", "--seed", "1" });
            }
            finally {
                Billing.answerPaidForTests = false;
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                File.Delete(prefs + ".paid");
            }
            Assert.Contains("[billing] catgems_1500: paid", output.ToString());
            Assert.Contains("ScreenCanvas/HUD/TopBar/GoldCone: 1530", output.ToString());
        }
    }
}
