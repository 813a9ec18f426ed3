using System;
using Xunit;

namespace FenreRix.VSInterop.Tests
{
    public class VSInterop17Tests
    {
        [Fact]
        public void
        PackageThatIsNoServiceProviderThrows ()
        {
            Assert.Throws<NullReferenceException> (() => new VSInterop17 (new object ()));
            return;
        }
    } // class VSInterop17Tests
} // namespace FenreRix.VSInterop.Tests
