/*
 * Checks that VSInterop17 forwards each Visual Studio event raised on the stub IDE to the matching
 * IVSInterop event with its arguments unchanged. Each test subscribes to the wrapper, raises the
 * IDE event by its DTE name through Raise, and compares the recorded list, so both order and
 * object identity count. xUnit builds a fresh class instance per test, so ide, seen and the
 * wrapper start empty each time.
 */
using System;
using System.Collections.Generic;
using EnvDTE;
using FenreRix.VSInterop.Stubs;
using Xunit;

namespace FenreRix.VSInterop.Tests
{
    public class VSInterop17Tests
    {
        private readonly VisualStudio ide = new VisualStudio ();
        private readonly List<object> seen = new List<object> ();
        private readonly IVSInterop vs;

        public VSInterop17Tests () { vs = new VSInterop17 (ide); return; }

        [Fact]
        public void PackageThatIsNoServiceProviderThrows ()
        {
            Assert.Throws<NullReferenceException> (() => new VSInterop17 (new object ()));
            return;
        }

        [Fact]
        public void DocumentEventsHandOnTheDocumentToTheirOwnEvent ()
        {
            var a = ide.Make<Document> ("a.cs");
            var b = ide.Make<Document> ("b.cs");
            vs.DocumentOpened += d => seen.Add (("opened", d));
            vs.DocumentClosing += d => seen.Add (("closing", d));
            ide.Raise ("DocumentOpened", a);
            ide.Raise ("DocumentClosing", b);
            // Tuples compare by value and the proxies inside them by reference, so a swapped
            // document or a changed order fails.
            Assert.Equal (new object[] { ("opened", a), ("closing", b) }, seen);
            return;
        }

        [Fact]
        public void LineChangedHandsOnThePointsAndTheRawHint ()
        {
            var start = ide.Make<TextPoint> ("a.cs");
            var end = ide.Make<TextPoint> ("a.cs");
            vs.TextEditorLineChanged += (s, e, hint) => seen.Add ((s, e, hint));
            // 0x7f must come out of the wrapper as the same int, not translated.
            ide.Raise ("LineChanged", start, end, 0x7f);
            Assert.Equal (new object[] { (start, end, 0x7f) }, seen);
            return;
        }

        [Fact]
        public void WindowEventsHandOnGotLostAndClosingWindow ()
        {
            var got = ide.Make<Window> ("a.cs");
            var lost = ide.Make<Window> ("b.cs");
            vs.WindowActivated += (g, l) => seen.Add ((g, l));
            vs.WindowClosing += w => seen.Add (w);
            ide.Raise ("WindowActivated", got, lost);
            ide.Raise ("WindowClosing", lost);
            Assert.Equal (new object[] { (got, lost), lost }, seen);
            return;
        }

        [Fact]
        public void EventWithoutSubscriberIsDropped ()
        {
            // An array passed alone becomes the params array itself, so this raises with one null
            // argument; the test passes when the wrapper's own handlers do not throw while nobody
            // has subscribed.
            ide.Raise ("DocumentOpened", new object[1]);
            ide.Raise ("DocumentClosing", new object[1]);
            ide.Raise ("LineChanged", null, null, 0);
            ide.Raise ("WindowActivated", null, null);
            ide.Raise ("WindowClosing", new object[1]);
            return;
        }
    } // class VSInterop17Tests
} // namespace FenreRix.VSInterop.Tests
