/*
 * Sets up keyboard lighting from profile animation data: saveProfileAnimations fetches that data,
 * finds the internal keyboard's lighting manager, then stores a startup animation, a default
 * custom animation and a macro LED color on it, in that order. Each helper returns quietly when
 * its input or match is missing, so a missing piece skips only its own step.
 */
using System.Collections.Generic;
using System.Linq;
using AWCC.FX.Core.Code.Win32.Lighting;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Lighting;

namespace ELCSetup.Classes
{
    public static partial class NotebooksWithKBOnlyAnimationSetupManager
    {
        private static void saveProfileAnimations(List<IDeviceManager> devices)
        {
            IList<PredefinedAnimation> profileAnimationData = AnimationBuilder.GetProfileAnimationData(devices);

            if(profileAnimationData == null || !profileAnimationData.Any())
                return;

            // The first device typed as Keyboard is used; with no such device, lightingManager is
            // null and nothing is stored.
            var internalKeyboard = devices.FirstOrDefault(d => d.DeviceType == AWCC.FX.Core.Constant.DeviceType.Keyboard);
            var lightingManager = internalKeyboard?.LightingManager;

            if (lightingManager == null)
                return;

            // A requested ID absent from the list skips only that step; the other two still run.
            setStartupAnimation(profileAnimationData, lightingManager, AnimationIDs.SPECTRUM_ID);
            setDefaultAnimation(profileAnimationData, lightingManager, AnimationIDs.STATIC_DEFAULT_BLUE_ID);
            saveMacroColors(AnimationBuilder.GetProfileMacroColorData(internalKeyboard), lightingManager);
        }

        #region Private Methods

        private static void saveMacroColors(uint[] colors, ILightingManager lightingManager)
        {
            // Only colors[0] is applied, and only when the manager is the concrete
            // LightingManager; other implementations get no macro color.
            if (lightingManager == null || colors == null || colors.Length == 0)
                return;

            (lightingManager as LightingManager)?.SetColorToMacroLED(colors[0]);
        }

        private static void setStartupAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            var animation = animations.FirstOrDefault(a => a.ID == animationID);

            if (animation == null)
                return;

            // The boot copy keeps the source's ID and settings but takes the name "BOOTUP";
            // Brightness, Duration and Tempo are copied through the initializer.
            var bootAnimation = new PredefinedAnimation(animation.ID, "BOOTUP", animation.Capabilities, animation.Direction, animation.Angle, animation.Preview)
            {
                Brightness = animation.Brightness,
                Duration = animation.Duration,
                Tempo = animation.Tempo
            };

            lightingManager.SetDefaultPredefinedAnimation(bootAnimation);
        }

        private static void setDefaultAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            var predefinedAnimation = animations.FirstOrDefault(a => a.ID == animationID);

            if (predefinedAnimation == null)
                return;

            var animation = convertPredefinedAnimationToAnimation(predefinedAnimation);

            // A null conversion result leaves the default custom animation unset.
            if (animation == null)
                return;

            lightingManager.SetDefaultCustomAnimation(animation);
        }

        #endregion Private Methods
    }
}
