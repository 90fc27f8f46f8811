/*
 * Combines the predefined animations reported by several devices into one list with one entry per
 * animation ID. The first device that reports an ID supplies a new PredefinedAnimation built from
 * its properties. Later devices with the same ID add their LEDs and preview data to that entry,
 * except for IDs that isCommonAnimation accepts and entries without a preview. Each entry that is
 * created or merged is then forced to brightness 100, including every preview action.
 * GetProfileMacroColorData returns a device's macro colors, or null when the device or its
 * MacroModeProvider is null.
 */
using System.Collections.Generic;
using System.Linq;
using AWCC.FX.Core.Common;
using AWCC.FX.Core.Lighting;
namespace ELCSetup.Classes
{
    public static class AnimationBuilder
    {
        public static IList<PredefinedAnimation> GetProfileAnimationData(IList<IDeviceManager> connectedDevices)
        {
            // Null or empty input returns null, not an empty list; a non-empty input whose devices
            // report no animations yields an empty list.
            if (connectedDevices == null || connectedDevices.Count == 0) return null;


            var mergedPredefinedAnimations =
                new List<PredefinedAnimation>();

            // Device order matters: the first device to report an ID decides that entry's name,
            // capabilities, colors and the other copied properties.
            foreach (var device in connectedDevices)
                buildAnimationInfo(ref mergedPredefinedAnimations, device);

            return mergedPredefinedAnimations;
        }

        public static uint[] GetProfileMacroColorData(IDeviceManager device) => device?.MacroModeProvider?.Colors;

        #region buildAnimationInfo
        private static void buildAnimationInfo(ref List<PredefinedAnimation> mergedPredefinedAnimations, IDeviceManager device)
        {
            if (mergedPredefinedAnimations == null || device == null) return;

            device.GetPredefinedAnimations(out var originalPredefinedAnimations);

            if (originalPredefinedAnimations == null || !originalPredefinedAnimations.Any()) return;

            foreach (var originalPredefinedAnimation in originalPredefinedAnimations)
            {
                // This is a linear search by ID over a list mutated in place, so later devices see
                // the entries that earlier devices added.
                var mergedPredefinedAnimation = mergedPredefinedAnimations.FirstOrDefault(a =>
                    a.ID == originalPredefinedAnimation.ID);

                if (mergedPredefinedAnimation == null)
                {
                    // forward all available properties
                    mergedPredefinedAnimation = new PredefinedAnimation(originalPredefinedAnimation.ID,
                        originalPredefinedAnimation.Name, originalPredefinedAnimation.Capabilities,
                        originalPredefinedAnimation.Direction, originalPredefinedAnimation.Angle,
                        originalPredefinedAnimation.Preview)
                    {
                        Colors = originalPredefinedAnimation.Colors,
                        Brightness = originalPredefinedAnimation.Brightness,
                        Duration = originalPredefinedAnimation.Duration,
                        Tempo = originalPredefinedAnimation.Tempo,
                        LEDs = originalPredefinedAnimation.LEDs,
                        PlayOnEvent = originalPredefinedAnimation.PlayOnEvent
                    };

                    mergedPredefinedAnimations.Add(mergedPredefinedAnimation);
                }
                else
                {
                    // The continue also skips the brightness loop below, so these entries keep the
                    // 100 that was set when they were first added.
                    if (isCommonAnimation(mergedPredefinedAnimation.ID) || mergedPredefinedAnimation.Preview == null)
                        continue;

                    // merge LEDs
                    (mergedPredefinedAnimation.LEDs as List<int>)?.AddRange(originalPredefinedAnimation.LEDs);

                    // merge preview LEDs
                    if (mergedPredefinedAnimation.Preview.Count == 1 && originalPredefinedAnimation.Preview?.Count > 0)
                    {
                        (mergedPredefinedAnimation.Preview[0].LEDs as List<int>)?.AddRange(originalPredefinedAnimation.Preview[0].LEDs);
                        // Appended LEDs are re-sorted without removing duplicates: [4,2] plus
                        // [3,2] becomes [2,2,3,4]. The AddRange only runs when LEDs is a
                        // List<int>, but the sort runs either way.
                        mergedPredefinedAnimation.Preview[0].LEDs =
                            mergedPredefinedAnimation.Preview[0].LEDs?.OrderBy(x => x)?.ToList();
                    }
                    else
                    {
                        (mergedPredefinedAnimation.Preview as List<Sequence>)?.AddRange(originalPredefinedAnimation
                            .Preview ?? Enumerable.Empty<Sequence>());
                    }
                }

                // waves always at 100% brightness
                mergedPredefinedAnimation.Brightness = 100;
                // Brightness is set on every action of every preview sequence, including sequences
                // appended from other devices.
                foreach (var seq in mergedPredefinedAnimation.Preview ?? Enumerable.Empty<Sequence>())
                    foreach (var act in seq.Actions)
                        act.Brightness = 100;
            } // foreach (var originalPredefinedAnimation in originalPredefinedAnimations)
        }
        // BIOS animations are not merged:
        private static bool isCommonAnimation(int id)
        {
            // Besides the six AC/DC power-state IDs, MORPH, PULSE and COLOR entries also stay as
            // the first device reported them.
            return id == AnimationIDs.AC_SLEEP_MODE_ID ||
                   id == AnimationIDs.AC_FULLY_CHARGE_MODE_ID ||
                   id == AnimationIDs.AC_CHARGING_MODE_ID ||
                   id == AnimationIDs.DC_LOW_BATTERY_STATE_ID ||
                   id == AnimationIDs.DC_SLEEP_MODE_ID ||
                   id == AnimationIDs.DC_WORKING_MODE_ID ||
                   id == AnimationIDs.MORPH ||
                   id == AnimationIDs.PULSE ||
                   id == AnimationIDs.COLOR;
        }
        #endregion // void buildAnimationInfo
    } // class AnimationBuilder

}
