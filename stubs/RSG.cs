// Stand-in for the RSG promise library: promises that resolve or reject once and run their handlers.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
    }

    public class Promise<T> : IPromise<T>, IPromise
    {
        List<Action<T>> resolved = new List<Action<T>>();
        List<Action<Exception>> rejected = new List<Action<Exception>>();
        bool isResolved;
        T value;
        Exception error;

        public static Promise<T> Resolved(T value)
        {
            var p = new Promise<T>();
            p.Resolve(value);
            return p;
        }

        /// <summary>
        /// A second Resolve or Reject is accepted here, while RSG throws once the promise is no
        /// longer pending.
        /// </summary>
        public void Resolve(T value)
        {
            isResolved = true;
            this.value = value;
            resolved.ForEach(a => a(value));
            resolved.Clear();
        }

        public void Reject(Exception ex)
        {
            error = ex;
            rejected.ForEach(a => a(ex));
            rejected.Clear();
        }

        public IPromise Then(Action<T> onResolved)
        {
            var next = new Promise<T>();
            Action<T> run = v =>
            {
                try { onResolved(v); next.Resolve(v); }
                catch (Exception ex) { next.Reject(ex); }
            };
            if (isResolved) run(value);
            else if (error != null) next.Reject(error);
            else { resolved.Add(run); rejected.Add(next.Reject); }
            return next;
        }

        public IPromise Then(Action onResolved) => Then(_ => onResolved());

        /// <summary>
        /// Catch returns this promise rather than a new one as in RSG.
        /// </summary>
        public IPromise Catch(Action<Exception> onRejected)
        {
            if (error != null) onRejected(error);
            else if (!isResolved) rejected.Add(onRejected);
            return this;
        }
    }

    public class Promise : Promise<object>
    {
        public static IPromise Resolved() => Resolved(null);
    }
}
