/*
 * Chooses growth in megabytes, the zero default, or as a percentage.
 */
namespace JalvaVik {
    public enum FileGrowthMode {
        Percentage = 1,
        Megabytes = 0,
    }
}
