// Stand-in for UniRx (reactive extensions for Unity): the reactive properties, operators and web observable
// that the scripts chain. Callbacks run on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public interface IProgress<T> { void Report(T value); }

    sealed class Subscription : IDisposable
    {
        Action dispose;
        public Subscription(Action dispose) { this.dispose = dispose; }
        public void Dispose() { Interlocked.Exchange(ref dispose, null)?.Invoke(); }
    }

    sealed class Observer<T> : IObserver<T>
    {
        readonly Action<T> next; readonly Action<Exception> error; readonly Action completed;
        public Observer(Action<T> next, Action<Exception> error, Action completed) { this.next = next; this.error = error; this.completed = completed; }
        public void OnNext(T value) { next(value); }
        public void OnError(Exception e) { error(e); }
        public void OnCompleted() { completed(); }
    }

    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        T value;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (var o in observers.ToArray()) o.OnNext(value);
            }
        }

        // A subscriber gets the current value at once, then every change.
        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return new Subscription(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            // An error from the source is only logged with Debug.LogException here; UniRx's
            // Subscribe(onNext) rethrows such an error instead.
            return source.Subscribe(new Observer<T>(onNext, Debug.LogException, () => { }));
        }
    }

    public static class DisposableExtensions
    {
        // Disposed when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            component.gameObject.onDestroy.Add(disposable.Dispose);
            return disposable;
        }
    }

    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(o => source.Subscribe(new Observer<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));
        }

        // Errors with TimeoutException when the source has not finished within dueTime (wall clock, reported on the frame loop).
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return new AnonymousObservable<T>(o =>
            {
                bool finished = false;
                // The timer starts once per subscription and values do not restart it, so a source
                // that keeps sending but never finishes still times out; Rx's Timeout restarts the
                // wait after each value.
                var timer = new Timer(_ => EngineHost.Post(() => { if (!finished) { finished = true; o.OnError(new TimeoutException()); } }), null, dueTime, System.Threading.Timeout.InfiniteTimeSpan);
                var inner = source.Subscribe(new Observer<T>(
                    v => { if (!finished) o.OnNext(v); },
                    e => { if (!finished) { finished = true; timer.Dispose(); o.OnError(e); } },
                    () => { if (!finished) { finished = true; timer.Dispose(); o.OnCompleted(); } }));
                return new Subscription(() => { finished = true; timer.Dispose(); inner.Dispose(); });
            });
        }

        // An error of type TException is handed to errorAction and ends the sequence quietly; others pass on.
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
        {
            return new AnonymousObservable<T>(o => source.Subscribe(new Observer<T>(o.OnNext, e =>
            {
                if (e is TException handled) { errorAction(handled); o.OnCompleted(); }
                else o.OnError(e);
            }, o.OnCompleted)));
        }
    }

    public class WWWErrorException : Exception
    {
        public WWW WWW { get; private set; }
        public string RawErrorMessage { get { return WWW.error; } }
        public bool HasResponse { get { return WWW.statusCode != 0; } }
        public int StatusCode { get { return WWW.statusCode; } }
        public WWWErrorException(WWW www) : base(www.error) { WWW = www; }
    }

    public static class ObservableWWW
    {
        // Each subscription makes the request; the WWW comes back on the frame loop, or WWWErrorException.
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers, IProgress<float> progress, Action cancel)
        {
            return new AnonymousObservable<WWW>(o =>
            {
                bool cancelled = false;
                new WWW(url, null, headers, www =>
                {
                    if (cancelled) return;
                    // Progress is reported once, as 1, when the request ends; UniRx reports the
                    // WWW's progress while it downloads.
                    progress?.Report(1f);
                    if (www.error != null) o.OnError(new WWWErrorException(www));
                    else { o.OnNext(www); o.OnCompleted(); }
                });
                return new Subscription(() => cancelled = true);
            });
        }
    }
}
