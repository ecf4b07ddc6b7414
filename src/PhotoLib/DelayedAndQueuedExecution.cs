/*
 * Runs work later without blocking the caller. WaitUntilCondition polls a condition on a
 * background worker and then calls a follow-up. DelayedExecution runs an action once after a timer
 * interval, either on a given dispatcher's thread or on the timer's own thread.
 */
using System;
using System.Timers;
using System.Windows.Threading;
using System.Threading;

using System.ComponentModel;


namespace PhotoLib
{
  /// <summary>
  /// The condition that Utilities.WaitUntilCondition polls.
  /// </summary>
  public delegate bool ConditionHandler();

  public static class Utilities
  {
    /// <summary>
    /// The follow-up `then` runs on the worker thread, not the caller's, and may be null.
    /// </summary>
    public static void WaitUntilCondition(ConditionHandler untilConditionIsTrue, Action then)
    {
      var worker = new BackgroundWorker();

      worker.DoWork += (s, e) =>
        {
          while (true)
          {
            // The condition is polled every 100 ms, so `then` starts up to about 100 ms after it
            // turns true. If it never turns true, the loop never ends.
            Thread.Sleep(100);
            if (untilConditionIsTrue()) break;
          }
          if (then != null) then();
        };

      worker.RunWorkerAsync();
    }
  }

  public class DelayedExecution
  {
    private System.Timers.Timer timer;
    private Action action;
    private Dispatcher dispatcher;

    protected DelayedExecution() { }

    private void Initialize(double seconds, Action anAction, Dispatcher aDispatcher)
    {
      action = anAction;
      // The interval is given in seconds and converted to milliseconds; for example, 2.5 becomes
      // 2500.
      timer = new System.Timers.Timer(seconds * 1000);
      timer.Elapsed += new ElapsedEventHandler(TimerElapsed);
      dispatcher = aDispatcher;
      timer.Enabled = true;
    }

    /// <summary>
    /// Runs on a timer thread. With a dispatcher, Invoke blocks until the action has finished on
    /// that dispatcher's thread. Without one, the action runs right here.
    /// </summary>
    private void TimerElapsed(Object sender, ElapsedEventArgs args)
    {
      // Stopping on the first tick makes each DelayedExecution fire only once.
      timer.Stop();
      timer.Enabled = false;
      // marshal the action to the UI thread
      // see http://www.codeproject.com/useritems/thread_invocation.asp
      if (dispatcher != null)
        dispatcher.Invoke(DispatcherPriority.Normal, action);
      else action();
    }

    /// <summary>
    /// afterInterval is in seconds. The instance is created and started here, and the caller gets
    /// no handle to cancel it.
    /// </summary>
    public static void Execute(Action anAction, double afterInterval, Dispatcher dispatcher)
    {
      var execution = new DelayedExecution();
      execution.Initialize(afterInterval, anAction, dispatcher);
    }

  }
}
