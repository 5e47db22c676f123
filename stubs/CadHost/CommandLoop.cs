// Stand-in for the BricsCAD host's message loop: a command that goes on asynchronously (an async
// void command awaiting a load) continues on the command line's thread, and the command line waits
// for it before it reads the next line, as the host's UI thread runs such continuations.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Bricscad.ApplicationServices;

namespace CadHost
{
    sealed class CommandLoop : SynchronizationContext
    {
        readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
        int pending;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(Tuple.Create(d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => Interlocked.Increment(ref pending);
        public override void OperationCompleted()
        {
            // The empty item wakes RunPending when nothing else is posted.
            if (Interlocked.Decrement(ref pending) == 0) queue.Add(Tuple.Create<SendOrPostCallback, object>(null, null));
        }

        /// <summary>
        /// Runs what was posted until each async operation has ended, or until none posts anything
        /// for two seconds (an operation that waits for the user goes on after the next command).
        /// </summary>
        public void RunPending(string command)
        {
            while (Volatile.Read(ref pending) > 0 || queue.Count > 0)
            {
                if (!queue.TryTake(out var item, TimeSpan.FromSeconds(2))) return;
                try { item.Item1?.Invoke(item.Item2); }
                catch (Exception e) { Application.Output.Write($"\nError in {command}: {e.GetType().Name}: {e.Message}"); }
            }
        }
    }
}
