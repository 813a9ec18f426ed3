/*
 * Declares the five events a consumer subscribes to, each delegate carrying the EnvDTE objects of
 * a document, a text change or a window; the program and tests use VSInterop17 for them.
 */
using EnvDTE;

namespace FenreRix.VSInterop
{
    public delegate void DocumentEventHandler (Document Document);
    /// <summary>
    /// The tests expect Hint to arrive as the same int that the IDE raised.
    /// </summary>
    public delegate void TextEditorLineChangedEventHandler (TextPoint StartPoint, TextPoint EndPoint, int Hint);
    public delegate void WindowActivatedEventHandler (Window GotFocus, Window LostFocus);
    public delegate void WindowEventHandler (Window Window);

    public interface IVSInterop
    {
        event DocumentEventHandler DocumentOpened;
        event DocumentEventHandler DocumentClosing;
        event TextEditorLineChangedEventHandler TextEditorLineChanged;
        event WindowActivatedEventHandler WindowActivated;
        event WindowEventHandler WindowClosing;
    } // interface IVSInterop
} // namespace FenreRix.VSInterop
