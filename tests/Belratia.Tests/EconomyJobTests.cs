using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The economy jobs (42-47) as the Player joins them (see Game), from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class EconomyJobTests : IDisposable
    {
        const string Storage = "Client/UI/panelRoot_4th/winStoreage(Clone)";

        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// The path of the grid element under window whose name label shows name, as show printed it.
        /// </summary>
        static string Element(string screen, string window, string name)
        {
            Match m = Regex.Match(screen, "^" + Regex.Escape(window) + @"/grid/(item\d+)/\w+  label """ + Regex.Escape(name) + @"""", RegexOptions.Multiline);
            Assert.True(m.Success, name + " is not listed");
            return window + "/grid/" + m.Groups[1].Value;
        }

        [Fact]
        public void StoredItemsAreUsedOpenedAndThrownAway()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openStoregaWindow", "show");
            game.Type("click " + Element(screen, Storage, "Stamina drink"), "click " + Storage + "/btUse btnUse_Click", "wait 1");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(30, lord.Value(elnovik.Account.SyncKey.actionPower));
            Assert.Equal(1, lord.Material("Drink_Action"));

            screen = game.Type("show");
            screen = game.Type("click " + Element(screen, Storage, "Wooden chest"), "click " + Storage + "/btUse btnUse_Click", "wait 1", "show");
            Assert.Contains("Client/UI/winReward  window Opened", screen);
            Assert.Equal(2, lord.Material("Ore_Iron") + lord.Material("Cloth_Silk"));
            Assert.Equal(0, lord.Material("Key_Wood"));

            // The second chest has no key left: the window says so and sends nothing.
            game.Type("click Client/UI/winReward", "wait 1");
            screen = game.Type("show");
            screen = game.Type("click " + Element(screen, Storage, "Wooden chest"), "click " + Storage + "/btUse btnUse_Click", "show");
            Assert.Contains("label \"缺少物品：Chest key\"", screen);
            Assert.Equal(1, lord.Material("Box_Wood"));

            screen = game.Type("show");
            screen = game.Type("click " + Element(screen, Storage, "Stamina drink"), "click " + Storage + "/btDel btnDelete_Click",
                "click " + Storage + "/confirmPanel ConfirmOk", "wait 1", "show");
            Assert.Equal(0, lord.Material("Drink_Action"));
            Assert.DoesNotContain("label \"Stamina drink\"", screen);
        }
    }
}
