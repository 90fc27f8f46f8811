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
  /// <summary>
  /// Writes animations merged from all devices to the internal keyboard's lighting manager. The
  /// chassis manager is used only when there is no keyboard manager.
  /// </summary>
  public static class NotebooksAnimationSetupManager
    {
        public static void SaveAnimations(List<IDeviceManager> devices) {
            Logger.Log("NotebooksAnimationSetupManager.SaveAnimations() starting ...");
            // Null for an empty device list, which is why the check below tests for null as well
            // as empty.
            IList<PredefinedAnimation> profileAnimations = AnimationBuilder.GetProfileAnimationData(devices);

            if (profileAnimations == null || !profileAnimations.Any()) {
                Logger.Log("NotebooksAnimationSetupManager.SaveAnimations() no profile animation data found");
                return;
            }

            var chassis      = devices.FirstOrDefault(d => d.DeviceType == DeviceType.Mouse     );
            var internalKB   = devices.FirstOrDefault(d => d.DeviceType == DeviceType.Keyboard  );
            var lightingManager = internalKB?.LightingManager ?? chassis?.LightingManager;
            if (lightingManager == null)
            {
                Logger.Log("NotebooksAnimationSetupManager.SaveAnimations() no chassis or internal keyboard found");
                return;
            }

            Logger.Log("NotebooksAnimationSetupManager.SaveAnimations() erasing SPI");
            // The erase comes before all writes so the saved animations replace the old ones. The
            // pause inside eraseSPI gives the erase time to finish.
            eraseSPI(lightingManager as IErasableLightingManager);

            // Saves the startup animation, then the default, then all six power animations. A
            // missing ID is logged and skipped, and the remaining steps still run.
            setStartupAnimation(profileAnimations, lightingManager, AnimationIDs.SPECTRUM_ID);
            setDefaultAnimation(profileAnimations, lightingManager, AnimationIDs.STATIC_DEFAULT_BLUE_ID);
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.AC_SLEEP_MODE_ID    );
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.AC_FULLY_CHARGE_MODE_ID);
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.AC_CHARGING_MODE_ID    );
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.DC_SLEEP_MODE_ID      );
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.DC_WORKING_MODE_ID    );
            savePowerAnimation (profileAnimations, lightingManager, AnimationIDs.DC_LOW_BATTERY_STATE_ID);
            Logger.Log("NotebooksAnimationSetupManager.SaveAnimations() default aimations saved");

            // Macro colors always come from the chassis, even when the keyboard manager received
            // the animations.
            if(chassis != null) saveMacroColors(AnimationBuilder.GetProfileMacroColorData(chassis), lightingManager);
        } // public static void SaveAnimations(List<IDeviceManager> devices) {

  #region M18x R2, etc.
        private static void eraseSPI(IErasableLightingManager lightingManager)
        {
            if (lightingManager == null) return;
            lightingManager.EraseSPI();
            Thread.Sleep(5000); // erase SPI can take up to 3.5 seconds on some boards
        } // private static void eraseSPI(IErasableLightingManager lightingManager)

        private static void saveMacroColors(uint[] colors, ILightingManager lightingManager) {
          // Only the first color is written, and only when the manager is the concrete
          // LightingManager.
          if (lightingManager == null || colors == null || colors.Length == 0) return;

          (lightingManager as LightingManager)?.SetColorToMacroLED(colors[0]);
        } // private static void saveMacroColors(uint[] colors)
  #endregion // M18x R2, etc.

        private static void setStartupAnimation(
            IList<PredefinedAnimation> animations,
            ILightingManager lightingManager, uint animationID)
        {
            Logger.Log("NotebooksAnimationSetupManager.setStartupAnimation() begin");
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if (animation == null)
            {
                Logger.Log("NotebooksAnimationSetupManager.setStartupAnimation() bootup animation not found");
                return;
            }
            // The copy keeps the source ID but is named "BOOTUP". Only brightness, duration and
            // tempo are carried over besides the constructor fields.
            var bootAnimation = new PredefinedAnimation(animation.ID, "BOOTUP", animation.Capabilities, animation.Direction, animation.Angle, animation.Preview)
            {
                Brightness = animation.Brightness,
                Duration   = animation.Duration,
                Tempo      = animation.Tempo
            };
            var result = lightingManager.SetDefaultPredefinedAnimation(bootAnimation);
            Logger.Log(string.Format("NotebooksAnimationSetupManager.setStartupAnimation() end {0}", result));
        } // void setStartupAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)

        private static void setDefaultAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {	
            Logger.Log("NotebooksAnimationSetupManager.setDefaultAnimation() begin");
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if (animation == null)
            {
                Logger.Log(string.Format("NotebooksAnimationSetupManager.setDefaultAnimation() animationID:{0} not found", animationID));
                return;
            }
            // The default is stored as a custom animation built from the preview sequences, not as
            // the predefined animation itself.
            var defAnimation =  convertPredefinedAnimationToAnimation(animation);
            if (defAnimation == null)
            {
                Logger.Log(string.Format("NotebooksAnimationSetupManager.setDefaultAnimation() convert animationID:{0} failed", animationID));
                return;
            }
            var result = lightingManager.SetDefaultCustomAnimation(defAnimation);
            Logger.Log(string.Format("NotebooksAnimationSetupManager.setDefaultAnimation() end {0}", result));
        } // void setDefaultAnimation (IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)

        private static void savePowerAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        {
            Logger.Log("NotebooksAnimationSetupManager.savePowerAnimation() begin");
            // Stays InvalidArguments, and is logged as such, when the ID is not in the list.
            var result = Result.InvalidArguments;
            var animation = animations.FirstOrDefault(a => a.ID == animationID);
            if(animation != null) result = lightingManager.PlayCustomizedPredifinedAnimation(animation);
            else Logger.Log(string.Format("NotebooksAnimationSetupManager.savePowerAnimation() power animationID:{0} not found", animationID));
            Logger.Log(string.Format("NotebooksAnimationSetupManager.savePowerAnimation() end {0}", result));
        } // void savePowerAnimation(IList<PredefinedAnimation> animations, ILightingManager lightingManager, uint animationID)
        
        private static Animation convertPredefinedAnimationToAnimation(PredefinedAnimation predefinedAnimation) {
            // Power animations and animations without a preview yield null, so they never become
            // the default.
            if (predefinedAnimation?.Preview == null || isPowerAnimation(predefinedAnimation.ID)) return null;
            var converted = new Animation(predefinedAnimation.ID, predefinedAnimation.Name) { Sequence = new List<Sequence>() };
            (converted.Sequence as List<Sequence>)?.AddRange(predefinedAnimation.Preview);
            return converted;
        } // private static Animation convertPredefinedAnimationToAnimation(PredefinedAnimation predefinedAnimation)

        private static bool isPowerAnimation(int id)
        {
            return id == AnimationIDs.AC_SLEEP_MODE_ID       ||
                   id == AnimationIDs.AC_FULLY_CHARGE_MODE_ID      ||
                   id == AnimationIDs.AC_CHARGING_MODE_ID    ||
                   id == AnimationIDs.DC_LOW_BATTERY_STATE_ID       ||
                   id == AnimationIDs.DC_SLEEP_MODE_ID       ||
                   id == AnimationIDs.DC_WORKING_MODE_ID;
        }
    } // public static class NotebooksAnimationSetupManager
}
