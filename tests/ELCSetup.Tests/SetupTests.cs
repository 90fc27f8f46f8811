/*
 * These tests run ELCSetup's setup steps against the AWCC.FX stub devices and check what the
 * devices were told. describe writes the device descriptions to a fixed temp file, points
 * AWCC_FX_DEVICES at it and runs discovery. run captures the command lines the stub devices print,
 * plus whatever the step appended to ELCSetup.log. Tests use either start, which runs the whole
 * form, or call one setup manager directly with the list from describe. Each assertion compares
 * exact command lines, so their order and formatting matter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AWCC.FX.Core.Common;
using AWCC.FX.DeviceDiscovery.Win32.Classes;
using ELCSetup.Classes;
using Xunit;

namespace ELCSetup.Tests
{
    // Devices are described to the AWCC.FX stand-in through AWCC_FX_DEVICES; what they got is read from standard output.
    // One class, so these tests share one collection and never swap Console's output at the same time.
    public class SetupTests
    {
        /// <summary>
        /// run reads the log before and after a step, so the log accumulates across tests and must
        /// only grow; if it shrank below the recorded length, Substring would throw.
        /// </summary>
        static readonly string logFile = Path.Combine(Path.GetTempPath(), "ELCSetup.log");

        /// <summary>
        /// The doubled braces are literal JSON braces in string.Format. For example, animation(8,
        /// "1,2", false) gives {"ID":8,"Name":"A8","Brightness":50,"LEDs":[1,2]}. Without a
        /// preview, the deserialised PredefinedAnimation has a null Preview.
        /// </summary>
        static string animation(int id, string leds, bool preview) => string.Format(
            "{{\"ID\":{0},\"Name\":\"A{0}\",{2}\"Brightness\":50,\"LEDs\":[{1}]}}",
            id, leds, preview ? string.Format("\"Preview\":[{{\"LEDs\":[{0}],\"Actions\":[{{\"Brightness\":50}}]}}],", leds) : "");

        /// <summary>
        /// DeviceType is written as its enum name, which Newtonsoft maps back to the enum. The
        /// colour is written in decimal, so 0xFF0000 is stored as 16711680. Every ID gets an
        /// animation with the same LEDs.
        /// </summary>
        static string device(string model, string type, uint color, string leds, int[] ids, string vid = "0x187C", bool preview = true) => string.Format(
            "{{\"VID\":\"{0}\",\"Model\":\"{1}\",\"DeviceType\":\"{2}\",\"MacroModeProvider\":{{\"Colors\":[{3}]}},\"Animations\":[{4}]}}",
            vid, model, type, color, string.Join(",", ids.Select(id => animation(id, leds, preview))));

        static readonly int[] notebookIDs = { 8, 19, 91, 92, 93, 94, 95, 96 };

        /// <summary>
        /// Each call overwrites the same file and sets the variable for the whole process. Lists
        /// returned by earlier calls stay as they were.
        /// </summary>
        static List<IDeviceManager> describe(params string[] devices)
        {
            var file = Path.Combine(Path.GetTempPath(), "ELCSetup.Tests.devices.json");
            File.WriteAllText(file, "[" + string.Join(",", devices) + "]");
            Environment.SetEnvironmentVariable("AWCC_FX_DEVICES", file);
            var discovery = new AFXDeviceDiscovery();
            discovery.Discover();
            return discovery.AllDevices;
        }

        // runs the step; returns the lines that the devices wrote, and what the step added to ELCSetup.log
        static string[] run(Action step, out string log)
        {
            // A missing log counts as length 0, so the whole file written by the step is returned.
            var logged = File.Exists(logFile) ? File.ReadAllText(logFile).Length : 0;
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            // The finally block restores the console even when the step throws, so later tests do
            // not write into a dead StringWriter.
            try { step(); } finally { Console.SetOut(console); }
            log = File.Exists(logFile) ? File.ReadAllText(logFile).Substring(logged) : "";
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        // as Program.Main starts it
        static string[] start(out string log) => run(() => Application.Run(new Form1()), out log);

        /// <summary>
        /// The first case has no device with the expected VID. The second has that VID but a model
        /// the app does not handle: the log names the model, and no wait is logged.
        /// </summary>
        [Fact]
        public void Start_without_an_AW_device_or_with_an_unknown_model_saves_nothing()
        {
            describe(device("0x0104", "Mouse", 1, "1", notebookIDs, vid: "0x1234"));
            Assert.Empty(start(out var log));
            Assert.Contains("processDevices() no AW devices found", log);

            describe(device("0x0999", "Mouse", 1, "1", notebookIDs));
            Assert.Empty(start(out log));
            Assert.Contains("processDevices() model:0x0999", log);
            Assert.DoesNotContain("waiting", log);
        }

        [Fact]
        public void Desktop_setup_saves_the_chassis_animations()
        {
            // A desktop has only the chassis. Its animations are saved with its own brightness of
            // 50, and animation 8 is renamed BOOTUP.
            describe(device("0x0005", "Mouse", 1, "1,2", new[] { 8, 19, 91 }));
            var lines = start(out var log);
            Assert.Equal(new[] {
                "0x187C 0x0005 Mouse: EraseSPI",
                "0x187C 0x0005 Mouse: SetDefaultPredefinedAnimation 8 BOOTUP brightness:50 LEDs:1,2",
                "0x187C 0x0005 Mouse: SetDefaultPredefinedAnimation 19 A19 brightness:50 LEDs:1,2",
                "0x187C 0x0005 Mouse: PlayCustomizedPredifinedAnimation 91 A91 brightness:50 LEDs:1,2" }, lines);
            Assert.Contains("waiting 3000 ms", log);
        }

        [Fact]
        public void Notebook_setup_saves_the_merged_profile_on_the_keyboard()
        {
            // The two devices' LEDs are merged into one profile, and every command goes to the
            // keyboard. The mouse's colour 0xFF0000, not the keyboard's, reaches the macro LED.
            // That LED prints with six hex digits.
            describe(device("0x0104", "Mouse", 0xFF0000, "1,2", notebookIDs), device("0x0104", "Keyboard", 0xFF, "3", notebookIDs));
            var lines = start(out var log);
            var expected = new List<string> {
                "EraseSPI",
                "SetDefaultPredefinedAnimation 8 BOOTUP brightness:100 LEDs:1,2,3",
                "SetDefaultCustomAnimation 19 A19 LEDs:1,2,3" };
            // IDs 91 to 96 keep only the mouse's LEDs 1,2 but take the merged brightness of 100.
            expected.AddRange(notebookIDs.Skip(2).Select(id => string.Format("PlayCustomizedPredifinedAnimation {0} A{0} brightness:100 LEDs:1,2", id)));
            expected.Add("SetColorToMacroLED 0xFF0000");
            Assert.Equal(expected.Select(l => "0x187C 0x0104 Keyboard: " + l), lines);
            Assert.Contains("waiting 8000 ms", log);
        }

        [Fact]
        public void Notebook_setup_logs_a_missing_power_animation_and_saves_the_rest()
        {
            var ids = notebookIDs.Where(id => id != 93).ToArray();
            var devices = describe(device("0x0104", "Mouse", 0xFF0000, "1", ids), device("0x0104", "Keyboard", 0xFF, "2", ids));
            // Calling the manager directly skips the form, so no wait applies.
            var lines = run(() => NotebooksAnimationSetupManager.SaveAnimations(devices), out var log);
            Assert.Contains("savePowerAnimation() power animationID:93 not found", log);
            // In a line such as "0x187C 0x0104 Keyboard: PlayCustomizedPredifinedAnimation 91 A91
            // ...", splitting on spaces puts the ID at index 4.
            Assert.Equal(new[] { 91, 92, 94, 95, 96 }, lines.Where(l => l.Contains("PlayCustomized")).Select(l => int.Parse(l.Split(' ')[4])));
            Assert.EndsWith("SetColorToMacroLED 0xFF0000", lines.Last());
        }

        [Fact]
        public void Notebook_with_standard_keyboard_saves_the_profile_then_its_own_animations()
        {
            // A standard keyboard gets no EraseSPI. The keyboard takes the profile, its own colour
            // 0xFF (printed 0x0000FF) and its own animation 8. The mouse then plays 91 before 19
            // at brightness 50.
            describe(device("0x0601_G5StdKB", "Mouse", 0xFF0000, "1", notebookIDs), device("0x0601_G5StdKB", "Keyboard", 0xFF, "2", notebookIDs));
            var lines = start(out var log);
            Assert.Equal(new[] {
                "0x187C 0x0601_G5StdKB Keyboard: SetDefaultPredefinedAnimation 8 BOOTUP brightness:100 LEDs:1,2",
                "0x187C 0x0601_G5StdKB Keyboard: SetDefaultCustomAnimation 19 A19 LEDs:1,2",
                "0x187C 0x0601_G5StdKB Keyboard: SetColorToMacroLED 0x0000FF",
                "0x187C 0x0601_G5StdKB Keyboard: SetDefaultCustomAnimation 8 A8 LEDs:2",
                "0x187C 0x0601_G5StdKB Mouse: PlayCustomizedPredifinedAnimation 91 A91 brightness:50 LEDs:1",
                "0x187C 0x0601_G5StdKB Mouse: PlayCustomizedPredifinedAnimation 19 A19 brightness:50 LEDs:1" }, lines);
            Assert.Contains("waiting 2000 ms", log);

            // without a chassis, or without a keyboard, it saves on the device that it has
            var devices = describe(device("0x0601_G5StdKB", "Keyboard", 0xFF, "2", notebookIDs));
            lines = run(() => NotebooksWithKBOnlyAnimationSetupManager.SaveAnimations(devices), out log);
            Assert.Equal("0x187C 0x0601_G5StdKB Keyboard: SetDefaultCustomAnimation 8 A8 LEDs:2", lines.Last());
            devices = describe(device("0x0601_G5StdKB", "Mouse", 0xFF0000, "1", notebookIDs));
            lines = run(() => NotebooksWithKBOnlyAnimationSetupManager.SaveAnimations(devices), out log);
            // With only the mouse, exactly two plays are written, 91 then 19.
            Assert.Equal(new[] { "91", "19" }, lines.Select(l => l.Split(' ')[4]));
        }

        [Fact]
        public void AnimationBuilder_merges_LEDs_across_devices_but_not_power_animations()
        {
            var merged = AnimationBuilder.GetProfileAnimationData(describe(
                device("0x0104", "Mouse", 1, "4,1", new[] { 8, 91 }), device("0x0104", "Keyboard", 1, "2", new[] { 8, 91 })));
            // Animation 8 concatenates the LEDs in device order (4,1 then 2), while its preview
            // LEDs come out sorted. Brightness is set to 100 at both levels. Animation 91 keeps
            // only the first device's preview LEDs, in their given order.
            var spectrum = merged.Single(a => a.ID == 8);
            Assert.Equal(new[] { 4, 1, 2 }, spectrum.LEDs);
            Assert.Equal(new[] { 1, 2, 4 }, spectrum.Preview.Single().LEDs);
            Assert.Equal(100, spectrum.Brightness);
            Assert.Equal(100, spectrum.Preview.Single().Actions.Single().Brightness);
            Assert.Equal(new[] { 4, 1 }, merged.Single(a => a.ID == 91).Preview.Single().LEDs);
            Assert.Null(AnimationBuilder.GetProfileAnimationData(new List<IDeviceManager>()));

            // a device's animation without a preview, first or second
            spectrum = AnimationBuilder.GetProfileAnimationData(describe(
                device("0x0104", "Mouse", 1, "4", new[] { 8 }, preview: false), device("0x0104", "Keyboard", 1, "2", new[] { 8 }))).Single();
            // If the first device has no preview, the merged preview stays null, yet the
            // brightness is still raised to 100.
            Assert.Null(spectrum.Preview);
            Assert.Equal(100, spectrum.Brightness);
            spectrum = AnimationBuilder.GetProfileAnimationData(describe(
                device("0x0104", "Mouse", 1, "4", new[] { 8 }), device("0x0104", "Keyboard", 1, "2", new[] { 8 }, preview: false))).Single();
            // If only the second device lacks a preview, its LEDs still join the animation's LEDs,
            // but the preview keeps only the first device's LED 4.
            Assert.Equal(new[] { 4, 2 }, spectrum.LEDs);
            Assert.Equal(new[] { 4 }, spectrum.Preview.Single().LEDs);
        }
    }
}
