/*
 * Relates a database version: OK is zero and the default, Unknown is -1.
 */
namespace JalvaVik {
    public enum DatabaseVersionStatus {
        TooNew = 2,
        Older = 1,
        OK = 0,
        Unknown = -1,
    }
}
