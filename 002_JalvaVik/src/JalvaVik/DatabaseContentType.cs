/*
 * Distinguishes configuration databases, zero and so the default, from logging databases.
 */
namespace JalvaVik {
    public enum DatabaseContentType {
        Logging = 1,
        Configuration = 0,
    }
}
