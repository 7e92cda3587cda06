namespace IEC61850.SCL
{
    /// <summary>
    /// Константы МЭК 61850 программы
    /// </summary>
    public static class Consts61850
    {
        /// <summary>
        /// Режим (Beh/Mod) по МЭК 61850-7-4: on = 1 ... off = 5; ON и Blocked - границы перебора всех режимов
        /// </summary>
        public enum BehaviourModeKind : byte
        {
            /// <summary>
            /// The values must stay contiguous, because loops over the five real modes run strictly
            /// between ON and Blocked.
            /// </summary>
            ON = 0,
            on = 1,
            blocked = 2,
            test = 3,
            test_blocked = 4,
            off = 5,
            Blocked = 6
        }
    }
}
