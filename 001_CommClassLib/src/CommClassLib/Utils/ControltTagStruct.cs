/*
 * Value type carrying a single flag, NeedUpdate, which defaults to false.
 */
namespace CommClassLib.Utils
{
    public struct ControltTagStruct
    {
        public bool NeedUpdate;
    }
}
