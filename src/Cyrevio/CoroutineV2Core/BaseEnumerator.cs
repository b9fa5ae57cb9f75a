/*
 * Base for chainable coroutine steps that share the paused and stopped flags and hand themselves
 * to the CoroutineExecutor singleton through Start. Each Then method builds a new step and does
 * not change this one. It pairs this step with the next routine in a SerialEnumerator, so repeated
 * chaining nests pairs. The overloads that take a Func wrap each factory in a DefferCalcEnumerator
 * before chaining. Null or no-op arguments return this unchanged, so they add no step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
    public abstract class BaseEnumerator : IEnumeratorV2
    {
        protected bool _paused;
        protected bool _stopped;

        /// <summary>
        /// Finished means only that the stopped flag is set.
        /// </summary>
        public virtual bool isDone { get { return _stopped; } }
        public virtual bool pause { get { return _paused; } set { _paused = value; } }

        public abstract bool MoveNext();
        public virtual object Current { get { return null; } }
        /// <summary>
        /// Rewinding is not supported; calling Reset always throws.
        /// </summary>
        public virtual void Reset() { throw new NotImplementedException(); }

        public abstract void Stop(bool force = true);
        public virtual Coroutine Start(object target = null)
        {
            return CoroutineExecutor.instance.StartCoroutineAdv(target, this);
        }
        public IEnumeratorV2 Then(IEnumerator routine)
        {
            if (routine == null) { return this; }
            return new SerialEnumerator(this, routine);
        }
        public IEnumeratorV2 Then(Func<IEnumerator> routine)
        {
            if (routine == null) { return this; }
            return new SerialEnumerator(this, new DefferCalcEnumerator(routine));
        }
        public IEnumeratorV2 ThenAction(Action action, float time = 0)
        {
            if (action == null) { return this; }
            return new SerialEnumerator(this, new ActionEnumerator(action, time));
        }
        public IEnumeratorV2 ThenWaitTime(float time)
        {
            // A zero or negative wait adds no step rather than a zero-length one.
            if (time <= 0) { return this; }
            return new SerialEnumerator(this, new WaitTimeEnumerator(time));
        }
        public IEnumeratorV2 ThenWaitFrame(int frame)
        {
            if (frame <= 0) { return this; }
            return new SerialEnumerator(this, new WaitFrameEnumerator(frame));
        }
        public IEnumeratorV2 ThenParallel(params IEnumerator[] routines)
        {
            // A params array already implements IList, so the cast keeps the same array; a null
            // array reaches the null check in the overload.
            return ThenParallel(routines as IList<IEnumerator>);
        }
        public IEnumeratorV2 ThenParallel(IList<IEnumerator> routines)
        {
            if (routines == null) { return this; }
            // A single routine is chained directly rather than wrapped in a parallel group of one.
            if (routines.Count == 1) { return Then(routines[0]); }
            return new SerialEnumerator(this, new ParallelEnumerator(routines));
        }
        public IEnumeratorV2 ThenParallel(params Func<IEnumerator>[] routines)
        {
            return ThenParallel(routines as IList<Func<IEnumerator>>);
        }
        public IEnumeratorV2 ThenParallel(IList<Func<IEnumerator>> routines)
        {
            if (routines == null) { return this; }
            // Wraps every factory into a list first, so the count can be tested. For example, one
            // factory goes through Then and three become a ParallelEnumerator.
            var list = routines.Select(r => (IEnumerator)new DefferCalcEnumerator(r)).ToList();
            if (list.Count == 1) { return Then(list[0]); }
            return new SerialEnumerator(this, new ParallelEnumerator(list));
        }
        public IEnumeratorV2 ThenSerial(params IEnumerator[] routines)
        {
            return ThenSerial(routines as IList<IEnumerator>);
        }
        public IEnumeratorV2 ThenSerial(IList<IEnumerator> routines)
        {
            if (routines == null) { return this; }
            if (routines.Count == 1) { return Then(routines[0]); }
            // The routines are grouped into their own inner serial step, which then runs after
            // this one.
            return new SerialEnumerator(this, new SerialEnumerator(routines));
        }
        public IEnumeratorV2 ThenSerial(params Func<IEnumerator>[] routines)
        {
            return ThenSerial(routines as IList<Func<IEnumerator>>);
        }
        public IEnumeratorV2 ThenSerial(IList<Func<IEnumerator>> routines)
        {
            if (routines == null) { return this; }
            var list = routines.Select(r => (IEnumerator)new DefferCalcEnumerator(r)).ToList();
            if (list.Count == 1) { return Then(list[0]); }
            return new SerialEnumerator(this, new SerialEnumerator(list));
        }
    }
}
