/*
 * Exposes Visual Studio automation events through the IVSInterop events. The constructor gets the
 * DTE2 object from the package's service provider and subscribes to document, text-editor and
 * window events. Each handler simply re-raises its own public event. It also registers a
 * process-wide resolver that loads EnvDTE 8.0 from a PublicAssemblies folder beside the running
 * executable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using EnvDTE;
using EnvDTE80;
using Process = System.Diagnostics.Process;

namespace FenreRix.VSInterop
{
    public class VSInterop17 : IVSInterop
    {
        /// <summary>
        /// The event-source objects are kept in fields so they stay referenced for as long as this
        /// instance lives, since the handlers hang off them.
        /// </summary>
        private DTE2 dte;
        private EnvDTE.Events events;
        private DocumentEvents documentEvents;
        private TextEditorEvents textEditorEvents;
        private WindowEvents windowEvents;
        

        public event DocumentEventHandler DocumentOpened;
        public event DocumentEventHandler DocumentClosing;
        public event TextEditorLineChangedEventHandler TextEditorLineChanged;
        public event WindowActivatedEventHandler WindowActivated;
        public event WindowEventHandler WindowClosing;

        public
        VSInterop17 (
            object package
            )
        {

            // If package is not an IServiceProvider, the 'as' cast yields null and this line
            // throws NullReferenceException.
            dte                = (package as System.IServiceProvider).GetService (typeof(Microsoft.VisualStudio.Shell.Interop.SDTE)) as DTE2;
            events             = dte.Events;
            // Passing null asks for events from every document or window rather than a single one.
            documentEvents     = events.get_DocumentEvents (null);
            textEditorEvents   = events.get_TextEditorEvents (null);
            windowEvents       = events.get_WindowEvents (null);

            documentEvents.DocumentOpened += OnDocumentOpened;
            documentEvents.DocumentClosing += OnDocumentClosing;

            textEditorEvents.LineChanged += OnLineChanged;

            windowEvents.WindowActivated += OnWindowActivated;
            windowEvents.WindowClosing += OnWindowClosing;
            // This applies to every failed assembly load in the AppDomain, not only loads made by
            // this class.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            return;
        }


        private void
        OnDocumentOpened (
            Document Document
            )
        {
            // Nothing is raised when no subscriber is attached.
            DocumentOpened ?.Invoke (Document);
            return;
        }


        private void
        OnDocumentClosing (
            Document Document
            )
        {
            DocumentClosing ?.Invoke (Document);
            return;
        }


        private void
        OnLineChanged (
            TextPoint StartPoint,
            TextPoint EndPoint,
            int Hint
            )
        {
            TextEditorLineChanged ?.Invoke (StartPoint, EndPoint, Hint);
            return;
        }


        private void
        OnWindowActivated (
            Window wgot,
            Window wlost
            )
        {
            WindowActivated?.Invoke (wgot, wlost);
            return;
        }


        private void
        OnWindowClosing (
            Window w
            )
        {
            WindowClosing?.Invoke (w);
            return;
        }


        private Assembly OnAssemblyResolve (object sender, ResolveEventArgs args)
        {
            try
            {
                // The match is exact, so any other name, version or token falls through and
                // returns null.
                if (args.Name == "EnvDTE, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
                {
                    // This is the main executable's directory joined with the PublicAssemblies
                    // subfolder.
                    var publicAssembliesPath =
                        Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "PublicAssemblies\\envdte.dll");
                    if (File.Exists(publicAssembliesPath))
                    {
                        return Assembly.LoadFrom(publicAssembliesPath);
                    }
                }
            }
            catch (Exception)
            {
                // Just go on if it fails to load.
            }
            // Returning null tells the runtime this handler did not resolve the assembly.
            return null;
        }


    } // class VSInterop17 : IVSInterop
} // namespace FenreRix.VSInterop
