/*
 * Turns any serializable object into a fingerprint string. ObjectToByteArray writes the object
 * graph with BinaryFormatter, and ComputeHash runs MD5 over those bytes and renders the 16-byte
 * digest as 32 uppercase hex characters. GenerateKey chains the two, so equal serialized bytes
 * give equal keys. A static lock lets only one serialization run at a time across all callers.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace CommClassLib.Utils
{

/// <summary>
/// Serializes the entire object that is passed in and computes its hash.
/// </summary>
	public class MD5HashGenerator
	{
		private static readonly object locker = new object();
		
		#region ------------ Public Methods -------------
		
		/// <summary>
		/// Method provided as the CryptoServiceProvider class only takes in a byte object
		/// </summary>
		/// <param name="sourceObject"></param>
		/// <returns>the hash code; else Null</returns>
		public static string GenerateKey(object sourceObject)
		{
			string retVal = "";
			
			if (sourceObject == null) 
				throw new ArgumentNullException("Null as parameter is not allowed");

			try
			{
				// If serialization fails, ObjectToByteArray returns null. MD5 then throws
				// ArgumentNullException inside ComputeHash, which catches it, so GenerateKey
				// returns null rather than throwing.
				retVal = ComputeHash(ObjectToByteArray(sourceObject));
				return retVal;
			}
			catch (System.Reflection.AmbiguousMatchException ex) 
			{ 
				throw new ApplicationException("Could not definitly decide if object is serializable. Message:" + ex.Message);
			} 
		}	

		public static byte[] ObjectToByteArray(System.Object objectToSerialize) 
		{
			MemoryStream memStream = new MemoryStream();
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			try
			{
			    lock (locker)
			    {
			        binaryFormatter.Serialize(memStream, objectToSerialize);    
			    }
				return memStream.ToArray();
			}
			catch (System.Runtime.Serialization.SerializationException ex) 
			{
				Console.WriteLine("Error occured during serialization. Message: " + ex.Message);
				return null;
			}
			finally 
			{
				memStream.Close();			
			}
		}
		
		#endregion
		
		#region ------------ Private Methods ------------
		
		private static string ComputeHash(byte[] objectAsBytes)
		{
			MD5 mD5 = new MD5CryptoServiceProvider();
			try
			{
				byte[] result = mD5.ComputeHash(objectAsBytes);	

				// build byte string
				StringBuilder strBuilder = new StringBuilder();
				// X2 gives two uppercase hex digits per byte, e.g. 0x0A becomes "0A", so every key
				// has the same length.
				for(int i = 0; i < result.Length; i++) 
						strBuilder.Append(result[i].ToString("X2"));
				
				return strBuilder.ToString();
			}
			catch(ArgumentNullException) 
			{
				Console.WriteLine("Hash has not been generated.");
				return null;
			}
		}

		#endregion
	}
}
