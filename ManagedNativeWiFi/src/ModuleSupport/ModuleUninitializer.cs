/*
 * Keeps a process-wide stack of cleanup callbacks and runs them when the current AppDomain unloads
 * or the process exits. The static constructor creates the lock and then the single instance,
 * whose constructor subscribes to both events. AddHandler pushes each callback under the lock, and
 * the unload handler walks the stack under the same lock. Because a stack enumerates newest first,
 * the most recently added callback runs first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace ModuleSupport
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler value = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += value;
            AppDomain.CurrentDomain.ProcessExit += value;
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so it can run from the constrained unload
                // path.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                foreach (EventHandler eventHandler in this)
                {
                    // A handler that throws stops the remaining ones, while the finally block
                    // still releases the lock.
                    eventHandler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // Assigned before the instance is created, so the lock exists once the event
            // subscriptions are in place.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }
    }
}
