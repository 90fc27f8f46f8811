/*
 * Sets up lighting on notebooks whose only lighting is an internal keyboard. The first
 * Keyboard-typed device gets a default custom animation built from the preview sequences of its
 * spectrum animation. The first Mouse-typed device plays its AC sleep and static blue predefined
 * animations. Both device helpers fetch the device's animations and lighting manager themselves,
 * and return silently when any of these, or the requested ID, is missing.
 */
using System.Collections.Generic;
using System.Linq;
using AWCC.FX.Core.Code.Win32;
using AWCC.FX.Core.Code.Win32.Lighting;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Constant;
using AWCC.FX.Core.Lighting;
namespace ELCSetup.Classes
{
    public static partial class NotebooksWithKBOnlyAnimationSetupManager
    {
        public static void SaveAnimations(List<IDeviceManager> devices) {
            // A null list returns before anything else; a list with no Keyboard or Mouse device
            // still runs, and the helpers skip the missing device.
            if (devices == null) return;
            saveProfileAnimations(devices);
            var chassis = devices.FirstOrDefault(d => d.DeviceType == DeviceType.Mouse );
            var internalKeyboard = devices.FirstOrDefault(d => d.DeviceType == DeviceType.Keyboard);
            setDefaultAnimation(internalKeyboard, AnimationIDs.SPECTRUM_ID);
            
            // Merged across all devices by AnimationBuilder; this is null only when the list is
            // empty.
            IList<PredefinedAnimation> profileAnimations = AnimationBuilder.GetProfileAnimationData(devices);
            savePowerAnimation(profileAnimations, chassis, AnimationIDs.AC_SLEEP_MODE_ID);
            savePowerAnimation(profileAnimations, chassis, AnimationIDs.STATIC_DEFAULT_BLUE_ID);
        } // public static void SaveAnimations(List<IDeviceManager> devices) {

        private static void setDefaultAnimation(IDeviceManager device, uint animationID) {
            if (device == null) return;
            Result lightingResult = device.GetPredefinedAnimations(out var animations);
            if (lightingResult != Result.Ok || animations == null) return;
            var lightingManager = device.LightingManager;
            if (lightingManager == null) return;
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if (animation == null) return;
            var customAnimation = convertPredefinedAnimationToAnimation(animation);
            if (customAnimation == null) return;
            lightingManager.SetDefaultCustomAnimation(customAnimation);
        } // void setDefaultAnimation(IDeviceManager device, uint animationID)

        private static void savePowerAnimation(IList<PredefinedAnimation> animations, IDeviceManager device, uint animationID)
        {
            if (device == null) return;
            var lightingResult = device.GetPredefinedAnimations(out var deviceAnimations);
            if (lightingResult != Result.Ok || deviceAnimations == null) return;
            var lightingManager = device.LightingManager;
            if (lightingManager == null) return;
            // The ID is looked up in the list that this device reports itself, fetched just above.
            var animation = deviceAnimations.FirstOrDefault(a => a.ID == animationID);
            if (animation == null) return;
            lightingManager.PlayCustomizedPredifinedAnimation(animation);
        } // void savePowerAnimation(IList<PredefinedAnimation> animations, IDeviceManager device, uint animationID)

        private static Animation convertPredefinedAnimationToAnimation(PredefinedAnimation predefinedAnimation) {
            // No preview means there are no sequences to copy, so null is returned and
            // setDefaultAnimation writes no default.
            if (predefinedAnimation == null || predefinedAnimation.Preview == null) return null;
            // The Animation keeps the same ID and name, and its sequence list receives the preview
            // sequences in order; if Sequence is not a List<Sequence>, nothing is added.
            var converted = new Animation(predefinedAnimation.ID, predefinedAnimation.Name) { Sequence = new List<Sequence>() };
            (converted.Sequence as List<Sequence>)?.AddRange(predefinedAnimation.Preview);
            return converted;
        } // private static Animation convertPredefinedAnimationToAnimation(PredefinedAnimation predefinedAnimation)
    } // public static class NotebooksWithKBOnlyAnimationSetupManager
}
