namespace CommClassLib.Device {
    // Stores fields need to get needed data from byteArray
    public class IdentityStruct {
        public readonly object PoleIdentity;
        public readonly object Param1;
        public readonly object Param2;
        /// <summary>
        /// All three fields are readonly and set only here, at construction.
        /// </summary>
        public IdentityStruct(object pole_identity, object param1, object param2) {
            this.PoleIdentity = pole_identity;
            this.Param1 = param1;
            this.Param2 = param2;
        }
    }
}
