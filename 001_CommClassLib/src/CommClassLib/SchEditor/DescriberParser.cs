using System;
using System.Collections.Generic;
using CommClassLib.ValbelorComponents;

namespace CommClassLib.SchEditor
{
    /// <summary>
    /// Holds one switching group per relay number and converts it to and from the controller's byte
    /// path. In that path the group for relay -1 comes first, then relays 0..23, then the
    /// terminator 0xFF.
    /// </summary>
    public class DescriberParser
	{
		public class Sch_SortByOrder : System.Collections.Generic.IComparer<SchGroupClass>
		{
			/// <summary>
			/// Sorts ascending by NumRelay, so the relay -1 group comes before relays 0..23.
			/// </summary>
			public int Compare(SchGroupClass x, SchGroupClass y)
			{
				if (x.NumRelay > y.NumRelay)
				{
					return 1;
				}
				else if (x.NumRelay < y.NumRelay)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			}
		}

		// класс для описания отдельной комнды переключения
		public class SchGroupClass
		{
			public List<byte> lst_NumKeys; // список номеров кнопок
			public LogicTypes LogicType; // логика переключения
			public int NumRelay; // номер реле
			public int NumKeys; // кол-во кнопок в комнаде
			public SchGroupClass()
			{
				lst_NumKeys = new List<byte>();
			}
			public SchGroupClass(int num_relay)
			{
				lst_NumKeys = new List<byte>();
				NumRelay = num_relay;
			}
			public void KeyAdd(byte n_key)
			{
				lst_NumKeys.Add(n_key);
			}

			/// <summary>
			/// перезапись кнопок в группе
			/// </summary>
			public void RewriteKeys(List<byte> lst_keys)
			{
				lst_NumKeys.Clear();
				foreach (byte b in lst_keys)
				{
					if (b < 255)
					{
						lst_NumKeys.Add(b);
					}
				}
				NumKeys = lst_NumKeys.Count;
			} // ^^^ void RewriteKeys(List<byte> lst_keys)

			/// <summary>
			/// Функция создает массив байтов для записи данной группы в контроллер
			/// </summary>
			public byte[] GetPath()
			{
				int path_size;
				LogicTypes lst_tmp;

				// An empty key list, or a group whose logic is NOKEYS, is written as a header
				// alone with a count of 0.
				if (lst_NumKeys.Count == 0)
				{
					lst_tmp = LogicTypes.NOKEYS;
					path_size = 0;
				}
				else
				{
					if (LogicType == LogicTypes.NOKEYS)
					{
						lst_tmp = LogicType;
						path_size = 0;
					}
					else
					{
						lst_tmp = LogicType;
						path_size = lst_NumKeys.Count;
					}
				}
				byte[] bb = new byte[path_size + 1]; //  массив для создания
				// записываем первый байт - метод переключения + кол-во записанных кнопок
				bb[0] = (byte)(path_size | (((byte)LogicType) << 6)); ;

				// записываем номера всех кнопок
				lst_NumKeys.Sort();
				for (byte i = 0; i < path_size; i++)
				{
					bb[i + 1] = lst_NumKeys[i];
				}

				return bb;
			} // ^^^ byte[] GetPath()

		}; // ^^^ public class SchGroupClass

		private List<SchGroupClass> lst_SchDescriptor; // список с описанием команды
		/// <summary>
		/// Low 6 bits of a header byte hold the key count, so the range is 0..63.
		/// </summary>
		private const byte KEY_NBR_MASK = 63;
		public DescriberParser()
		{
			lst_SchDescriptor = new List<SchGroupClass>();
		} // ^^^ public DescriberParser()

		public DescriberParser(byte[] sw_str)
		{
			lst_SchDescriptor = new List<SchGroupClass>();
			PathParse(sw_str); // парсинг массива байт
		}
		/// <summary>
		/// Sorts the internal list in place and returns that same list rather than a copy. Changes
		/// made by the caller change the descriptor.
		/// </summary>
		public List<SchGroupClass> GetLstSchGrps()
		{
			lst_SchDescriptor.Sort(new Sch_SortByOrder());
			return lst_SchDescriptor;
		}

		/// <summary>
		/// Only entries for relays 0..23 count here. The relay -1 group is ignored.
		/// </summary>
		public bool IsSchWithRels() // есть ли в схеме преключений реле
		{
			SchGroupClass sch;
			bool b_ret = false;
			for (int i = 0; i < 24; i++)
			{
				sch = lst_SchDescriptor.Find(X => X.NumRelay == i);
				if (sch != null)
				{
					b_ret = true;
					break;
				}
			}
			
			return b_ret;
		}

		/// <summary>
		/// Создание массива (пути) для записи в контроллер
		/// </summary>
		public byte[] GeneratePath()
		{
			lst_SchDescriptor.Sort(new Sch_SortByOrder());
			byte[] ret_path = new byte[66]; // массив для создания
			SchGroupClass sch, sch_free;
			byte[] bb_tmp;
            int i_path = 0;
			sch_free = lst_SchDescriptor.Find(X => X.NumRelay == -1);
			if (sch_free == null)
			{
				sch_free = new SchGroupClass(-1);
				sch_free.lst_NumKeys = new List<byte>();
			}

			// The loop starts at -1 so the relay -1 group is always the first record.
			for (int i = -1; i < 24; i++)
			{
				sch = lst_SchDescriptor.Find(X => X.NumRelay == i);
				if (sch != null)
				{
					bb_tmp = sch.GetPath();
					Array.Copy(bb_tmp, 0, ret_path, i_path, bb_tmp.Length);
					i_path += bb_tmp.Length;
				}
				else
				{
					ret_path[i_path] = 0;
					i_path++;
				}
			}

			// записыаем байт окончания массива (0xff)
			ret_path[i_path] = 0xff;
			i_path++;

			return ret_path;
		} // ^^^ public byte[] GeneratePath()

		/// <summary>
		/// Функция копирования массива описаний для создания команд
		/// </summary>
		/// <param name="source">исходный массив</param>
		/// <returns>новый скопированный массив</returns>
		public List<SchGroupClass> CopyDescriptor(List<SchGroupClass> source)
		{
			List<SchGroupClass> dest = new List<SchGroupClass>();
			for (int i = 0; i < source.Count; i++)
			{
				SchGroupClass sch = new SchGroupClass();
				
				sch.LogicType = source[i].LogicType;
				sch.NumKeys = source[i].NumKeys;
				sch.NumRelay = source[i].NumRelay;
				sch.lst_NumKeys = new List<byte>();
				for (int j = 0; j < source[i].lst_NumKeys.Count; j++)
				{
					sch.lst_NumKeys.Add(source[i].lst_NumKeys[j]);
				}
				dest.Add(sch);
			}
			return dest;
		} // ^^^ public List<SchGroupClass> CopyDescriptor(List<SchGroupClass> source)

		public delegate void ToMuchElements(); 
		public ToMuchElements ToMuchElementsDelegate;

		/// <summary>
		/// Перезапись (создание) группы кнопок команды
		/// </summary>
		/// <param name="lst_keys">список номеров кнопок</param>
		/// <param name="num_relay">номер реле (-1 если кнопки)</param>
		/// <param name="lt">логика переключения</param>
		public void RewriteKeys(List<byte> lst_keys, int num_relay, LogicTypes lt)
		{
			List<SchGroupClass> lst_old = CopyDescriptor(lst_SchDescriptor);
			SchGroupClass sch  = lst_SchDescriptor.Find(X => X.NumRelay == num_relay);
			if (sch == null)
			{
				AddRelay(ref sch, num_relay);
			}

			sch.LogicType = lt;
			sch.RewriteKeys(lst_keys);
			if (CntSchArr() > 66)
			{
				lst_SchDescriptor.Clear();
				lst_SchDescriptor = lst_old;
				if (ToMuchElementsDelegate != null)
				{
					ToMuchElementsDelegate();
				}
			}
			else
			{
				lst_old.Clear(); // вроде C# сам бы сдлал, но мало ли..
			}
		} // ^^^ public void RewriteKeys(List<byte> lst_keys, int num_relay, LogicTypes lt)

		/// <summary>
		/// Добавляет новую запись в описатель схемы
		/// </summary>
		/// <param name="sch">возвращает указатель на новый добавленный элемент</param>
		/// <param name="num_relay">номер добавляемого реле</param>
		public void AddRelay(ref SchGroupClass sch, int num_relay)
		{
			sch = new SchGroupClass(num_relay);
			lst_SchDescriptor.Add(sch);
			sch.NumRelay = num_relay;
		} // ^^^ public void AddRelay(ref SchGroupClass sch, int num_relay)

		/// <summary>
		/// получение списка номеров кнопок/реле по номеру релле
		/// </summary>
		public List<byte> GetNumKeysFromNumRelay(int num_relay)
		{
			SchGroupClass sch = lst_SchDescriptor.Find(X => X.NumRelay == num_relay);
			if (sch != null)
			{
				return sch.lst_NumKeys;
			}
			return null;
		} // ^^^ public List<byte> GetNumKeysFromNumRelay(int num_relay)

		/// <summary>
		/// Функция используется для получения метода переключения группы из описателя по номеру реле/(кнопки)
		/// </summary>
		public LogicTypes GetLogicFromNumRelay(int num_relay)
		{
			SchGroupClass sch = lst_SchDescriptor.Find(X => X.NumRelay == num_relay);
			if (sch != null)
			{
				return sch.LogicType;
			}
			return LogicTypes.NOKEYS;
		} // ^^^ public LogicTypes GetLogicFromNumRelay(int num_relay)

		/// <summary>
		/// Функция устанавливает метод переключения группы из описателя по номеру реле/(кнопки)
		/// </summary>
		public void SetLogicFromNumRelay(int num_relay, LogicTypes lt)
		{
			SchGroupClass sch = lst_SchDescriptor.Find(X => X.NumRelay == num_relay);
			List<SchGroupClass> lst_old = CopyDescriptor(lst_SchDescriptor);
			if (sch == null)
			{
				AddRelay(ref sch, num_relay);
			}
			if (CntSchArr() > 66)
			{
				lst_SchDescriptor.Clear();
				lst_SchDescriptor = lst_old;
				if (ToMuchElementsDelegate != null)
				{
					ToMuchElementsDelegate();
				}
			}
			else
			{
				lst_old.Clear();
			}
			sch.LogicType = lt;
		} // ^^^ public void SetLogicFromNumRelay(int num_relay, LogicTypes lt)
		/// <summary>
		/// Encoded size as GeneratePath writes it: one header plus the keys of relay -1, then 24
		/// headers for relays 0..23 plus their keys, then 1 terminator. Example: 4 keys on relay -1
		/// and two relays with 3 keys each give 1 + 4 + 6 + 24 + 1 = 36. The minimum is 26.
		/// </summary>
		public int CntSchArr()
		{
			int cnt_elem = 0;
			int cnt_kn = 0;
			SchGroupClass sch;

			sch = lst_SchDescriptor.Find(X => X.NumRelay == -1);
			if (sch != null)
			{
				cnt_kn = sch.NumKeys;
			}
			else
			{
				cnt_kn = 0;
			}

			cnt_elem = cnt_kn + 1; // + N(байтов для записи назначенных кнопок) +
			int k = 0;
			for (int i = 0; i < 24; i++)
			{
				sch = lst_SchDescriptor.Find(X => X.NumRelay == i);
				if (sch != null)
				{
					k = i;
					cnt_elem += sch.NumKeys;
				}
			}

			cnt_elem += 24; // + N(команд в описании)

			cnt_elem++; // байт окончания

			return cnt_elem;
		} // ^^^ public int CntSchArr()

		/// <summary>
		/// Функция используется для получения метода переключения из ключа схемы
		/// </summary>
		/// <param name="sym"></param>
		public LogicTypes L_Type_Get(byte sym)
		{
			// Top two bits of the header. Example: 131 gives 2.
			return (LogicTypes)((sym >> 6) & 0b_0000_0011);
		} // ^^^ public LogicTypes L_Type_Get(byte sym)

		/// <summary>
		/// Функция используется для получения кол-ва кнопок из ключа схемы
		/// </summary>
		/// <param name="sym"></param>
		public byte Key_Nbr_Get(byte sym)
		{
			// Example: 131 & 63 gives 3.
			return (byte)(sym & KEY_NBR_MASK);
		} // ^^^ public byte Key_Nbr_Get(byte sym)

		/// <summary>
		/// Сравнение схем действий по номеру кнопок
		/// </summary>
		private bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
		{
			bool b_r = true;
			if (sch_grp1.lst_NumKeys.Count == sch_grp2.lst_NumKeys.Count && sch_grp1.LogicType == sch_grp2.LogicType)
			{
				for (int i = 0; i < sch_grp1.lst_NumKeys.Count; i++)
				{
					if (sch_grp2.lst_NumKeys.FindIndex(k => k == sch_grp1.lst_NumKeys[i]) == -1)
					{
						b_r = false;
						break;
					}
				}
			}
			else
			{
				b_r = false;
			}
			return b_r;
		} // ^^^ private bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)

		/// <summary>
		/// Парсинг массива с описанием команд
		/// </summary>
		public bool PathParse(byte[] sw_str)
		{
			int index_sch = 0;
			bool b_retval = false;
			if (sw_str != null)
			{
                // получение описания для очищающих кнопок
                SchGroupClass sch0 = new SchGroupClass(-1);
                index_sch = SchParse(sw_str, index_sch, sch0);
                if (sch0.LogicType == LogicTypes.NOKEYS)
                {
                    sch0.lst_NumKeys.Clear();
                    sch0.NumKeys = 0;
                }
				lst_SchDescriptor.Add(sch0);

                // Relay numbers are assigned by record position, so a 0 byte still occupies its
                // relay slot.
                for (int j = 0; j < 24; j++)
				{
					if (sw_str[index_sch] != 0xFF)
					{
						SchGroupClass sch = new SchGroupClass(j);
						index_sch = SchParse(sw_str, index_sch, sch);
						// Groups whose logic is NOKEYS are not added. Groups identical to the
						// relay -1 group are kept but with their keys cleared.
						if (sch.LogicType != LogicTypes.NOKEYS)
						{
							if (SchComparsion(sch0, sch) || sch.LogicType == LogicTypes.NOKEYS)
							{
                                sch.lst_NumKeys.Clear();
                                sch.NumKeys = 0;
                            }
							lst_SchDescriptor.Add(sch);
						}
					}
					else
					{
						break;
					}
				}
				b_retval = lst_SchDescriptor.Count > 1;
			} // ^^^ if (sw_str != null)
			return b_retval;
		} // ^^^ public bool PathParse(byte[] sw_str)

		/// <summary>
		/// функция парсинга команды
		/// </summary>
		public int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
		{
			if (sw_str[index] != 0xff)
			{
				sch_grp.LogicType = L_Type_Get(sw_str[index]);
				sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);
				if (sch_grp.NumKeys != 0)
				{
					for (int i = 0; i < sch_grp.NumKeys; i++)
					{
						sch_grp.KeyAdd(sw_str[index++]);
					} // ^^^ for (int i = 0; i < sch_grp.NumKeys; i++)
				} // ^^^ if (sch_grp.NumKeys != 0)
			}
			else
			{
				sch_grp.NumKeys = 0;
			}
			return index;
		} // ^^^ public int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
	} // ^^^ public class DescriberParser
}
