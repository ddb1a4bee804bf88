using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORVETRO.Pochitter;
using Xunit;

namespace Pochitter.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartKeepsAutoLoginAndColumnWidthsAcrossRuns()
        {
            using (new World())
            {
                PochitterConfig config = new PochitterConfig();
                config.AutoLogin = "nobody";
                config.ColumnWidths = Enumerable.Range(40, 13).ToArray();
                config.Save(Defines.ConfigFilename);

                // The login dialog opens from the main window; a column is widened by hand, then
                // cancelling the dialog with no login ends the program.
                int[] shown = null;
                World.OnDialog(f => f is FormLogin, f =>
                {
                    FormMain main = Application.OpenForms.OfType<FormMain>().Single();
                    shown = main.GetColumnWidth();
                    World.Get<ListView>(main, "listViewShow").Columns[0].Width = 123;
                    World.Get<Button>(f, "buttonCancel").PerformClick();
                });
                typeof(FormMain).Assembly.EntryPoint.Invoke(null, null);

                Assert.Equal(config.ColumnWidths, shown);
                PochitterConfig saved = PochitterConfig.Load(Defines.ConfigFilename);
                Assert.Equal("nobody", saved.AutoLogin);
                Assert.Equal(new[] { 123 }.Concat(config.ColumnWidths.Skip(1)), saved.ColumnWidths);
                Assert.True(saved.EnableIconLoad);
                // A new file goes beside the program while its folder can be written.
                Assert.Equal(Path.Combine(FileUtility.GetApplicationExecutingPath(), "new.dat"), FileUtility.GetApplicationExecutingPath("new.dat"));
            }
        }
    }
}
