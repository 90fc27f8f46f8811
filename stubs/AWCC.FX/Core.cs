// Stand-in for the AWCC.FX SDK and the Alienware lighting device (see README.md):
// the types that ELCSetup calls, written from its callers.
using System.Collections.Generic;
using AWCC.FX.Core.Constant;
using AWCC.FX.Core.Lighting;

namespace AWCC.FX.Core.Constant
{
    // Mouse is the chassis; it sorts before the internal keyboard.
    public enum DeviceType { Mouse, Keyboard }

    public enum Result { Ok, InvalidArguments }
}

namespace AWCC.FX.Core.Common
{
    public interface IDeviceManager
    {
        string VID { get; }
        string Model { get; }
        DeviceType DeviceType { get; }
        ILightingManager LightingManager { get; }
        MacroModeProvider MacroModeProvider { get; }
        Result GetPredefinedAnimations(out IList<PredefinedAnimation> animations);
    }

    public class MacroModeProvider
    {
        public uint[] Colors { get; set; }
    }
}

namespace AWCC.FX.Core.Lighting
{
    public interface ILightingManager
    {
        Result SetDefaultPredefinedAnimation(PredefinedAnimation animation);
        Result SetDefaultCustomAnimation(Animation animation);
        Result PlayCustomizedPredifinedAnimation(PredefinedAnimation animation);
    }

    public interface IErasableLightingManager
    {
        Result EraseSPI();
    }

    public class PredefinedAnimation
    {
        public PredefinedAnimation(int id, string name, int capabilities, int direction, int angle, IList<Sequence> preview)
        {
            ID = id; Name = name; Capabilities = capabilities; Direction = direction; Angle = angle; Preview = preview;
        }

        public int ID { get; }
        public string Name { get; }
        public int Capabilities { get; }
        public int Direction { get; }
        public int Angle { get; }
        public IList<Sequence> Preview { get; }
        public uint[] Colors { get; set; }
        public int Brightness { get; set; }
        public int Duration { get; set; }
        public int Tempo { get; set; }
        public IList<int> LEDs { get; set; }
        public int PlayOnEvent { get; set; }
    }

    public class Animation
    {
        public Animation(int id, string name) { ID = id; Name = name; }

        public int ID { get; }
        public string Name { get; }
        public IList<Sequence> Sequence { get; set; }
    }

    public class Sequence
    {
        public IList<int> LEDs { get; set; }
        public IList<SequenceAction> Actions { get; set; }
    }

    public class SequenceAction
    {
        public int Brightness { get; set; }
    }
}
