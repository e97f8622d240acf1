/*
 * Exercises the shared engine library: threading and frame queues, an async cache, pools and
 * buffers, file and cache-folder helpers, text, math and enum helpers, the XML language loader,
 * logging, coroutines and the game config. Tests that depend on frame-driven work call
 * GameBoot.EnsureBooted first and then advance frames with GameBoot.RunFrames, either directly or
 * through RunFramesUntil. RunFramesUntil stops early once a condition holds. File-based tests work
 * inside unique temporary folders from NewTempFolder. The cache test reads entries only through
 * the non-inlined IdOf and WeakOf, so the test's own frame holds no strong reference to a cached
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.DataStructures;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Localization;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Utils;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Enums.Config;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Utilities;
using BelnoFen.GameEngine.Common.Extensions;
using Xunit;

namespace Dinocide.Tests
{
    public class CommonLibraryTests
    {
        [Fact]
        public void BackgroundWorkReportsBackOnTheFrameThreadAndTimedWorkRunsInItsTime()
        {
            GameBoot.EnsureBooted();
            Thread resultThread = null;
            var result = 0;
            // The background action does not set result itself; it only queues the assignment to
            // the main thread, so the value can change only when a frame drains that queue.
            var task = ClientThreading.Static.ExecuteInBackground(
                () =>
                {
                    var sum = Enumerable.Range(1, 10).Sum();
                    ClientThreading.Static.ExecuteInMainThread(() => { result = sum; resultThread = Thread.CurrentThread; });
                });
            task.Await();
            // Awaiting the task proves only that the assignment was queued, not that it ran, so
            // result must still be 0 here.
            Assert.Equal(0, result);
            // the queue runs within a time budget per frame: what was queued before may take this frame
            RunFramesUntil(() => result != 0, 10);
            Assert.Equal(55, result);
            // The queued action ran on the thread that calls RunFrames, which shows that the frame
            // loop is what executes main-thread work.
            Assert.Same(Thread.CurrentThread, resultThread);

            var timedRuns = 0;
            // The 500 delay has not passed after 20 frames but has after 40. The count of exactly
            // 1 also shows the action runs once, not once per later frame.
            ClientThreading.Static.ExecuteTimed(() => timedRuns++, 500f);
            GameBoot.RunFrames(20);
            Assert.Equal(0, timedRuns);
            GameBoot.RunFrames(20);
            Assert.Equal(1, timedRuns);
        }

        [Fact]
        public void AsyncCacheCreatesOncePerKeyHandsTheCachedValueDropsItPastTimeoutAndDisposes()
        {
            GameBoot.EnsureBooted();
            var created = 0;
            var disposed = new List<int>();
            // A 0.05 second timeout and a 0.1 second check interval let an entry expire within a
            // few frames of the loop below.
            var cache = new AsyncCache<string, CachedValue>(
                key =>
                {
                    // Interlocked counting gives each creation its own id. The 50 ms sleep keeps
                    // the first creation in progress long enough for the second caller to arrive
                    // at the same time.
                    var id = Interlocked.Increment(ref created);
                    Thread.Sleep(50);
                    return new CachedValue(id);
                },
                value => disposed.Add(value.Id),
                StringComparer.Ordinal,
                cacheTimeoutSeconds: 0.05f,
                checkOldEntriesIntervalSeconds: 0.1f);

            var ids = new int[2];
            // own threads: a pool thread may be the one the game booted on (its "main thread") in this test process
            var callers = ids.Select((_, i) => new Thread(() => ids[i] = IdOf(cache, "a"))).ToList();
            callers.ForEach(thread => thread.Start());
            callers.ForEach(thread => thread.Join());
            // Both concurrent callers got id 1 and created stayed 1, so the second caller waited
            // for the first creation instead of starting its own.
            Assert.Equal(new[] { 1, 1 }, ids);
            Assert.Equal(1, IdOf(cache, "a"));
            Assert.Equal(1, created);

            // past the timeout only a weak reference is kept: once collected, the entry is dropped and made anew
            var weak = WeakOf(cache, "a");
            // Each round sleeps, runs one frame so the cache's periodic check can demote the
            // entry, then forces a collection. There are at most 200 rounds, or about two seconds
            // of sleeping.
            for (var i = 0; i < 200 && weak.IsAlive; i++)
            {
                Thread.Sleep(10);
                GameBoot.RunFrames(1);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            Assert.False(weak.IsAlive);
            Assert.Null(cache.FindCached("a"));
            // A fresh creation after the drop takes the next counter value, 2. This also proves
            // the expired value was dropped without a new one being made earlier.
            Assert.Equal(2, IdOf(cache, "a"));

            // Key "b" is the third creation overall, so its value has id 3.
            IdOf(cache, "b");
            cache.Remove("b");
            // Disposal of a removed entry happens on a later frame, which is why the test waits
            // instead of asserting at once.
            RunFramesUntil(() => disposed.Contains(3), 10);
            Assert.Null(cache.FindCached("b"));
            Assert.Contains(3, disposed);
            cache.Clear();
            // Clear disposes the remaining "a" value, id 2, before it returns, since no frame is
            // run before this check.
            Assert.Contains(2, disposed);
            Assert.Null(cache.FindCached("a"));
        }

        [Fact]
        public void PoolsAndStoragesReuseObjectsAndKeepTheNewestEntries()
        {
            var pooled = ObjectsPool<StringBuilder>.Pop();
            ObjectsPool<StringBuilder>.Push(pooled);
            // A Pop right after a Push returns the same instance; the next Pop finds the pool
            // empty and makes a new one.
            Assert.Same(pooled, ObjectsPool<StringBuilder>.Pop());
            Assert.NotSame(pooled, ObjectsPool<StringBuilder>.Pop());

            var storage = new CycledArrayStorage<int>(3);
            for (var i = 1; i <= 5; i++)
            {
                storage.Add(i);
            }

            // With capacity 3, adding 1 to 5 overwrites the two oldest slots, leaving 3, 4 and 5;
            // their mean is (3+4+5)/3 = 4.
            Assert.Equal(new[] { 3, 4, 5 }, storage.CurrentEntries.OrderBy(v => v));
            Assert.Equal(4.0, storage.CalcMean(v => v));
            Assert.Throws<ArgumentOutOfRangeException>(() => new CycledArrayStorage<int>(0));

            var sorted = new CycledSortedArrayStorage<int, string>(3);
            foreach (var key in new[] { 2, 1, 3, 4, 5 })
            {
                sorted.Add(key, "v" + key);
            }

            // Five keys went into a capacity of 3; keys 1 and 2 are gone while 3 through 5 remain.
            Assert.Equal(3, sorted.Count);
            Assert.False(sorted.Contains(1) || sorted.Contains(2));
            Assert.True(sorted.Contains(3) && sorted.Contains(5));

            var manager = BufferManager.CreateBufferManager(1024 * 1024, 4096);
            var taken = manager.TakeBuffer(1000);
            Assert.Equal(1000, taken.Length);
            // A request for 1000 bytes reports Length 1000 but is served from a 1024-byte array,
            // so callers must use Length rather than Data.Length.
            Assert.Equal(1024, taken.Data.Length);
            manager.ReturnBuffer(taken);
            // A 600-byte request fits the returned 1024 array and gets it back. The 900-byte
            // request that follows gets a different array, since the pooled one is out again.
            Assert.Same(taken.Data, manager.TakeBuffer(600).Data);
            Assert.NotSame(taken.Data, manager.TakeBuffer(900).Data);
            // 5000 is above the 4096 maximum given to CreateBufferManager, so the request is
            // rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => manager.TakeBuffer(5000));

            // the game's buffers serve the stream reading
            var data = Enumerable.Range(0, 40000).Select(i => (byte)i).ToArray();
            Assert.Equal(data, new MemoryStream(data).ReadAllBytes());
            Assert.Equal(data, new BinaryReader(new MemoryStream(data)).ReadAllBytes(data.Length));
            var copy = new MemoryStream();
            new MemoryStream(data).CopyTo(copy, data.Length);
            Assert.Equal(data, copy.ToArray());
        }

        [Fact]
        public void FileHelperMovesCopiesAndDeletesByItsOptions()
        {
            var root = NewTempFolder();
            var source = Path.Combine(root, "a.txt");
            File.WriteAllText(source, "new");
            var target = Path.Combine(root, "sub", "deeper", "b.txt");

            // The target's folders sub/deeper do not exist yet; the copy creates them.
            FileHelper.CopyFile(source, target, false);
            Assert.Equal("new", File.ReadAllText(target));
            File.WriteAllText(target, "old");
            // With overwrite false an existing target is left alone silently, not replaced and not
            // reported.
            FileHelper.CopyFile(source, target, false);
            Assert.Equal("old", File.ReadAllText(target));
            FileHelper.CopyFile(source, target, true);
            Assert.Equal("new", File.ReadAllText(target));

            File.WriteAllText(target, "old");
            FileHelper.MoveFile(source, target, true);
            Assert.False(File.Exists(source));
            Assert.Equal("new", File.ReadAllText(target));
            // The source is already gone after the move, so a second move fails on the missing
            // source even with overwrite set.
            Assert.Throws<FileNotFoundException>(() => FileHelper.MoveFile(source, target, true));

            FileHelper.WriteAllText(Path.Combine(root, "other", "c.txt"), "c");
            Directory.CreateDirectory(Path.Combine(root, "empty", "inner"));
            FileHelper.DeleteFileIfExists(target);
            // Deleting an already missing file is a no-op, not an error.
            FileHelper.DeleteFileIfExists(target);
            Assert.False(File.Exists(target));
            // sub/deeper became empty once the target was deleted, and empty/inner was always
            // empty. Both trees go, while "other" survives because it holds c.txt.
            FileHelper.DeleteEmptySubDirectoriesInDirectory(root);
            Assert.False(Directory.Exists(Path.Combine(root, "sub")));
            Assert.False(Directory.Exists(Path.Combine(root, "empty")));
            Assert.Equal("c", FileHelper.ReadAllText(Path.Combine(root, "other", "c.txt")));

            FileHelper.DeleteDirectoryIfExists(root);
            // A second delete of a missing folder does not throw.
            FileHelper.DeleteDirectoryIfExists(root);
            Assert.False(Directory.Exists(root));
        }

        [Fact]
        public void CacheFolderCleanerRemovesOnlyFilesUnusedPastItsExpiration()
        {
            GameBoot.EnsureBooted();
            var root = NewTempFolder();
            var stale = Path.Combine(root, "nested", "stale.ogg");
            var fresh = Path.Combine(root, "fresh.ogg");
            Directory.CreateDirectory(Path.GetDirectoryName(stale));
            File.WriteAllText(stale, "s");
            File.WriteAllText(fresh, "f");
            // The stale file's last access is two hours back, past the one-hour expiration given
            // to the cleaner. The fresh file keeps its current time.
            File.SetLastAccessTime(stale, DateTime.Now.AddHours(-2));

            var cleaner = new CacheFolderCleaner(root, TimeSpan.FromHours(1));
            cleaner.CleanCacheDirectoryTimerCallback();
            // The callback only starts the cleanup; the finished event is still unset right after
            // it returns.
            Assert.False(cleaner.CleanupCacheDirectoryFinished.WaitOne(0));
            // The wait is up to 300 frames, each frame also waiting up to 10 ms on the event.
            RunFramesUntil(() => cleaner.CleanupCacheDirectoryFinished.WaitOne(10), 300);
            Assert.True(cleaner.CleanupCacheDirectoryFinished.WaitOne(0));

            // The stale file sat in a nested folder, so the cleaner walks subfolders too.
            Assert.False(File.Exists(stale));
            Assert.True(File.Exists(fresh));
            Directory.Delete(root, true);
        }

        [Fact]
        public void TextAndValueHelpersConvertParseAndReportBadInput()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            TextConverter.WriteString(writer, "Привет, dino");
            // Writing null is accepted and reads back as an empty string, not null.
            TextConverter.WriteString(writer, null);
            // One character past ushort.MaxValue is rejected with a plain Exception.
            Assert.Throws<Exception>(() => TextConverter.WriteString(writer, new string('x', ushort.MaxValue + 1)));
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            Assert.Equal("Привет, dino", TextConverter.ReadString(reader));
            Assert.Equal(string.Empty, TextConverter.ReadString(reader));

            // EF BB BF is the UTF-8 byte order mark; the helper strips it when present and reads
            // the same text without it.
            var withBom = new byte[] { 0xEF, 0xBB, 0xBF }.Concat(TextConverter.ToBytes("<a/>")).ToArray();
            Assert.Equal("<a/>", StringHelper.GetUtf8StringWithoutBOM(withBom));
            Assert.Equal("<a/>", StringHelper.GetUtf8StringWithoutBOM(TextConverter.ToBytes("<a/>")));

            Assert.Equal("game.example", ServerAddressUtility.ParseAddress("game.example:7777", out var port));
            Assert.Equal(7777, port);
            // A non-numeric port does not fail the parse: the host is still returned and the port
            // falls back to DefaultGameServerPort.
            Assert.Equal("game.example", ServerAddressUtility.ParseAddress("game.example:port", out port));
            Assert.Equal(ServerAddressUtility.DefaultGameServerPort, port);
            // Normalizing drops a ":5000" suffix but keeps ":7777".
            Assert.Equal("game.example", ServerAddressUtility.NormalizeAddress("game.example:5000"));
            Assert.Equal("game.example:7777", ServerAddressUtility.NormalizeAddress("game.example:7777"));

            Assert.Equal(10, MathHelper.Clamp(15, 0, 10));
            Assert.Equal(0f, MathHelper.Clamp(-1f, 0f, 10f));
            // The segments (0,0)-(2,2) and (0,2)-(2,0) cross at (1,1). The horizontal segments at
            // y = 0 and y = 1 never meet.
            Assert.True(MathHelper.HasIntersection(0, 0, 2, 2, 0, 2, 2, 0));
            Assert.False(MathHelper.HasIntersection(0, 0, 2, 0, 0, 1, 2, 1));
            // 0 + (10 - 0) * 0.25 = 2.5.
            Assert.Equal(2.5f, MathHelper.LerpFloat(0f, 10f, 0.25));

            Assert.Equal(new UnityEngine.Color(1f, 0f, 0f, 1f), ColorHelper.FromHex("#FF0000"));
            Assert.Throws<Exception>(() => ColorHelper.FromHex("not a color"));
        }

        [Fact]
        public void ExtensionsRejectBadEnumStringsAndMissingKeys()
        {
            // Enum parsing ignores case: "warning" gives Warning, while a word naming no member
            // returns false.
            Assert.True("warning".TryParse(out Assets.BelnoFen.GameEngine.Common.Logging.LogSeverity severity));
            Assert.Equal(Assets.BelnoFen.GameEngine.Common.Logging.LogSeverity.Warning, severity);
            Assert.False("loud".TryParse(out severity));
            // IsDefined ignores case by default; passing false makes the match exact, and the
            // member is spelled "Monday".
            Assert.True(typeof(DayOfWeek).IsDefined("MONDAY"));
            Assert.False(typeof(DayOfWeek).IsDefined("MONDAY", false));

            var dictionary = new Dictionary<string, int> { { "a", 1 } };
            // A missing key yields the value type's default, 0, instead of throwing.
            Assert.Equal(0, dictionary.Find("missing"));
            // AddMissed keeps the existing value for "a" and only adds "b".
            dictionary.AddMissed("a", 5);
            dictionary.AddMissed("b", 2);
            Assert.Equal(new[] { 1, 2 }, new[] { dictionary["a"], dictionary["b"] });
            dictionary.RemoveAllByValue(v => v > 1);
            Assert.False(dictionary.ContainsKey("b"));

            Assert.Equal("1 > 2 > 3", new[] { 1, 2, 3 }.GetJoinedString(" > "));
            // Five items in batches of 2 give sizes 2, 2 and 1; a batch size of 0 is rejected.
            Assert.Equal(new[] { 2, 2, 1 }, Enumerable.Range(0, 5).Batch(2).Select(b => b.Count()));
            Assert.Throws<ArgumentOutOfRangeException>(() => new[] { 1 }.Batch(0));
            var list = new List<int> { 1, 2, 3, 4 };
            var processed = new List<int>();
            list.ProcessAndRemove(v => v % 2 == 0, processed.Add);
            Assert.Equal(new[] { 1, 3 }, list);
            // Matching items are handed over from the back of the list, 4 before 2, while the
            // others keep their order.
            Assert.Equal(new[] { 4, 2 }, processed);

            var text = new StringBuilder("world");
            text.Prepend("hello ");
            Assert.Equal("hello world", text.ToString());
        }

        [Fact]
        public void XmlParserReadsValuesAndDefaultsAndReportsAMissingElement()
        {
            GameBoot.EnsureBooted();
            var pack = NewTempFolder();
            var folder = Path.Combine(pack, "data", "languages");
            Directory.CreateDirectory(folder);
            // Four language files cover the cases: one valid, one disabled, one missing its id and
            // one with an invalid enabled value.
            File.WriteAllText(
                Path.Combine(folder, "language.xx_yy.xml"),
                "<language><header><id>language.xx_yy</id><title> Xx </title></header><data><base_language>en_us;ru_ru</base_language></data></language>");
            File.WriteAllText(
                Path.Combine(folder, "language.off.xml"),
                "<language><header><id>language.off</id><enabled>no</enabled></header><data/></language>");
            File.WriteAllText(
                Path.Combine(folder, "language.noid.xml"),
                "<language>\n<header>\n<title>No id</title></header><data/></language>");
            File.WriteAllText(
                Path.Combine(folder, "language.bad.xml"),
                "<language><header><id>language.bad</id><enabled>maybe</enabled></header><data/></language>");

            // The folder is zipped into a .cpk archive, and the virtual file system reads the
            // languages from there.
            ZipFile.CreateFromDirectory(pack, pack + ".cpk");
            using (var fileSystem = new VirtualFileSystemProvider(pack + ".cpk", new string[0]))
            {
                var provider = new XmlLanguagesProvider("data/languages/", new XmlFilesProvider(fileSystem));

                // Only xx_yy loads. The disabled file is skipped, and the other two fail
                // validation.
                var language = Assert.Single(provider.Languages.Values);
                Assert.Equal("xx_yy", language.LanguageID);
                // The title is trimmed, a missing description becomes empty, and a missing enabled
                // flag counts as enabled.
                Assert.Equal("Xx", language.Title);
                Assert.Equal(string.Empty, language.Description);
                Assert.True(language.IsEnabled);
                // base_language "en_us;ru_ru" is split on ';' and comes back in reverse order.
                Assert.Equal(new[] { "ru_ru", "en_us" }, language.BaseLanguages);
                Assert.Empty(language.Fonts);
                Assert.Same(language, provider.FindByXmlTypeId(language.XmlTypeId.Id));

                Assert.False(provider.IsLoadedWithoutErrors);
                var report = provider.LoadingErrorReport;
                Assert.Contains("language.noid.xml\" > language > header line 2:", report);
                Assert.Contains("Required child node \"id\" not found", report);
                Assert.Contains("Not a boolean value: \"maybe\"", report);
                // A disabled language is skipped without counting as a loading error.
                Assert.DoesNotContain("language.off", report);
            }

            Directory.Delete(pack, true);
            File.Delete(pack + ".cpk");
        }

        [Fact]
        public void FileLoggerOnAFullDiskDropsTheMessagesItCannotWrite()
        {
            // /dev/full opens like a log file on a full disk: each write fails, each reopening succeeds
            var failures = 0;
            var logger = new FileLogger("/dev", "full");
            logger.OnFail += (sender, args) => failures++;
            logger.Write("lost", LogSeverity.Error);
            logger.Dispose();
            // No OnFail event is raised for the dropped message, and neither Write nor Dispose
            // throws.
            Assert.Equal(0, failures);
        }

        [Fact]
        public void CoroutineManagerStopsTheCoroutineStartedWithTheSameFactory()
        {
            GameBoot.EnsureBooted();
            var steps = 0;
            IEnumerator Count()
            {
                while (true)
                {
                    steps++;
                    yield return null;
                }
            }

            // The start and stop calls each pass a separate delegate over the same local function,
            // and the manager matches the running coroutine from that.
            CoroutineManager.Instance.StartUnityCoroutine(Count);
            GameBoot.RunFrames(2);
            CoroutineManager.Instance.StopUnityCoroutine(Count);
            var stoppedAt = steps;
            GameBoot.RunFrames(2);
            // More than one step shows the coroutine ran across frames; an unchanged count after
            // two more frames shows it stopped.
            Assert.True(stoppedAt > 1);
            Assert.Equal(stoppedAt, steps);
        }

        [Fact]
        public void FileHelperMoveWithoutOverwriteKeepsTheExistingTarget()
        {
            var root = NewTempFolder();
            var source = Path.Combine(root, "a.txt");
            var target = Path.Combine(root, "b.txt");
            File.WriteAllText(source, "new");
            File.WriteAllText(target, "old");

            // With overwrite false and an existing target, the move throws and leaves both files
            // as they were.
            Assert.Throws<IOException>(() => FileHelper.MoveFile(source, target, false));
            Assert.Equal("old", File.ReadAllText(target));
            Assert.Equal("new", File.ReadAllText(source));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ConfigKeepsTheInputBindingsOfAFileAsElementsThroughLoadAndSave()
        {
            GameBoot.EnsureBooted();
            var config = new ConfigDinocide("ElementSettings.xml");
            File.WriteAllText(
                config.FilePath,
                "<settings version=\"10\"><gamesetting><input><Jump_C key=\"V\" /><Ability_A key=\"Z\" /></input></gamesetting></settings>");
            Assert.True(config.LoadSettings());
            // GetSetting returns the input element's children as raw XML text.
            Assert.Equal("<Jump_C key=\"V\" /><Ability_A key=\"Z\" />", config.GetSetting(GameSetting.Input));

            config.SaveSettings();
            var input = XDocument.Load(config.FilePath).Descendants("input").Single();
            // After saving, the bindings are still child elements with attributes, not escaped
            // text.
            Assert.Equal("V", input.Element("Jump_C").Attribute("key").Value);
        }

        [Fact]
        public void BuffersStreamsAndEnumsHandleZeroSizesShortStreamsAndUnnamedValues()
        {
            var manager = BufferManager.CreateBufferManager(1024 * 1024, 3000);
            // A 3000-byte request is served from a 4096-byte array even though 3000 was the
            // maximum given, so array sizes are rounded up.
            Assert.Equal(4096, manager.TakeBuffer(3000).Data.Length);
            Assert.Equal(0, manager.TakeBuffer(0).Length);

            // a known length past the data left: the result holds only the data read
            var data = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            // From position 40 with a known length of 100, only the 60 remaining bytes come back.
            Assert.Equal(data.Skip(40), new MemoryStream(data) { Position = 40 }.ReadAllBytes(data.Length));
            Assert.Equal(data, new BinaryReader(new MemoryStream(data)).ReadAllBytes(data.Length + 20));
            var copy = new MemoryStream();
            // The length hint does not move the stream: the copy starts at the current position
            // 40.
            new MemoryStream(data) { Position = 40 }.CopyTo(copy, (long?)data.Length);
            Assert.Equal(data.Skip(40), copy.ToArray());

            // An undefined value such as 9, and a combination of flags with no single name, both
            // have no description and yield null.
            Assert.Null(((DayOfWeek)9).GetDescription());
            Assert.Null((AttributeTargets.Class | AttributeTargets.Method).GetDescription());
        }

        /// <summary>
        /// The condition is checked before each frame, so nothing runs if it already holds. After
        /// maxFrames it returns without failing, and the caller's next assertion reports the
        /// timeout.
        /// </summary>
        private static void RunFramesUntil(Func<bool> condition, int maxFrames)
        {
            for (var i = 0; i < maxFrames && !condition(); i++)
            {
                GameBoot.RunFrames(1);
            }
        }

        private static string NewTempFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "dinocide-common-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Kept out of inlining so the strong reference from FindCached lives only in this frame.
        /// The caller keeps just the weak reference, and the value can be collected once the cache
        /// lets go of it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static WeakReference WeakOf(AsyncCache<string, CachedValue> cache, string key)
        {
            return new WeakReference(cache.FindCached(key));
        }

        /// <summary>
        /// Returns only the id, so the caller never keeps the cached object alive; the NoInlining
        /// attribute keeps that reference out of the caller's frame too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int IdOf(AsyncCache<string, CachedValue> cache, string key)
        {
            return cache.Get(key).Id;
        }

        /// <summary>
        /// The id records which creation a caller received and which creation was disposed.
        /// </summary>
        private class CachedValue
        {
            public CachedValue(int id)
            {
                this.Id = id;
            }

            public int Id { get; }
        }
    }
}
