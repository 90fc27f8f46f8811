/*
 * Writes the desktop lighting setup through the lighting manager of the first Mouse-typed device,
 * using that device's own predefined animations. The steps run in a fixed order: erase SPI when
 * the manager supports it, write a copy of the spectrum animation named BOOTUP, write the static
 * blue animation as the default, then play the customized AC sleep animation. A missing device,
 * manager or animation list stops all the work, while a missing ID skips only its own step.
 */
using System.Collections.Generic;
using System.Linq;
using AWCC.FX.Core.Code.Win32;
using AWCC.FX.Core.Code.Win32.Lighting;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Constant;
using AWCC.FX.Core.Lighting;
using System.Threading;
namespace ELCSetup.Classes
{
    public static class DesktopsAnimationSetupManager
    {
        public static void SaveAnimations(List<IDeviceManager> devices) {
            var chassis = devices.FirstOrDefault(d => d.DeviceType == DeviceType.Mouse);
            var lightingManager = chassis?.LightingManager;
            // With no Mouse-typed device, or no lighting manager on it, nothing is written.
            if (lightingManager == null) return;
            Result lightingResult = chassis.GetPredefinedAnimations(out var animations);
            if (lightingResult != Result.Ok || animations == null) return;
            // The as cast yields null for a manager that is not an IErasableLightingManager;
            // eraseSPI then returns without erasing or waiting.
            eraseSPI(lightingManager as IErasableLightingManager);
            setStartupAnimation(animations, lightingManager, AnimationIDs.SPECTRUM_ID);
            setDefaultAnimation(animations, lightingManager, AnimationIDs.STATIC_DEFAULT_BLUE_ID);
            savePowerAnimation(animations, lightingManager, AnimationIDs.AC_SLEEP_MODE_ID);
        } // public static void SaveAnimations(List<IDeviceManager> devices) {

        private static void eraseSPI(IErasableLightingManager lightingManager)
        {
            if (lightingManager == null) return;
            lightingManager.EraseSPI();
            // This blocks the calling thread, here the UI thread, for a fixed 5000 ms before any
            // animation is written.
            Thread.Sleep(5000); // erase SPI can take up to 3.5 seconds on some boards
        } // private static void eraseSPI(IErasableLightingManager lightingManager)

        private static void setStartupAnimation(
            IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if (animation == null) return;
            // The copy keeps the ID, capabilities, direction, angle, preview, brightness, duration
            // and tempo, but not the colors, LEDs or PlayOnEvent.
            var bootAnimation = new PredefinedAnimation(animation.ID, "BOOTUP", animation.Capabilities, animation.Direction, animation.Angle, animation.Preview)
            {
                Brightness = animation.Brightness,
                Duration = animation.Duration,
                Tempo = animation.Tempo
            };
            lightingManager.SetDefaultPredefinedAnimation(bootAnimation);
        } // void setStartupAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)

        private static void setDefaultAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if (animation != null) lightingManager.SetDefaultPredefinedAnimation(animation);
        } // void setDefaultAnimation (IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)

        private static void savePowerAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            // The power animation is sent with PlayCustomizedPredifinedAnimation, not with a Set
            // call like the two steps before it.
            if (animation != null) lightingManager.PlayCustomizedPredifinedAnimation(animation);
        } // void savePowerAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)

    } // class DesktopsAnimationSetupManager
}
