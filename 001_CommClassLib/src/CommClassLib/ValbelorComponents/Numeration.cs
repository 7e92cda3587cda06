/*
 * Converts between zero-based indexes of relays, keys, modules and positions and the one-based
 * numbers shown to users, and maps a relay index to its pair of clem numbers. Relays are grouped
 * three to a block, eight blocks and so twenty-four relays to a module, and each block owns six
 * clem numbers. Every conversion is therefore a division or remainder by these constants followed
 * by an offset. All members are static and keep no state, so they can be called in any order.
 */
namespace CommClassLib.ValbelorComponents
{
	public static class Numeration
	{
        /// <summary>
        /// With first clems offset by 1 and second clems by 4 (1 + DELTA_CLEMNUM), the three relays
        /// of a block take clems 1-3 and 4-6 within the block's six.
        /// </summary>
        public const int NUM_CLEMM_IN_RELBLOCK = 6;
        public const int NUM_1CLEMM_1ST_RELAY = 1;
        public const int DELTA_CLEMNUM = 3;
        public const int NUM_2CLEMM_1ST_RELAY = 4;
        public const int NUM_RELBLOCKS_IN_MOD = 8;
        public const int NUM_REL_IN_RELBLOCK = 3;
        /// <summary>
        /// Equals NUM_RELBLOCKS_IN_MOD * NUM_REL_IN_RELBLOCK (8 * 3); the module-level conversions
        /// below divide by it directly.
        /// </summary>
        public const int NUM_REL_IN_MOD = 24;

        public const int MAX_SCH_ARR_COUNT = 66;
		public const int MAX_KEYS_IN_SCH = 64;
		public const int MAX_RELS_IN_SCH = 24;
        /// поля для позиций модулей
        public const int NUM_POS_MM_IN_CASE = 12;
		public const int NUM_POS_ERM_IN_CASE = 16;
        public const int NUM_MM_IN_CASE = 12;
        public const int MAX_MM_AMOUNT = 12;
        public const int NUM_ERM_IN_CASE = 16;
        public const int MAX_ERM_AMOUNT = 12;
        public const int NUM_ERM_IN_ROW = 4;
        public const int NUM_ERM_IN_COL = 4;
        public const int NUM_KEYS_IN_MOD = 8;
        public const int ERM_ADDR_OFFSET = 18;
        public const int MM_ADDR_OFFSET = 33;

        /// <summary>
        /// Splits the relay index into block and position within the block. For example, RelNum 4
        /// gives block 1 and position 1, so cl1 = 1*6 + 1 + 1 = 8 and cl2 = 8 + 3 = 11.
        /// </summary>
        public static void GetClemNumFromRelNum(int RelNum, ref int cl1, ref int cl2)
		{
			int i_rel_block_num = RelNum / NUM_REL_IN_RELBLOCK;
			int i_rel_num_in_block = RelNum % NUM_REL_IN_RELBLOCK;
			cl1 = i_rel_block_num * NUM_CLEMM_IN_RELBLOCK + i_rel_num_in_block + NUM_1CLEMM_1ST_RELAY;
			cl2 = cl1 + DELTA_CLEMNUM;
		}
		
		/// <summary>
		/// Same as the single-argument form, but the block index is first shifted by eight blocks
		/// per Num_ERM. For example, Num_ERM 1 and RelNum 4 give (1*8 + 1)*6 + 1 + 1 = 56.
		/// </summary>
		public static int GetClem1NumFromRelNum(int Num_ERM, int RelNum)
		{
			int i_rel_block_num = RelNum / NUM_REL_IN_RELBLOCK;
			int i_rel_num_in_block = RelNum % NUM_REL_IN_RELBLOCK;
			int num_out = (Num_ERM * NUM_RELBLOCKS_IN_MOD + i_rel_block_num) * NUM_CLEMM_IN_RELBLOCK + i_rel_num_in_block + NUM_1CLEMM_1ST_RELAY;
			return num_out;
		}
		public static int GetClem1NumFromRelNum(int RelNum)
		{
			int i_rel_block_num = RelNum / NUM_REL_IN_RELBLOCK;
			int i_rel_num_in_block = RelNum % NUM_REL_IN_RELBLOCK;
			int num_out = i_rel_block_num * NUM_CLEMM_IN_RELBLOCK + i_rel_num_in_block + NUM_1CLEMM_1ST_RELAY;
			return num_out;
		}
		/// <summary>
		/// Differs from GetClem1NumFromRelNum only in the final offset (4 instead of 1), so its
		/// result is always the first clem plus 3.
		/// </summary>
		public static int GetClem2NumFromRelNum(int Num_ERM, int RelNum)
		{
			int i_rel_block_num = RelNum / NUM_REL_IN_RELBLOCK;
			int i_rel_num_in_block = RelNum % NUM_REL_IN_RELBLOCK;
			int num_out = (Num_ERM * NUM_RELBLOCKS_IN_MOD + i_rel_block_num) * NUM_CLEMM_IN_RELBLOCK + i_rel_num_in_block + NUM_2CLEMM_1ST_RELAY; 
			return num_out;
		}
		public static int GetClem2NumFromRelNum(int _glbl_rel_num)
		{
			int i_rel_block_num = _glbl_rel_num / NUM_REL_IN_RELBLOCK;
			int i_rel_num_in_block = _glbl_rel_num % NUM_REL_IN_RELBLOCK;
			int num_out = i_rel_block_num * NUM_CLEMM_IN_RELBLOCK + i_rel_num_in_block + NUM_2CLEMM_1ST_RELAY; 
			return num_out;
		}

		/// <summary>
		/// For example, global relay 50 is local relay 50 % 24 = 2 in module 50 / 24 = 2.
		/// </summary>
		public static int GetLclNumRelFromGlblNumRel(int _glbl_rel_num)
		{
			int _rel_num_in_mm = 0;

			_rel_num_in_mm = _glbl_rel_num % NUM_REL_IN_MOD;

			return _rel_num_in_mm;
		}
		public static int GetNUmModFromGlblNumRel(int _glbl_rel_num)
		{
			int num_mm = 0;
			num_mm = _glbl_rel_num / NUM_REL_IN_MOD;
			return num_mm;
		}

		/// <summary>
		/// Module 2 covers keys 16 to 23; both results are zero-based.
		/// </summary>
		public static int GetFstKeynumInMod(int num_mm)
		{
			return (num_mm * NUM_KEYS_IN_MOD);
		}
		public static int GetLastKeynumInMod(int num_mm)
		{
			return (num_mm * NUM_KEYS_IN_MOD) + NUM_KEYS_IN_MOD - 1;
		}
		/// <summary>
		/// Unlike the pair above, the result is shifted up by one. For example, NumErm 2 and NumRel
		/// 2 give 51, which GetLclNumRelFromGlblNumRel maps to 3, not 2.
		/// </summary>
		public static int GetGlobNumRelFromNumErm(int NumErm, int NumRel)
		{
			return ((NumErm * NUM_REL_IN_MOD) + NumRel + 1);
		}

		/// <summary>
		/// The GetName and GetNum helpers only add or subtract 1, turning zero-based indexes into
		/// one-based display numbers and back.
		/// </summary>
		public static int GetNameMM(int num_mm)
		{
			return num_mm + 1;
		}
		public static int GetNameERM(int num_erm)
		{
			return num_erm + 1;
		}
		public static int GetNameKey(int num_key)
		{
			return num_key + 1;
		}
		public static int GetNameRelay(int num_relay)
		{
			return num_relay + 1;
		}
		public static int GetNumKey(int name_key)
		{
			return name_key - 1;
		}
		public static int GetNamePosModule(int num_pos)
		{
			return num_pos + 1;
		}
		public static int GetNumPosModule(int name_pos)
		{
			return name_pos - 1;
		}
		/// <summary>
		/// Switches on the one-based position numbers 1 to 12: positions 1-3 and 7-9 give 1 and
		/// positions 4-6 and 10-12 give 2. Any other value, including the zero-based 0, falls to 1.
		/// </summary>
		public static int GetOrientModFromPos(int num_pos)
		{
			int i_orient = 0;
			switch (num_pos)
			{
				case 1: i_orient = 1;
					break;
				case 2: i_orient = 1;
					break;
				case 3: i_orient = 1;
					break;
				case 4: i_orient = 2;
					break;
				case 5: i_orient = 2;
					break;
				case 6: i_orient = 2;
					break;
				case 7: i_orient = 1;
					break;
				case 8: i_orient = 1;
					break;
				case 9: i_orient = 1;
					break;
				case 10: i_orient = 2;
					break;
				case 11: i_orient = 2;
					break;
				case 12: i_orient = 2;
					break;
				default: i_orient = 1;
					break;
			}
			return i_orient;
		}
	}
}
