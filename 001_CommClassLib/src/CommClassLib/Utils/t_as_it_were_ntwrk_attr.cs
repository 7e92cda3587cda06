/*
 * Serializable struct of one byte; sequential layout with Pack = 1 keeps its marshaled size at one
 * byte.
 */
using System;
using System.Runtime.InteropServices;
namespace CommClassLib.Utils
{
    [StructLayout( LayoutKind.Sequential, Pack = 1 )]
    [Serializable]
	public struct t_as_it_were_ntwrk_attr
	{
		public byte	prefix;												// ID Device
	}
}
