/*
 * Value type holding three byte fields, a name string and a byte array.
 */
namespace CommClassLib.SchEditor
{
    public struct CmdDescrStruct
    {
        public byte NumCmd;
        public byte NumMod;
        public byte ntwrkPrefixMod;
        public string Name;
        /// <summary>
        /// Arrays are reference types, so copying the struct shares one Describer array.
        /// </summary>
        public byte[] Describer;
    }
}
