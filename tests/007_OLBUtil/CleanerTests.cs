/*
 * Runs Cleaner.CleanInput over sample payee texts against one pattern file written to a temp
 * folder, which holds a comment line, regex removals, a replacement and two conditional rules. The
 * shared instance is reset through reflection and reloaded when the static field is first
 * initialised, so every test sees these patterns.
 */
using System.IO;
using OLB_Util;
using Xunit;

namespace Tests.OLBUtil
{
    public class CleanerTests
    {
        // The cleaner is one shared instance that reads its pattern file once, so every test uses this one file.
        private static readonly Cleaner Loaded = Load();

        private static Cleaner Load()
        {
            string dir = Path.Combine(Path.GetTempPath(), "olbutil_" + Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Per the results, lines starting with # are skipped and a lone regex is removed.
            // 'store shop' replaces store with shop, 'ifnot X P' removes P unless X is present,
            // and 'if X P' removes P only when X is present.
            File.WriteAllLines(dir + "cleanRegEx.TXT", new[]
            {
                "# payee patterns",
                @"\#\d+",
                @"\binc\b",
                "store shop",
                @"ifnot amazon \bmkt\b",
                @"if coffee \bsq\b",
            });
            // 006's test may have loaded the shared instance with its own file first: read this one again
            typeof(Cleaner).GetField("m_bInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Cleaner.GetInstance, false);
            // Clearing m_bInitialized first makes ReadPatternFiles read this folder again, even on
            // an instance that was already loaded.
            Cleaner.GetInstance.ReadPatternFiles(dir);
            return Cleaner.GetInstance;
        }

        [Fact]
        public void ReadPatternFilesThenCleanInputGivesThePayeeName()
        {
            // The text is lowercased, #1234 and inc are removed, store becomes shop, and the outer
            // spaces are trimmed.
            Assert.Equal("acme shop", Loaded.CleanInput("ACME STORE #1234 INC"));
        }

        [Fact]
        public void ConditionsDecideWhetherARuleApplies()
        {
            Assert.Equal("amazon mkt place", Loaded.CleanInput("AMAZON MKT PLACE"));
            Assert.Equal("ebay   place", Loaded.CleanInput("EBAY MKT PLACE"));
            Assert.Equal("joes coffee", Loaded.CleanInput("SQ JOES COFFEE"));
            Assert.Equal("sq auto parts", Loaded.CleanInput("SQ AUTO PARTS"));
        }

        [Fact]
        public void ShortTextsAndTooShortResultsAreKept()
        {
            // ' AB ' comes back trimmed but not lowercased, so a text this short skips cleaning.
            // 'XX INC' keeps inc, because removing it would leave too short a result.
            Assert.Equal("AB", Loaded.CleanInput(" AB "));
            Assert.Equal("xx inc", Loaded.CleanInput("XX INC"));
        }

        [Fact]
        public void JunkIsRemovedBeforeThePatterns()
        {
            // Digits stuck to a word and 'ACH:' are removed before the pattern rules, and the
            // spaces around 'ACH:' remain.
            Assert.Equal("walmart chicago", Loaded.CleanInput("WALMART123456 CHICAGO"));
            Assert.Equal("acme  payment", Loaded.CleanInput("ACME ACH: PAYMENT"));
        }

        [Fact]
        public void StringChecksAnswerForPlainInput()
        {
            var c = Cleaner.GetInstance;
            Assert.True(c.DoesStringStartWith("ACME STORE", "ACME"));
            Assert.True(c.DoesStringEndWith("ACME STORE", "STORE"));
            Assert.True(c.DoesStringContain("ACME STORE", "E S"));
            Assert.False(c.DoesStringContain(null, "X"));
        }
    }
}
