// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitable tasks that finish on the engine
// stand-in's frames, by game time, so that a run is single-threaded and repeatable.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Initialization, EarlyUpdate, FixedUpdate, PreUpdate, Update, PreLateUpdate, PostLateUpdate }

    /// <summary>
    /// A class in this stub, whereas UniTask is a readonly struct.
    /// </summary>
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public class UniTask
    {
        private Action continuation;
        internal bool done;
        internal Exception error;

        internal void Finish(Exception e = null)
        {
            done = true;
            error = e;
            var next = continuation;
            continuation = null;
            next?.Invoke();
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming);

        /// <summary>
        /// Both ignoreTimeScale and delayTiming are ignored here; UniTask uses them to pick
        /// unscaled time and the player-loop phase in which the delay ends.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update)
        {
            var task = new UniTask();
            Engine.Wait(delayTimeSpan.TotalSeconds, () => task.Finish());
            return task;
        }

        public static UniTask NextFrame()
        {
            var task = new UniTask();
            Engine.Wait(Engine.DeltaTime / 2.0, () => task.Finish());
            return task;
        }

        internal static UniTask Done() => new UniTask { done = true };

        /// <summary>The async method's state machine, boxed at its first await and resumed from there.</summary>
        private IAsyncStateMachine machine;

        internal void Resume<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            machine ??= stateMachine;
            awaiter.OnCompleted(machine.MoveNext);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTask task;
            public Awaiter(UniTask task) => this.task = task;
            public bool IsCompleted => task.done;

            public void GetResult()
            {
                if (task.error != null) ExceptionDispatchInfoThrow(task.error);
            }

            public void OnCompleted(Action next) => UnsafeOnCompleted(next);

            public void UnsafeOnCompleted(Action next)
            {
                if (task.done) next();
                else task.continuation += next;
            }
        }

        internal static void ExceptionDispatchInfoThrow(Exception e) =>
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder<>))]
    public class UniTask<T> : UniTask
    {
        internal T result;

        public new Awaiter GetAwaiter() => new Awaiter(this);

        public new readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTask<T> task;
            public Awaiter(UniTask<T> task) => this.task = task;
            public bool IsCompleted => task.done;

            public T GetResult()
            {
                new UniTask.Awaiter(task).GetResult();
                return task.result;
            }

            public void OnCompleted(Action next) => new UniTask.Awaiter(task).UnsafeOnCompleted(next);
            public void UnsafeOnCompleted(Action next) => new UniTask.Awaiter(task).UnsafeOnCompleted(next);
        }
    }

    public struct UniTaskMethodBuilder
    {
        private UniTask task;
        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { task = new UniTask() };
        public UniTask Task => task;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() => task.Finish();
        public void SetException(Exception exception) => task.Finish(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            task.Resume(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            task.Resume(ref awaiter, ref stateMachine);
    }

    public struct UniTaskMethodBuilder<T>
    {
        private UniTask<T> task;
        public static UniTaskMethodBuilder<T> Create() => new UniTaskMethodBuilder<T> { task = new UniTask<T>() };
        public UniTask<T> Task => task;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult(T result)
        {
            task.result = result;
            task.Finish();
        }

        public void SetException(Exception exception) => task.Finish(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            task.Resume(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            task.Resume(ref awaiter, ref stateMachine);
    }

    public static class UnityAsyncExtensions
    {
        /// <summary>Awaits an engine operation: a web request is already finished when it's sent.</summary>
        public static UniTask.Awaiter GetAwaiter(this AsyncOperation operation) => UniTask.Done().GetAwaiter();
    }
}
