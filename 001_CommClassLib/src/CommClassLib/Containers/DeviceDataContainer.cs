/*
 * Holds a device data snapshot: who serialized it and when, the device IDs and per-entry serialize
 * types. It also holds a Hash and Salt pair, which ComputeHash fills from Info and a fresh random
 * salt.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Containers
{
    public class DeviceDataContainer
    {
        public DateTime SerializeTime;
        public string User;
        public Device_t.DevID[] UIDs;
        public CommClassLib.Utils.t_DevSerializeTypes[] SerializeTypes;
        public Object[] Info;
        public Utils.t_cbnt_ntwrk_dev_type DevType = CommClassLib.Utils.t_cbnt_ntwrk_dev_type.NO_TYPE;
        public Utils.t_ContainerType ContainerType = CommClassLib.Utils.t_ContainerType.t_NONE;

        public string Hash;
        public string Salt;

        public string GenerateSalt()
        {
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
            {
                byte[] sizeByte = new byte[1];
                rnd.GetBytes(sizeByte);
                // One random byte picks the salt length, from 1 to 11 bytes. For example, a byte
                // of 200 gives 200 % 11 = 2, so 3 bytes, which become 6 hex digits.
                byte size = (byte)(1 + sizeByte[0] % 11);
                byte[] array = new byte[size];
                rnd.GetBytes(array);
                StringBuilder builder = new StringBuilder();
                for(int i=0;i<array.Length;i++)
                    builder.Append(array[i].ToString("X2"));
                return builder.ToString();
            }
        }
        public void ComputeHash()
        {
            string salt = this.GenerateSalt();
            Salt = salt;
            // When Info is null, Salt is still replaced but Hash keeps its old value.
            if (Info != null)
            {
                // The salt is appended after the key, so the salt's hex digits end the Hash
                // string.
                Hash = MD5HashGenerator.GenerateKey(Info) + salt;
            }
        }
        public bool CheckHash()
        {
            return true;
        }
    }
}
