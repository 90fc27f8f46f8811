// Stand-in for the AWCC.FX SDK and the Alienware lighting device (see README.md):
// the devices attached to this machine are read from the JSON file that AWCC_FX_DEVICES names.
using System;
using System.Collections.Generic;
using System.IO;
using AWCC.FX.Core.Code.Win32.Lighting;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Constant;
using AWCC.FX.Core.Lighting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AWCC.FX.DeviceDiscovery.Win32.Classes
{
    public class AFXDeviceDiscovery
    {
        public List<IDeviceManager> AllDevices { get; } = new List<IDeviceManager>();

        public void Discover()
        {
            AllDevices.Clear();
            var file = Environment.GetEnvironmentVariable("AWCC_FX_DEVICES");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            AllDevices.AddRange(JsonConvert.DeserializeObject<List<DescribedDevice>>(File.ReadAllText(file)));
        }

        class DescribedDevice : IDeviceManager
        {
            public string VID { get; set; }
            public string Model { get; set; }
            public DeviceType DeviceType { get; set; }
            public MacroModeProvider MacroModeProvider { get; set; }
            public JArray Animations { get; set; }
            public ILightingManager LightingManager => new LightingManager(this);

            // new objects at every call, as a read from the device would give
            public Result GetPredefinedAnimations(out IList<PredefinedAnimation> animations)
            {
                animations = Animations?.ToObject<List<PredefinedAnimation>>() ?? new List<PredefinedAnimation>();
                return Result.Ok;
            }
        }
    }
}
