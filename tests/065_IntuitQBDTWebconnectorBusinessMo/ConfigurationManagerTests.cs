/*
 * Tests ConfigurationManager over file-backed storage, giving each test a fresh temporary folder.
 * Realms and app data are added, updated and removed, then a second manager built on the same
 * folder checks what reached the QBConfiguration file. Identity slots go in as Base64 via Slot and
 * are read back through DataProtection.Unprotect. InterleavingStorage runs a second manager call
 * in the middle of a write, and the last two tests use other threads to check that list walks,
 * readers and writers all finish.
 */
using System;
using System.IO;
using System.Linq;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Exceptions;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Xunit;

namespace Tests.WebconnectorBusinessModelCore
{
    public class ConfigurationManagerTests
    {
        /// <summary>
        /// Each test gets its own folder under the temp path, named with a 32-hex-digit GUID ("N"
        /// format has no dashes), so tests never share a configuration file; the folders are not
        /// deleted afterwards.
        /// </summary>
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wc065_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Encodes the text the way callers pass identity slots, so tests can compare it with the
        /// stored form and decode the result with Unprotect.
        /// </summary>
        internal static string Slot(string text) => Base64CodecHelper.EncodeBase64(text);

        // File storage that, on the first write after During is set, runs During on another thread and gives it up to
        // two seconds to finish before writing.
        class InterleavingStorage : IFileStorage
        {
            readonly BinaryFileStorage file;
            public Action During;
            public System.Threading.Tasks.Task Other;
            public InterleavingStorage(string folder) { file = new BinaryFileStorage(folder); }
            public string Get(string key) => file.Get(key);
            public void Store(string key, string content)
            {
                // During is read and cleared before it runs, so only the first Store after setting
                // it triggers the action; the nested call's own Store sees null and writes
                // straight through.
                var during = During;
                During = null;
                if (during != null)
                {
                    // Other is kept so the test can wait on it and surface any exception the
                    // action threw.
                    Other = System.Threading.Tasks.Task.Run(during);
                    // If the action has not finished after two seconds, Wait returns false without
                    // throwing, the write goes ahead anyway and Other is left running.
                    Other.Wait(TimeSpan.FromSeconds(2));
                }
                file.Store(key, content);
            }
        }

        [Fact]
        public void RealmsArePersistedWithProtectedSlotAndReadBack()
        {
            string folder = NewFolder();
            var mgr = new ConfigurationManager(new BinaryFileStorage(folder));
            mgr.AddRealm("r1", @"C:\Company\a.qbw", Slot("slot-one"));
            mgr.AddRealm("r2", @"C:\Company\b.qbw", Slot("slot-two"));
            // The third argument is the enabled flag; false here disables r2 while replacing its
            // slot.
            mgr.UpdateRealm("r2", Slot("slot-three"), false);

            Assert.True(mgr.IsRealmEnabled("r1"));
            Assert.False(mgr.IsRealmEnabled("r2"));
            Assert.False(mgr.IsRealmEnabled("none"));
            // GetRealms keeps the order realms were added, and EnabledRealms drops the disabled
            // r2.
            Assert.Equal(new[] { "r1", "r2" }, mgr.GetRealms().Select(r => r.Id));
            Assert.Equal(new[] { "r1" }, mgr.EnabledRealms().Select(r => r.Id));
            string stored = mgr.GetRealm("r2").IdSlot;
            // The stored slot differs from the Base64 input, and Unprotect returns the plain text
            // rather than the encoded form.
            Assert.NotEqual(Slot("slot-three"), stored);
            Assert.Equal("slot-three", DataProtection.Unprotect(stored));

            // A second manager on the same folder reads the file back; the machine identifier
            // matching shows it is persisted, not regenerated.
            var again = new ConfigurationManager(new BinaryFileStorage(folder));
            Assert.Equal(mgr.GetMachineIdentifier(), again.GetMachineIdentifier());
            Assert.Equal("slot-one", DataProtection.Unprotect(again.GetIntuitIdentity("r1")));
            Assert.Equal(@"C:\Company\b.qbw", again.GetRealm("r2").CompanyFilepath);
            Assert.False(again.IsRealmEnabled("r2"));
            Assert.Contains("\"RealmGroups\"", File.ReadAllText(Path.Combine(folder, "QBConfiguration")));
        }

        [Fact]
        public void MissingRealmsAndCorruptFileAreReported()
        {
            string folder = NewFolder();
            var mgr = new ConfigurationManager(new BinaryFileStorage(folder));
            // Unknown realms make UpdateRealm and GetIntuitIdentity throw, while GetRealm returns
            // null instead.
            Assert.Throws<ConfigurationMissingException>(() => mgr.UpdateRealm("none", Slot("s"), true));
            Assert.Throws<ConfigurationMissingException>(() => mgr.GetIntuitIdentity("none"));
            Assert.Null(mgr.GetRealm("none"));

            // Adding a known realm again enables it and replaces its slot.
            mgr.AddRealm("r1", "a.qbw", Slot("old"));
            mgr.UpdateRealm("r1", Slot("old"), false);
            mgr.AddRealm("r1", "b.qbw", Slot("new"));
            Assert.True(mgr.IsRealmEnabled("r1"));
            Assert.Single(mgr.GetRealms());
            Assert.Equal("new", DataProtection.Unprotect(mgr.GetIntuitIdentity("r1")));
            // Unprotect returns null for input it cannot read rather than throwing.
            Assert.Null(DataProtection.Unprotect("not protected"));

            // A file holding only an empty RealmGroups list is rejected when a new manager is
            // built from it.
            File.WriteAllText(Path.Combine(folder, "QBConfiguration"), "{\"RealmGroups\":[]}");
            Assert.ThrowsAny<Exception>(() => new ConfigurationManager(new BinaryFileStorage(folder)));
        }

        [Fact]
        public void AppDataIsMergedRemovedAndPersisted()
        {
            string folder = NewFolder();
            var mgr = new ConfigurationManager(new BinaryFileStorage(folder));
            // A repeated AppId replaces the earlier entry's fields (the name becomes "Renamed"),
            // while a new AppId is appended after it.
            mgr.AddQBAppData("r1", new QBAppData { AppId = "a1", AppName = "First" });
            mgr.AddQBAppData("r1", new QBAppData { AppId = "a1", AppName = "Renamed", OwnerId = "owner" });
            mgr.AddQBAppData("r1", new QBAppData { AppId = "a2", AppName = "Second" });
            // Apps stored for r1 do not count as configured until realm r1 itself exists.
            Assert.False(mgr.AreAppsConfigured());
            mgr.AddRealm("r1", "a.qbw", Slot("s"));
            Assert.True(mgr.AreAppsConfigured());

            Assert.Equal(new[] { "a1", "a2" }, mgr.GetQBAppData("r1").Select(a => a.AppId));
            Assert.Equal("Renamed", mgr.GetQBAppData("r1", "a1").AppName);
            Assert.Null(mgr.GetQBAppData("r1", "x"));
            Assert.Null(mgr.GetQBAppData("none"));

            Assert.True(mgr.RemoveQBAppData("r1", "a1"));
            // The first removal returns true; removing it again, or removing from an unknown
            // realm, throws.
            Assert.Throws<ConfigurationMissingException>(() => mgr.RemoveQBAppData("r1", "a1"));
            Assert.Throws<ConfigurationMissingException>(() => mgr.RemoveQBAppData("none", "a2"));

            var again = new ConfigurationManager(new BinaryFileStorage(folder));
            Assert.Equal(new[] { "a2" }, again.GetQBAppData("r1").Select(a => a.AppId));
            // After reloading, only a2 remains and AreAppsConfigured is false, though it was true
            // while a1 was present.
            Assert.False(again.AreAppsConfigured());
        }

        [Fact]
        public void AppDataAddedWhileAddRealmOrUpdateRealmWritesTheFileIsKept()
        {
            string folder = NewFolder();
            var storage = new InterleavingStorage(folder);
            var mgr = new ConfigurationManager(storage);
            // The app is added on another thread during the write that AddRealm starts; the
            // reloaded file must still hold it, so that write must not overwrite the addition.
            storage.During = () => mgr.AddQBAppData("r1", new QBAppData { AppId = "a1", AppName = "First" });
            mgr.AddRealm("r1", "a.qbw", Slot("s"));
            Assert.True(storage.Other.Wait(TimeSpan.FromSeconds(10)));
            // The ?. turns a missing list into a failed equality against null instead of a
            // NullReferenceException.
            Assert.Equal(new[] { "a1" }, new ConfigurationManager(new BinaryFileStorage(folder)).GetQBAppData("r1")?.Select(a => a.AppId));

            // Same check for UpdateRealm: both the disabled flag and both apps must survive in the
            // file.
            storage.During = () => mgr.AddQBAppData("r1", new QBAppData { AppId = "a2", AppName = "Second" });
            mgr.UpdateRealm("r1", Slot("t"), false);
            Assert.True(storage.Other.Wait(TimeSpan.FromSeconds(10)));
            var again = new ConfigurationManager(new BinaryFileStorage(folder));
            Assert.False(again.IsRealmEnabled("r1"));
            Assert.Equal(new[] { "a1", "a2" }, again.GetQBAppData("r1")?.Select(a => a.AppId));
        }

        [Fact]
        public void AppListBeingWalkedIsNotChangedByARemovalOnAnotherThread()
        {
            var mgr = new ConfigurationManager(new BinaryFileStorage(NewFolder()));
            mgr.AddQBAppData("r1", new QBAppData { AppId = "a1", AppName = "First" });
            mgr.AddQBAppData("r1", new QBAppData { AppId = "a2", AppName = "Second" });
            var walked = new System.Collections.Generic.List<string>();
            // The removal runs and must finish within ten seconds while this loop is still walking
            // the list, yet the walk still sees a1 and a2; only a fresh GetQBAppData shows a2
            // alone.
            foreach (var app in mgr.GetQBAppData("r1"))
            {
                if (walked.Count == 0)
                    Assert.True(System.Threading.Tasks.Task.Run(() => mgr.RemoveQBAppData("r1", "a1")).Wait(TimeSpan.FromSeconds(10)));
                walked.Add(app.AppId);
            }
            Assert.Equal(new[] { "a1", "a2" }, walked);
            Assert.Equal(new[] { "a2" }, mgr.GetQBAppData("r1").Select(a => a.AppId));
        }

        [Fact]
        public void ConcurrentReadersThenAWriterAllFinish()
        {
            var mgr = new ConfigurationManager(new BinaryFileStorage(NewFolder()));
            mgr.AddRealm("r1", "a.qbw", Slot("s"));
            // The barrier releases all four readers at once, and 2000 reads each keep them
            // overlapping.
            var start = new System.Threading.Barrier(4);
            var readers = Enumerable.Range(0, 4).Select(_ => System.Threading.Tasks.Task.Run(() =>
            {
                start.SignalAndWait();
                for (int i = 0; i < 2000; i++) Assert.True(mgr.IsRealmEnabled("r1"));
            })).ToArray();
            Assert.True(System.Threading.Tasks.Task.WaitAll(readers, TimeSpan.FromSeconds(20)));   // throws a reader's exception

            // A write started after the readers finish must complete within five seconds, so the
            // readers must not leave it blocked.
            var writer = System.Threading.Tasks.Task.Run(() => mgr.AddRealm("r2", "b.qbw", Slot("t")));
            Assert.True(writer.Wait(TimeSpan.FromSeconds(5)));
            Assert.True(mgr.IsRealmEnabled("r2"));
        }
    }
}
