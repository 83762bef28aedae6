using OLB_Util;
using Xunit;

namespace Tests.OLBUtil
{
    public class CleanerTests
    {
        [Fact]
        public void StringChecksAnswerForPlainInput()
        {
            var c = Cleaner.GetInstance;
            Assert.True(c.DoesStringStartWith("ACME STORE", "ACME"));
            Assert.True(c.DoesStringEndWith("ACME STORE", "STORE"));
            Assert.False(c.DoesStringContain(null, "X"));
        }
    }
}
