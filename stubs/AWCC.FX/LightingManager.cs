// Stand-in for the AWCC.FX SDK and the Alienware lighting device (see README.md):
// the device writes each command it gets as one line to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Constant;
using AWCC.FX.Core.Lighting;

namespace AWCC.FX.Core.Code.Win32.Lighting
{
    public class LightingManager : ILightingManager, IErasableLightingManager
    {
        readonly IDeviceManager device;

        public LightingManager(IDeviceManager device) { this.device = device; }

        public Result EraseSPI() => write("EraseSPI");

        public Result SetDefaultPredefinedAnimation(PredefinedAnimation animation) =>
            write("SetDefaultPredefinedAnimation", animation.ID, animation.Name, animation.Preview, animation.Brightness);

        public Result SetDefaultCustomAnimation(Animation animation) =>
            write("SetDefaultCustomAnimation", animation.ID, animation.Name, animation.Sequence);

        public Result PlayCustomizedPredifinedAnimation(PredefinedAnimation animation) =>
            write("PlayCustomizedPredifinedAnimation", animation.ID, animation.Name, animation.Preview, animation.Brightness);

        public Result SetColorToMacroLED(uint color) => write("SetColorToMacroLED 0x" + color.ToString("X6"));

        Result write(string method, int id, string name, IList<Sequence> sequences, int? brightness = null)
        {
            var leds = (sequences ?? new List<Sequence>()).SelectMany(s => s.LEDs ?? new List<int>());
            return write(string.Format("{0} {1} {2}{3} LEDs:{4}", method, id, name,
                brightness == null ? "" : " brightness:" + brightness, string.Join(",", leds)));
        }

        Result write(string command)
        {
            Console.WriteLine("{0} {1} {2}: {3}", device.VID, device.Model, device.DeviceType, command);
            return Result.Ok;
        }
    }
}
