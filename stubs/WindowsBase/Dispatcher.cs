// Stand-in for WPF's System.Windows.Threading.Dispatcher (WindowsBase). Mono's WindowsBase has no
// Invoke(Action) and leaves Invoke/BeginInvoke unimplemented, so the add-in's calls would fail there.
// This one runs work on the thread that created it, through a window of its own on that thread.
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace System.Windows.Threading
{
    /// <summary>Runs work on the thread it belongs to.</summary>
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher current;

        /// <summary>A window of the dispatcher's own on its thread, through whose messages work reaches the thread.</summary>
        private readonly Control marshal = new Control();

        private Dispatcher()
        {
            Thread = Thread.CurrentThread;
            marshal.CreateControl();
        }

        /// <summary>The dispatcher of the calling thread, made on first use.</summary>
        public static Dispatcher CurrentDispatcher => current ?? (current = new Dispatcher());

        public Thread Thread { get; }

        public bool CheckAccess() => Thread == Thread.CurrentThread;

        /// <summary>Runs the action on the dispatcher's thread and waits for it; its exception is rethrown here.</summary>
        public void Invoke(Action action)
        {
            if (CheckAccess())
            {
                action();
                return;
            }

            ExceptionDispatchInfo error = null;
            marshal.Invoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
            }));
            error?.Throw();
        }

        public T Invoke<T>(Func<T> callback)
        {
            var result = default(T);
            Invoke(() => { result = callback(); });
            return result;
        }

        /// <summary>Queues the action on the dispatcher's thread; the operation completes when it has run.</summary>
        public DispatcherOperation InvokeAsync(Action action)
        {
            var operation = InvokeAsync(() =>
            {
                action();
                return true;
            });
            return new DispatcherOperation(operation.Task);
        }

        public DispatcherOperation<T> InvokeAsync<T>(Func<T> callback)
        {
            var completion = new TaskCompletionSource<T>();
            marshal.BeginInvoke(new Action(() =>
            {
                try
                {
                    completion.SetResult(callback());
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            }));
            return new DispatcherOperation<T>(completion.Task);
        }
    }

    /// <summary>Work queued on a dispatcher; awaiting it waits for the work.</summary>
    public class DispatcherOperation
    {
        public DispatcherOperation(Task task)
        {
            Task = task;
        }

        public Task Task { get; }

        public System.Runtime.CompilerServices.TaskAwaiter GetAwaiter() => Task.GetAwaiter();
    }

    /// <summary>Work queued on a dispatcher that gives a result.</summary>
    public class DispatcherOperation<T>
    {
        public DispatcherOperation(Task<T> task)
        {
            Task = task;
        }

        public Task<T> Task { get; }

        public System.Runtime.CompilerServices.TaskAwaiter<T> GetAwaiter() => Task.GetAwaiter();
    }
}
