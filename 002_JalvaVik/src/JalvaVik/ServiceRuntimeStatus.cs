/*
 * Running is zero, so an unset value reads as Running, not Unknown.
 */
namespace JalvaVik {
    public enum ServiceRuntimeStatus {
        Stopped = 1,
        Running = 0,
        Unknown = 2,
    }
}
