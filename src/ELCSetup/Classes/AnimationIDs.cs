/*
 * Numeric IDs of predefined lighting animations; the setup managers look these up in a device's
 * animation list, and AnimationBuilder uses them to choose which entries are left unmerged.
 */
namespace ELCSetup.Classes {
  public class AnimationIDs {
    public const uint SPECTRUM_ID = 8;
    public const uint RAINBOW_WAVE_ID = 16;
    public const uint STATIC_DEFAULT_BLUE_ID = 19;
    public const uint MORPH = 1;
    public const uint PULSE = 2;
    public const uint COLOR = 4;
    public const uint AC_SLEEP_MODE_ID = 91;
    public const uint AC_FULLY_CHARGE_MODE_ID = 92;
    public const uint AC_CHARGING_MODE_ID = 93;
    public const uint DC_SLEEP_MODE_ID = 94;
    public const uint DC_WORKING_MODE_ID = 95;
    public const uint DC_LOW_BATTERY_STATE_ID = 96;
  }
}
