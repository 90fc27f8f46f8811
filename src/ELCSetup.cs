/*
 * Runs once behind a hidden, minimized form: after loading, it finds every device whose VID equals
 * AW_VID, picks a Mouse- or Keyboard-typed device, and uses that device's model string to choose a
 * setup manager that writes lighting animations. It then waits a model-specific time before
 * closing the form, which ends Application.Run. A thread started in the constructor calls WakeUp
 * on the shared Delay once generalTimeout has passed since construction, so a wait still running
 * at that point ends early.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AWCC.FX.Core.Code.Win32.Lighting;
using AWCC.FX.Core.Constant;
using AWCC.FX.DeviceDiscovery.Win32.Classes;
using ELCSetup.Classes;
namespace ELCSetup
{
    public partial class Form1 : Form
    {
        const string AW_VID        = "0x187C";
        /// <summary>
        /// Shared by two threads: the UI thread sleeps on it in processDevices, and the timeout
        /// thread wakes it.
        /// </summary>
        readonly Delay timer       = new Delay();
        /// <summary>
        /// Overwritten in processDevices before any use; a value of 0 there means close without
        /// waiting.
        /// </summary>
        private int  waitForCommandsDelay = 3000; // 3 seconds
        private int generalTimeout = 15000; // 15 seconds
        public Form1()
        {
          InitializeComponent();
          // This is a default foreground thread, so the process stays alive until its
          // generalTimeout sleep finishes, even after the form has closed.
          Thread timeoutThread = new Thread(new ParameterizedThreadStart(this.timeoutThread));
          timeoutThread.Start(generalTimeout);
        }

  void timeoutThread(Object data) {
    try {
      int timeout = (Int32)data;
      Delay.SimpleSleep(timeout);
      // Sleep calls Reset before it waits, so a WakeUp that arrives before Sleep begins is cleared
      // and only shortens a wait already in progress.
      timer.WakeUp();
    } catch(Exception) { }
  } // void timeoutThread(Object data)

  void processDevices() {
    // Reset to 0 so that models falling to the default case close without any wait.
    waitForCommandsDelay = 0;
    var discovery = new AFXDeviceDiscovery();
    discovery.Discover();
    var allDevices = discovery.AllDevices.Where(d => d.VID == AW_VID).ToList();
    if(!allDevices.Any()) { 
      Logger.Log("processDevices() no AW devices found");
      Close(); return;
    }
    // Because the list is sorted by DeviceType, when both a Mouse and a Keyboard device exist, the
    // one with the lower enum value is chosen, not the first one discovered.
    var chassisOrInternal = allDevices.OrderBy(x => x.DeviceType).FirstOrDefault(d => d.DeviceType == DeviceType.Mouse || d.DeviceType == DeviceType.Keyboard);
    if(chassisOrInternal == null) { 
      Logger.Log("processDevices() no AW chassis or internal keyboard found");
      Close(); return;
    }
    Logger.Log("processDevices() model:" + chassisOrInternal.Model);
    switch(chassisOrInternal.Model) {
        case "0x0005": //desktop
        case "0x0006": //desktop
        case "0x0007": //desktop
        case "0x0808": //desktop
        case "0x0901": //desktop
        case "0x0901_Upsell": //desktop
        case "0x0809": //desktop
        case "0x0809_Upsell": //desktop
        case "0x080A": //desktop
        case "0x080A_Upsell": //desktop
        case "0x080B": //desktop
        case "0x080B_Upsell": //desktop
            waitForCommandsDelay = 3000;
            DesktopsAnimationSetupManager.SaveAnimations(allDevices);
            break;
        case "0x0104":
        case "0x0205":
        case "0x0301":
        case "0x0302":
        case "0x0303":
        case "0x0401":
        case "0x0402":
        case "0x0403":
        case "0x0501":
        case "0x0502":
        case "0x0A01":
        case "0x0A02":
        case "0x0C01":
          waitForCommandsDelay = 8000;
          NotebooksAnimationSetupManager.SaveAnimations(allDevices);
          break;
        case "0x0601_G5StdKB":
        case "0x0601_G7StdKB":
        case "0x0701_StdKB":
        case "0x0B01_StdKB":
        case "0x0B02_StdKB":
        case "0x0C01_StdKB":
        case "0x0D01_StdKB":
        case "0x0A01_StdKB":
        case "0x0A02_StdKB":
          waitForCommandsDelay = 2000;
          NotebooksWithKBOnlyAnimationSetupManager.SaveAnimations(allDevices);
          break;
        default:
          break;
    } // switch(chassisOrInternal.Model) {
    
    if (this.waitForCommandsDelay > 0) {
      Logger.Log(string.Format("processDevices() waiting {0} ms", this.waitForCommandsDelay));
      // This blocks the UI thread; for example, a notebook model sleeps 8000 ms unless the timeout
      // thread wakes it first.
      this.timer.Sleep(this.waitForCommandsDelay);
    } // if (this.waitForCommandsDelay > 0) {
    Close();
  } // void processDevices()

        private void loaded(object sender, EventArgs e)
        {
            // BeginInvoke defers processDevices, and its Close, until after the Load handler has
            // returned.
            BeginInvoke(new MethodInvoker(processDevices));
        }
    }
}
