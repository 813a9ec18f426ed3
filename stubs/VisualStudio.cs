// Stand-in for the Visual Studio IDE, a host that does not run here: one DispatchProxy answers
// every interop interface, keeps the handlers added to events and fires them on Raise.
using System;
using System.Collections.Generic;
using System.Reflection;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;

namespace FenreRix.VSInterop.Stubs
{
    public class VisualStudio : IServiceProvider
    {
        private string name;
        private readonly Dictionary<Type, object> proxies = new Dictionary<Type, object> ();
        private readonly Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate> ();

        public object
        GetService (
            Type serviceType
            )
        {
            // Only SDTE is answered, with a DTE2 proxy; Visual Studio's own service provider
            // returns many other services where this stub gives null.
            return serviceType == typeof(SDTE) ? As (typeof(DTE2)) : null;
        }


        public T
        Make<T> (
            string itemName
            )
        {
            return (T)new VisualStudio { name = itemName }.As (typeof(T));
        }


        public void
        Raise (
            string eventName,
            params object[] args
            )
        {
            handlers.GetValueOrDefault (eventName) ?.DynamicInvoke (args);
            return;
        }


        private object
        As (
            Type type
            )
        {
            if (!proxies.TryGetValue (type, out var proxy))
            {
                proxy = proxies[type] = DispatchProxy.Create (type, typeof(Member));
                ((Member)proxy).ide = this;
            }
            return proxy;
        }


        private class Member : DispatchProxy
        {
            internal VisualStudio ide;

            protected override object
            Invoke (
                MethodInfo method,
                object[] args
                )
            {
                var type = method.ReturnType;
                if (method.Name.StartsWith ("add_"))
                {
                    var name = method.Name.Substring (4);
                    // remove_ calls are ignored in this stub, unlike Visual Studio, where removing
                    // a handler detaches it.
                    ide.handlers[name] = Delegate.Combine (ide.handlers.GetValueOrDefault (name), (Delegate)args[0]);
                }
                return type.IsInterface ? ide.As (type) : type == typeof(string) ? ide.name : null;
            }
        } // class Member : DispatchProxy
    } // class VisualStudio : IServiceProvider
} // namespace FenreRix.VSInterop.Stubs
