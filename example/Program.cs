/*
 * Runs VSInterop17 against the stub IDE and prints a console line for each IVSInterop event. For
 * every name on the command line, it makes stub items and raises the IDE events in the order open,
 * activate, edit, close. It then tries to load EnvDTE and builds the wrapper from a plain object.
 */
using System;
using System.Reflection;
using EnvDTE;
using FenreRix.VSInterop;
using FenreRix.VSInterop.Stubs;

var ide = new VisualStudio ();
IVSInterop vs = new VSInterop17 (ide);
vs.DocumentOpened += d => Console.WriteLine ("DocumentOpened " + d.FullName);
vs.DocumentClosing += d => Console.WriteLine ("DocumentClosing " + d.FullName);
// The stub answers every string property with the item's name and every interface property with
// another proxy, so s.Parent.Parent.FullName prints the name given to Make, e.g. a.cs.
vs.TextEditorLineChanged += (s, e, hint) => Console.WriteLine ($"TextEditorLineChanged {s.Parent.Parent.FullName}, hint {hint}");
vs.WindowActivated += (got, lost) => Console.WriteLine ($"WindowActivated {got.Caption}, lost {lost.Caption}");
vs.WindowClosing += w => Console.WriteLine ("WindowClosing " + w.Caption);

// With no arguments the loop runs once for a.cs and once for b.cs.
foreach (var name in args.Length > 0 ? args : new[] { "a.cs", "b.cs" })
{
    // Each Make builds its own stub IDE, so the window's Caption is its name and handlers on ide
    // are not reached through it.
    var window = ide.Make<Window> (name);
    ide.Raise ("DocumentOpened", ide.Make<Document> (name));
    ide.Raise ("WindowActivated", window, ide.Make<Window> ("Output"));
    ide.Raise ("LineChanged", ide.Make<TextPoint> (name), ide.Make<TextPoint> (name), 1);
    ide.Raise ("WindowClosing", window);
    ide.Raise ("DocumentClosing", ide.Make<Document> (name));
}
try
{
    // Prints where the runtime finds EnvDTE of this identity, or the load error's message.
    Console.WriteLine (Assembly.Load ("EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a").Location);
}
catch (Exception e)
{
    Console.WriteLine (e.Message);
}
try
{
    // The constructor is expected to throw NullReferenceException here, which the catch turns into
    // a message.
    new VSInterop17 (new object ());
}
catch (NullReferenceException)
{
    Console.WriteLine ("A package that is no IServiceProvider is refused.");
}
return;
