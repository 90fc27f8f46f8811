using System;
using System.Threading;

namespace ELCSetup.Classes {
  /// <summary>
  /// A sleep that can be ended early: Sleep blocks for up to the given time, and WakeUp from
  /// another thread releases it.
  /// </summary>
  public class Delay : IDisposable {

    AutoResetEvent wait;
    
    public void Sleep(int milliseconds) {
      // Clears any earlier signal so that each Sleep starts a fresh wait.
      wait.Reset();
      wait.WaitOne(milliseconds, false);
    } // public void Sleep(int milliseconds)
    public void WakeUp() {
      wait.Set();
    } // public void WakeUp()

    public Delay() {
      this.wait = new AutoResetEvent(false);    
    } // public Delay()
    public void Dispose() {
      this.wait = null;    
    } // public void Dispose()

    public static void SimpleSleep(int delay) {
      Delay d = new Delay();
      d.Sleep(delay);
      d.Dispose();
    } // public static void SimpleSleep(int delay)
  } // public class Delay
} // namespace 
