using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;
using PhotoLib;
using Xunit;

public class ExecutionTests
{
    [Fact]
    public void DelayedExecutionRunsOnceAfterTheDelay()
    {
        Dispatcher dispatcher = null;
        var ready = new ManualResetEventSlim();
        // A thread of its own runs the message loop, so the dispatcher can run queued work while
        // the test waits.
        var dispatcherThread = new Thread(() =>
        {
            dispatcher = Dispatcher.CurrentDispatcher;
            ready.Set();
            Dispatcher.Run();
        }) { IsBackground = true };
        dispatcherThread.Start();
        // Waiting makes dispatcher assigned before it is used.
        ready.Wait();

        Assert.Equal(dispatcherThread.ManagedThreadId, RunDelayed(dispatcher));
        // With no dispatcher the action runs on some other thread, not the caller's.
        Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, RunDelayed(null));
        dispatcher.InvokeShutdown();
    }

    // Returns the thread that ran the action.
    static int RunDelayed(Dispatcher dispatcher)
    {
        int runs = 0, thread = 0;
        var done = new ManualResetEventSlim();
        var watch = Stopwatch.StartNew();
        DelayedExecution.Execute(() =>
        {
            runs++;
            thread = Thread.CurrentThread.ManagedThreadId;
            done.Set();
        }, 0.2, dispatcher);
        Assert.True(done.Wait(5000));
        // 150 rather than 200 leaves room for timer imprecision.
        Assert.True(watch.ElapsedMilliseconds >= 150);
        // Time for a second run to show up, if there were one.
        Thread.Sleep(500);
        Assert.Equal(1, runs);
        return thread;
    }

    [Fact]
    public void WaitUntilConditionRunsThenOnceTheConditionHolds()
    {
        bool holds = false;
        int runs = 0;
        var done = new ManualResetEventSlim();
        Utilities.WaitUntilCondition(() => holds, () => { runs++; done.Set(); });
        // While the condition is false the action must not run.
        Assert.False(done.Wait(300));
        holds = true;
        Assert.True(done.Wait(5000));
        Thread.Sleep(300);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void DelegateCommandCallsItsDelegates()
    {
        object executed = null;
        var always = new DelegateCommand(p => executed = p);
        always.Execute("x");
        Assert.Equal("x", executed);
        Assert.True(always.CanExecute(null));

        var command = new DelegateCommand(p => { }, p => (int)p > 0);
        Assert.True(command.CanExecute(1));
        Assert.False(command.CanExecute(0));
        command.RaiseCanExecuteChanged(); // no handler yet
        object sender = null;
        command.CanExecuteChanged += (s, e) => sender = s;
        command.RaiseCanExecuteChanged();
        Assert.Same(command, sender);
    }
}
