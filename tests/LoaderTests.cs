/*
 * Checks AddInLoader and EvoLoader with this test assembly as the add-in file and its Plugin class
 * as the add-in. The tests cover one load and unload, repeated creation after the store is
 * deleted, null for unknown or non-add-in classes, and an assembly copied in after a loader
 * exists.
 */
namespace Agilent.Vee.AddIn.Utilities.Tests
{
    using Agilent.Vee.ObjectModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Xunit;

    public class Plugin : IVeeExtensibility, IExtensibleVeeObject { }

    // One class: all tests share the store in the base directory.
    public class LoaderTests
    {
        private static readonly string File_ = typeof(Plugin).Assembly.Location;
        private static readonly string Name = typeof(Plugin).FullName;

        [Fact]
        public void LoadsThenUnloadsOnce()
        {
            IVeeExtensibility addIn = new AddInLoader().LoadAddin(File_, Name);
            Assert.NotNull(addIn);
            AddInLoader.UnloadAddin(addIn);
            // A repeated unload is expected to fail with the missing-key error from the stub's
            // controller table.
            Assert.Throws<KeyNotFoundException>(() => AddInLoader.UnloadAddin(addIn));
        }

        [Fact]
        public void CreatesLaterEvosFromTheRememberedToken()
        {
            new AddInLoader();
            var loader = new EvoLoader();
            IExtensibleVeeObject first = loader.CreateEvo(Name, File_);
            // The stub's FindAddIn throws when the store file is missing, so the second call can
            // pass only if it reuses an earlier token.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "AddIns.store"));
            IExtensibleVeeObject second = loader.CreateEvo(Name, File_);
            Assert.NotNull(first);
            Assert.NotNull(second);
            Assert.NotSame(first, second);
        }

        [Fact]
        public void GivesNullForAMissingOrForeignClass()
        {
            var loader = new AddInLoader();
            // LoaderTests exists in the assembly but implements neither host view, so both the
            // unknown name and this foreign class must give null.
            foreach (string name in new[] { "No.Such", typeof(LoaderTests).FullName })
            {
                Assert.Null(loader.LoadAddin(File_, name));
                Assert.Null(new EvoLoader().CreateEvo(name, File_));
            }
        }

        [Fact]
        public void FindsAnAddInCopiedInAfterTheLoaderWasMade()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "late");
            if (Directory.Exists(dir))
            {
                // Cleared first so that File.Copy does not fail on a copy left by an earlier run.
                Directory.Delete(dir, true);
            }
            var loader = new AddInLoader();
            Directory.CreateDirectory(dir);
            File.Copy(File_, Path.Combine(dir, "Late.dll"));
            Assert.NotNull(loader.LoadAddin(Path.Combine(dir, "Late.dll"), Name));
        }
    }
}
