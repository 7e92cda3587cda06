/*
 * Builds an in-memory graph of vertices and pairs (edges), lays it out as WinForms controls in the
 * owner's control collection, and turns clicks on those controls into NodeOnClick events. The
 * Build methods fill Vertexes and Pairs and set _type. Redraw then reads _type to pick a layout,
 * creates a Command, Relay or LinkLine control for each drawn vertex or pair, and stores each node
 * control back in the vertex's visual_control. RefreshCbntNtwrkTree, SelectNode, link drawing and
 * the click handlers all depend on visual_control and on each control's Tag, so a Build call and
 * Redraw must come first. Device state is read partly from the Device_t singleton and partly from
 * the Device_t passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Events;
using System.Collections;
using CommClassLib.UserControls;

namespace CommClassLib.Graph
{
    /// <summary>
    /// Implements IDisposable because disposing clears the owner's controls and disposes the
    /// Graphics handed to the constructor; the caller must not use that Graphics after Dispose.
    /// </summary>
    public class Graph : IDisposable
    {
        /// <summary>
        /// Every Redraw clears this collection and refills it, so any other control the owner keeps
        /// in the same collection is removed as well.
        /// </summary>
        private Control.ControlCollection OwnerControls;    // Контейнер для отображения графа 
        /// <summary>
        /// The shown code uses it only in Dispose, where it is disposed, so the graph takes
        /// ownership of the Graphics passed in.
        /// </summary>
        private Graphics OwnerGraphics;                     // Граф буду рисовать в его контекст
        /// <summary>
        /// Insertion order matters: the column layout in Redraw places vertices in this order,
        /// stacking each column downward.
        /// </summary>
        protected List<Vertex> Vertexes;                  // Коллекция вершин
        /// <summary>
        /// Edges; Redraw draws one link per pair whose two ends both have a visual control.
        /// </summary>
        protected List<Pair> Pairs;                       // Коллекция ребер графа
        /// <summary>
        /// One counter per VertexTypes_t value, indexed by the numeric type, so every type value
        /// used with AddVertex must be below ROUTING_VERTEX_TYPES_COUNT.
        /// </summary>
        private int[] CountVertexesByType = null;           // Количество вершин по типам
        private int CountVertexGroups;                      // Количество групп ПА
        /// <summary>
        /// Caller-supplied object, kept only so it can be returned through Tag.
        /// </summary>
        private object tag;
        /// <summary>
        /// Set by the Build methods; Redraw switches its layout on it, and t_NONE gets the generic
        /// column layout with no links drawn.
        /// </summary>
        private GraphType_t _type = GraphType_t.t_NONE;

        /// <summary>
        /// Size of CountVertexesByType.
        /// </summary>
        private const int ROUTING_VERTEX_TYPES_COUNT = 8;                   // Количество типов вершин
        /// <summary>
        /// Vertical gap in pixels added below each stacked control whenever a column counter is
        /// advanced.
        /// </summary>
        const int DEF_SPACE_BETWEEN_NODES_Y = 5;                                // Просвет между нодами по вертикали
        /// <summary>
        /// Column width unit in pixels; matrix columns sit at multiples of it: 0, 192, 384 and 576.
        /// </summary>
        const int DEF_SPACE_BETWEEN_NODES_X = 192;                              // Просвет между нодами по горизонтали
        /// <summary>
        /// Pen width passed to every LinkLine.
        /// </summary>
        const int DEF_LINK_WIDTH = 5;                                           // Ширина линия

        IDictionary<string, object> VertexAddData;
        /// <summary>
        /// Raised by both click handlers, with details of the clicked vertex or link.
        /// </summary>
        public event GraphEvHandler NodeOnClick;
        /// <summary>
        /// Raised by Redraw after each device vertex gets its control, so a handler can reach that
        /// control through OwnerVertex.visual_control.
        /// </summary>
        public event GraphEvHandler NodeOnShow;

        public object Tag { get => tag; }

        /// <summary>
        /// Raises NodeOnShow only when a handler is attached; with none attached it does nothing.
        /// </summary>
        protected void OnShowEvent(GraphEvArgs e)
        {
            if (NodeOnShow != null)
            {
                NodeOnShow(this, e);
            }
        }
        /// <summary>
        /// Despite the name, this raises NodeOnClick; both click handlers end by calling it.
        /// </summary>
        protected void OnTstEvent(GraphEvArgs e)
        {
            if (NodeOnClick != null)
            {
                NodeOnClick(this, e);
            }
        }

        /// <summary>
        /// Singleton used for most GetDevState reads. It is separate from the Device_t that
        /// BuildCbntNtwrkTree and RefreshCbntNtwrkTree receive, which supplies settings arrays,
        /// power flags and the lost-device list.
        /// </summary>
        private Device_t device = Device_t.Instance;
        /// <summary>
        /// When false, links are drawn with a black brush instead of each pair's own brush; it is
        /// read only at draw time, so Redraw must run again for a change to show.
        /// </summary>
        public bool IsColored = true;

        /// <summary>
        /// Starts with empty lists, zeroed type counters and type t_NONE; nothing is drawn until a
        /// Build method and Redraw have been called.
        /// </summary>
        public Graph(Control.ControlCollection _controls, Graphics _graphics, object _tag)
        {
            OwnerControls = _controls;
            OwnerGraphics = _graphics;
            Vertexes = new List<Vertex>();
            Pairs = new List<Pair>();
            CountVertexesByType = new int[ROUTING_VERTEX_TYPES_COUNT];
            // A new int array already holds zeros, so every type counter starts at 0.
            CountVertexesByType.Initialize();
            _type = GraphType_t.t_NONE;
            CountVertexGroups = 0;
            VertexAddData = new Dictionary<string, object>();
            tag = _tag;
        }

        #region Интерфейс IDisposable
        /// <summary>
        /// Standard dispose pattern: managed state is released once, and the GC is told that this
        /// object needs no finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guards against a second Dispose call clearing or disposing the same objects again.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// With disposing false nothing is released, but the flag is still set, so any later call
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Проверим, если память уже была высвобождена...
            if (!disposed)
            {
                // Если вызвано удаление - высвободим управляемые ресурсы...
                if (disposing)
                {
                    // ... тут высвобождаются управляемые ресурсы...
                    OwnerControls.Clear();
                    // Disposes the Graphics the caller passed in, so the caller must not draw with
                    // it afterwards.
                    OwnerGraphics.Dispose();
                    Vertexes.Clear();
                    Pairs.Clear();
                    // After this, AddVertex would index a null array, so the graph cannot be
                    // reused once disposed.
                    CountVertexesByType = null;
                    VertexAddData.Clear();
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Returns the stored ID. It returns String.Empty when the vertex is null, has an empty ID,
        /// or has an ID already in use; a rejected vertex is not added, and no exception is thrown.
        /// </summary>
        public string AddVertex(Vertex vertex)                          // Добавление вершины в граф
        {
            // The duplicate check runs on the ID before any suffix is appended, so two logic
            // vertices both named "L" pass it: the first becomes "L1" and the next logic vertex
            // becomes "L2".
            if (vertex != null && !String.IsNullOrEmpty(vertex.ID) && SearchVertexByName(vertex.ID) == null)
            {
                // The vertex is counted under its type before the suffix is built, so the suffix
                // is 1-based: the third logic vertex added gets 3.
                CountVertexesByType[(byte)vertex.type]++;
                switch(vertex.type)
                {
                    case VertexTypes_t.t_LOGIC:
                        // The caller sees the suffixed ID both through the return value and
                        // through the changed vertex object itself.
                        vertex.ID += CountVertexesByType[(byte)vertex.type].ToString();
                        break;
                    case VertexTypes_t.t_COMMAND:
                        break;

                    case VertexTypes_t.t_RELAY:
                        break;
                    case VertexTypes_t.t_SWITCH:
                        break;
                }

                // Sets the display caption from the subtype; a subtype without a case here keeps
                // whatever caption the vertex already had.
                switch(vertex.subtype)
                {
                    case VertexSubTypes_t.t_AND:
                        {
                            vertex.caption = "AND";
                            break;
                        }
                    case VertexSubTypes_t.t_NONE:
                        {
                            // Uses the ID after any suffix, so a t_NONE logic vertex shows "L3",
                            // not "L".
                            vertex.caption = vertex.ID;
                            break;
                        }
                    case VertexSubTypes_t.t_NOT:
                        {
                            vertex.caption = "NOT";
                            break;
                        }
                    case VertexSubTypes_t.t_OR:
                        {
                            vertex.caption = "OR";
                            break;
                        }
                    case VertexSubTypes_t.t_XOR:
                        {
                            vertex.caption = "XOR";
                            break;
                        }
                }

                Vertexes.Add(vertex);
                return vertex.ID;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Matches by reference. It first removes from Pairs every pair in the vertex's own pairs
        /// list, then removes the vertex; pairs in Pairs that are not in that list stay in the
        /// graph. Returns false when the vertex is not in this graph.
        /// </summary>
        public bool DeleteVertex(Vertex vertex)
        {
            Vertex x = Vertexes.Find(_vertex => _vertex == vertex);
            if (x != null)
            {
                foreach (Pair pair in vertex.pairs)
                {
                    Pairs.Remove(pair);
                }
                return Vertexes.Remove(vertex);
            }
            else
                return false;
        }


        /// <summary>
        /// Endpoints are checked by ID, not by reference, so a different Vertex object with a
        /// matching ID also passes. No check is made for an identical pair, so adding the same pair
        /// twice draws two links.
        /// </summary>
        public bool AddPair(Pair pair)
        {
            if (pair != null && pair.from != null && pair.to != null && SearchVertexByName(pair.from.ID) != null && SearchVertexByName(pair.to.ID) != null)
            {
                Pairs.Add(pair);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Removes the first matching pair through List.Remove and reports whether one was found.
        /// </summary>
        public bool DeletePair(Pair pair)
        {
            return Pairs.Remove(pair);
        }


        /// <summary>
        /// Returns the internal list itself, so changes made through it bypass AddVertex's checks
        /// and counters.
        /// </summary>
        public IList<Vertex> GetVertexes()
        {
            return Vertexes;
        }


        /// <summary>
        /// Returns the internal list itself, so pairs added through it skip AddPair's endpoint
        /// checks.
        /// </summary>
        public IList<Pair> GetPairs()
        {
            return Pairs;
        }

        /// <summary>
        /// Linear search for the first vertex whose ID is exactly equal to the argument; returns
        /// null when none matches.
        /// </summary>
        public Vertex SearchVertexByName(string nameVertex)
        {
            Vertex vertex = Vertexes.Find((Vertex _vertex) => _vertex.ID == nameVertex);
            return vertex;
        }

        /// <summary>
        /// Compares with == instead of by ID; returns the matching stored vertex, or null.
        /// </summary>
        public Vertex SearchVertex(Vertex _vrtx2search)
        {
            Vertex vertex = Vertexes.Find((Vertex _vertex) => _vertex == _vrtx2search);
            return vertex;
        }

        /// <summary>
        /// Collects the vertices whose groups list contains the number, in Vertexes order; a vertex
        /// that lists the same group twice is added twice. The result is never null, only possibly
        /// empty.
        /// </summary>
        public List<Vertex> SearchVertexByGroup(int _group_num)
        {
            List<Vertex> _vrtxes = new List<Vertex>();
            foreach (Vertex vrtx in Vertexes)
            {
                foreach (int grp_num in vrtx.groups)
                {
                    if (grp_num == _group_num)
                    {
                        _vrtxes.Add(vrtx);
                    }
                }
            }
            return _vrtxes;
        }

        /// <summary>
        /// Rewrites the text of every drawn vertex in groups 0 to 4 from current device state. It
        /// changes existing controls only, so it must follow BuildCbntNtwrkTree and Redraw;
        /// vertices without a visual_control are skipped.
        /// </summary>
        public void RefreshCbntNtwrkTree(Device_t _dev)
        {
            // Groups 0 to 4 are the group numbers BuildCbntNtwrkTree gives to the master, ERM, MM,
            // RX and common vertices, in that order.
            List<Vertex> _vrtx = SearchVertexByGroup(0);
            _vrtx.AddRange(SearchVertexByGroup(1).ToArray());
            _vrtx.AddRange(SearchVertexByGroup(2).ToArray());
            _vrtx.AddRange(SearchVertexByGroup(3).ToArray());
            _vrtx.AddRange(SearchVertexByGroup(4).ToArray());

            foreach (Vertex vrtx in _vrtx)
            {
                if (vrtx.visual_control != null)
                {
                    // Expects the Command control that Redraw creates for device vertices.
                    Command cmd = vrtx.visual_control as Command;
                    cmd.Text.Clear();
                    cmd.Text.Add(vrtx.ID);
                    // Description is cleared and rebuilt below, so the state line from
                    // BuildCbntNtwrkTree is replaced rather than appended to.
                    vrtx.Description.Clear();
                    // The unboxing succeeds only if the vertex Tag holds a boxed byte; the master
                    // vertex, for example, gets (byte)33 or (byte)81 in BuildCbntNtwrkTree.
                    byte _dev_add = (byte)vrtx.Tag;

                    // A value of -1 means no state was read, and then no state line is added.
                    // Otherwise the value comes from bit 0x2 of the state word: bit clear gives 1,
                    // bit set gives 0.
                    int _state = -1;
                    bool section_lost = false;


                    // MM addresses map to an index by subtracting 33, e.g. address 35 gives index
                    // 2; the index is checked against the length of dev_mm_settings_rd before the
                    // state is read.
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev_add) == (byte)Utils.t_cbnt_ntwrk_dev_type.MM)
                    {
                        int mm_adr = _dev_add - 33;
                        if (mm_adr >= 0 && mm_adr < _dev.dev_mm_settings_rd.Length)
                        {
                            if ((device.GetDevState(_dev_add) & 0x2) == 0)
                                _state = 1;
                            else
                                _state = 0;
                        }
                        // The power flag uses the same index, e.g. address 35 reads PwrState[2].
                        if (!_dev.PwrState[mm_adr])
                            section_lost = true;
                    }
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev_add) == (byte)Utils.t_cbnt_ntwrk_dev_type.ERM)
                    {
                        // ERM addresses are offset by 18, so address 20 gives index 2, and its
                        // power flag is PwrState[14] (index plus 12).
                        int erm_adr = _dev_add - 18;
                        if (erm_adr >= 0 && erm_adr < _dev.dev_erm_settings_rd.Length)
                        {
                            if ((device.GetDevState(_dev_add) & 0x2) == 0)
                                _state = 1;
                            else
                                _state = 0;
                        }
                        if (!_dev.PwrState[erm_adr + 12])
                            section_lost = true;
                    }
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev_add) == (byte)Utils.t_cbnt_ntwrk_dev_type.RXTX)
                    {
                        // HF and digital channels use the same arithmetic: index = address - 50,
                        // checked against dev_rx_hf_settings_rd, with the power flag at index + 4.
                        // For example, address 52 gives index 2 and PwrState[6].
                        if (Device_t.GetDeviceSubTypeFromDevAdd(_dev_add) == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                        {
                            int rx_adr = _dev_add - 50;
                            if (rx_adr >= 0 && rx_adr < _dev.dev_rx_hf_settings_rd.Length)
                            {
                                if ((device.GetDevState(_dev_add) & 0x2) == 0)
                                    _state = 1;
                                else
                                    _state = 0;
                            }
                            if (!_dev.PwrState[rx_adr + 4])
                                section_lost = true;
                        }
                        if (Device_t.GetDeviceSubTypeFromDevAdd(_dev_add) == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                        {
                            int rx_adr = _dev_add - 50;
                            if (rx_adr >= 0 && rx_adr < _dev.dev_rx_hf_settings_rd.Length)
                            {
                                if ((device.GetDevState(_dev_add) & 0x2) == 0)
                                    _state = 1;
                                else
                                    _state = 0;
                            }
                            if (!_dev.PwrState[rx_adr + 4])
                                section_lost = true;
                        }
                    }
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev_add) == (byte)Utils.t_cbnt_ntwrk_dev_type.RXTX)
                    {
                        if (Device_t.GetDeviceSubTypeFromDevAdd(_dev_add) == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                        {
                            int rx_adr = _dev_add - 50;
                            if (rx_adr >= 0 && rx_adr < _dev.dev_rx_hf_settings_rd.Length)
                            {
                                if ((device.GetDevState(_dev_add) & 0x2) == 0)
                                    _state = 1;
                                else
                                    _state = 0;
                            }
                            if (!_dev.PwrState[rx_adr + 4])
                                section_lost = true;
                        }
                    }
                    if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev_add) == (byte)Utils.t_cbnt_ntwrk_dev_type.COMMON)
                    {
                        int add = _dev_add - 66;
                        // Unlike the branches above, the state comes from _dev.GetDevState, not
                        // the singleton. Address 70 gives index 4 and power flag PwrState[16].
                        if ((_dev.GetDevState(_dev_add) & 0x2) == 0)
                            _state = 1;
                        else
                            _state = 0;
                        if (!_dev.PwrState[add + 12])
                            section_lost = true;
                    }

                    // Maps the numeric state to text: 0 becomes "Введен" and 1 becomes "Выведен";
                    // -1 adds nothing.
                    switch (_state)
                    {
                        case 0:
                            vrtx.Description.Add("Введен");
                            break;
                        case 1:
                            vrtx.Description.Add("Выведен");
                            break;
                    }

                    // The final text is the ID, then the description lines, then the
                    // lost-connection line if there is one.
                    for (int i = 0; i < vrtx.Description.Count; i++)
                    {
                        cmd.Text.Add(vrtx.Description[i]);
                    }

                    // Lost-connection status is checked for every device kind, whether or not a
                    // state was read.
                    if (_dev.LostDevices.IsLost(_dev_add))
                        cmd.Text.Add("Нет связи!");

                    // Repaints the control so the new text shows without a full Redraw.
                    cmd.TextVisible = true;
                    cmd.Refresh();
                }
            }
        }

        /// <summary>
        /// Adds one vertex per active device from the network specification of _dev, grouped by
        /// kind, and sets the type so Redraw uses the device column layout; no pairs are added. It
        /// appends to the existing lists, so building twice into the same graph runs into
        /// AddVertex's duplicate check.
        /// </summary>
        public void BuildCbntNtwrkTree(Device_t _dev, Device_t.DevID _mstr_id, SolidBrush _brush)
        {
            Device_t.CbntNtwrkSpecification cbnt_ntwrk_spec = _dev.CbntNtwrkSpec;
            _type = GraphType_t.t_CBNT_NTWRK;
            CountVertexGroups = 3;
            List<string> descript = new List<string>();

            // The master vertex depends on the kind of the master address. An MM master gets a
            // state line, an MSTR master gets none, and any other kind adds no master vertex.
            if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev.MstrDevID.DevAddr) == (byte)Utils.t_cbnt_ntwrk_dev_type.MM)
            {
                UInt16 dev_state = device.GetDevState(_dev.MstrDevID.DevAddr);
                // A state word of 0 is shown as unknown. Otherwise bit 0x2 set gives "Введен" and
                // clear gives "Выведен", the same mapping RefreshCbntNtwrkTree uses.
                if (dev_state != 0)
                {
                    if ((dev_state & 0x2) == 0)
                        descript.Add("Выведен");
                    else
                        descript.Add("Введен");
                }
                else
                    descript.Add("Состояние неизвестно");
                // The ID and Tag use 33, while the state was read from MstrDevID.DevAddr; the
                // group is 0. Because the ID is "МУ#33", an MM unit at address 33 below gets the
                // same ID, and AddVertex turns it away.
                AddVertex(new Vertex("МУ#" + 33, VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_MM, 0, descript, (byte)33));
            }
            else
                if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev.MstrDevID.DevAddr) == (byte)Utils.t_cbnt_ntwrk_dev_type.MSTR)
            {
                AddVertex(new Vertex("ЦКК#" + 81, VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_MSTR, 0, descript, (byte)81));
            }


            if (cbnt_ntwrk_spec.ContainsDevType(Utils.t_cbnt_ntwrk_dev_type.ERM))
            {
                Device_t.t_cbnt_ntwrk_unit_spec[] erms = cbnt_ntwrk_spec.GetSpecUnits(Utils.t_cbnt_ntwrk_dev_type.ERM);
                if (erms != null)
                {
                    for (int i = 0; i < erms.Length; i++)
                    {
                        // Only units with status bit 0x2 set get a vertex; all others are left out
                        // of the tree.
                        if ((erms[i].status & 0x2) != 0)
                        {
                            descript = new List<string>();

                            int _dev_adr = erms[i].dev_add - 18;
                            // An address outside the settings range still gets a vertex, just with
                            // an empty description. For example, with 4 ERM settings entries,
                            // address 25 gives index 7 and no state line.
                            if (_dev_adr >= 0 && _dev_adr < _dev.dev_erm_settings_rd.Length)
                            {
                                UInt16 dev_state = device.GetDevState(erms[i].dev_add);
                                if (dev_state != 0)
                                {
                                    if ((dev_state & 0x2) == 0)
                                        descript.Add("Выведен");
                                    else
                                        descript.Add("Введен");
                                }
                                else
                                    descript.Add("Состояние неизвестно");


                            }
                            // ERM vertices go to group 1 and keep their address as Tag, which the
                            // click event later reports.
                            AddVertex(new Vertex("МИР#" + erms[i].dev_add.ToString(), VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_ERM, 1, descript, erms[i].dev_add));
                        }

                    }
                }
            }

            if (cbnt_ntwrk_spec.ContainsDevType(Utils.t_cbnt_ntwrk_dev_type.MM))
            {
                Device_t.t_cbnt_ntwrk_unit_spec[] mms = cbnt_ntwrk_spec.GetSpecUnits(Utils.t_cbnt_ntwrk_dev_type.MM);
                if (mms != null)
                {
                    for (int i = 0; i < mms.Length; i++)
                    {
                        if ((mms[i].status & 0x2) != 0)
                        {
                            descript = new List<string>();

                            int _dev_num = mms[i].dev_add - 33;
                            if (_dev_num >= 0 && _dev_num < _dev.dev_mm_settings_rd.Length)
                            {
                                UInt16 dev_state = device.GetDevState(mms[i].dev_add);
                                if (dev_state != 0)
                                {
                                    if ((dev_state & 0x2) == 0)
                                        descript.Add("Выведен");
                                    else
                                        descript.Add("Введен");
                                }
                                else
                                    descript.Add("Состояние неизвестно");


                            }
                            // MM units go to group 2, with the same "МУ#" prefix as an MM master.
                            AddVertex(new Vertex("МУ#" + mms[i].dev_add.ToString(), VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_MM, 2, descript, mms[i].dev_add));
                        }

                    }
                }
            }

            if (cbnt_ntwrk_spec.ContainsDevType(Utils.t_cbnt_ntwrk_dev_type.RXTX))
            {
                Device_t.t_cbnt_ntwrk_unit_spec[] arm = cbnt_ntwrk_spec.GetSpecUnits(Utils.t_cbnt_ntwrk_dev_type.RXTX);
                if (arm != null)
                {
                    for (int i = 0; i < arm.Length; i++)
                    {
                        // Only addresses 50 to 53 are taken, which RefreshCbntNtwrkTree maps to
                        // indexes 0 to 3. These vertices get group 3 and no state line until a
                        // refresh.
                        if (arm[i].dev_add >= 50 && arm[i].dev_add <= 53)
                        {
                            if ((arm[i].status & 0x2) != 0)
                            {
                                descript = new List<string>();

                                AddVertex(new Vertex("RX#" + arm[i].dev_add, VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_RX, 3, descript, arm[i].dev_add));
                            }
                        }
                    }
                }
            }

            
            
            if (cbnt_ntwrk_spec.ContainsDevType(Utils.t_cbnt_ntwrk_dev_type.COMMON))
            {
                Device_t.t_cbnt_ntwrk_unit_spec[] cmn = cbnt_ntwrk_spec.GetSpecUnits(Utils.t_cbnt_ntwrk_dev_type.COMMON);
                if (cmn != null)
                {
                    for (int i = 0; i < cmn.Length; i++)
                    {
                        // Takes addresses 66 to 78 only. The label is the specification's
                        // description for the type and subtype derived from the address, then "#"
                        // and the address; the group is 4.
                        if (cmn[i].dev_add >= 66 && cmn[i].dev_add <= 78)
                        {
                            if ((cmn[i].status & 0x2) != 0)
                            {
                                descript = new List<string>();

                                Utils.t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(cmn[i].dev_add);
                                Utils.t_cbnt_ntwrk_dev_type type = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(cmn[i].dev_add);
                                AddVertex(new Vertex(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(type, subtype) + "#" + cmn[i].dev_add, VertexTypes_t.t_DEVICE, VertexSubTypes_t.t_COMMON_DEV, 4, descript, cmn[i].dev_add));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the vertices and pairs for one command (ПА) of a device's switching matrix, drawn
        /// in MediumBlue, for rdrw_comm_mx_v2 to lay out. IDs carry the device and command numbers,
        /// so calls for different devices or commands can fill the same graph. If an exception is
        /// thrown inside, the method returns and keeps the vertices already added.
        /// </summary>
        public void BuildCommMxv2TreeByCommand(Device_t.t_erm_pa_comm_mx_v2_struct _comm_mx, byte _dev_num, byte _command_num)
        {
            try
            {
                KnownColor[] kc = Utils.ViewUtils.GetColorsArr(64);

                _type = GraphType_t.t_COMM_MX_V2;
                // An empty command adds nothing at all.
                if (!Device_t.Comm_MX_PA_IsEmpty(_comm_mx))
                {
                    // Example: device 20 and command 2 give "С20. ПА3". The number shown is
                    // 1-based, while the group argument stays _command_num.
                    Vertex comm_vrtx = new Vertex("С" + _dev_num.ToString() + ". ПА" + (_command_num + 1).ToString(),
                        VertexTypes_t.t_COMMAND, VertexSubTypes_t.t_COMM_MX_V2, _command_num);
                    // Status carries the device number; rdrw_comm_mx_v2 uses it to pick out each
                    // device's vertices, for devices 18 to 30.
                    comm_vrtx.Status = _dev_num;
                    Vertex _main_sw_grp = null;
                    List<Vertex> groups = new List<Vertex>();
                    List<Vertex> relays = new List<Vertex>();
                    SolidBrush brush = new SolidBrush(Color.MediumBlue);
                    AddVertex(comm_vrtx);

                    // Walks the command's 25 key groups; groups of length 0 are skipped.
                    for (int i = 0; i < 25; i++)
                    {
                        if (Device_t.Comm_MX_PA_Get_Group_Length(_comm_mx, i) != 0)
                        {
                            Utils.t_key_group_logic_type grp_logics = Device_t.Comm_MX_PA_Get_Group_Logic(_comm_mx, i);
                            VertexSubTypes_t grp_logic;
                            // Only AND and OR logic keep a subtype. Any other logic value maps to
                            // t_NONE, which makes even group 0 an ordinary switch group.
                            switch (grp_logics)
                            {
                                case Utils.t_key_group_logic_type.L_TYPE_AND:
                                    grp_logic = VertexSubTypes_t.t_AND;
                                    break;
                                case Utils.t_key_group_logic_type.L_TYPE_OR:
                                    grp_logic = VertexSubTypes_t.t_OR;
                                    break;
                                default:
                                    grp_logic = VertexSubTypes_t.t_NONE;
                                    break;
                            }

                            // Group 0 with AND or OR logic becomes the permission group, which
                            // sits between the command and all the other groups; it gets no relay.
                            if (grp_logic != VertexSubTypes_t.t_NONE && i == 0)
                            {
                                _main_sw_grp = new Vertex("С" + _dev_num.ToString() + ". SW_GROUP_" + _command_num.ToString() + "_" + i.ToString(),
                                    VertexTypes_t.t_PERMIT_SWITCH_GROUP, grp_logic, _command_num);
                                Byte[] sw_grp = Device_t.Comm_MX_PA_Get_Group_Switches(_comm_mx, i);
                                if (sw_grp != null)
                                {
                                    for (int j = 0; j < sw_grp.Length; j++)
                                    {
                                        // Switch numbers are shown 1-based: switch byte 0 becomes
                                        // "RSX1".
                                        _main_sw_grp.Description.Add("RSX" + (sw_grp[j] + 1).ToString());
                                    }
                                }
                                _main_sw_grp.Value = i;
                                _main_sw_grp.Status = _dev_num;
                                AddVertex(_main_sw_grp);
                            }
                            else
                            {
                                // The other groups become switch groups; for example, group 5 of
                                // command 2 on device 20 gets the ID "С20. SW_GROUP_2_5".
                                Vertex _sw_grp = new Vertex("С" + _dev_num.ToString() + ". SW_GROUP_" + _command_num.ToString() + "_" + i.ToString(), VertexTypes_t.t_SWITCH_GROUP, grp_logic, _command_num);
                                Byte[] sw_grp = Device_t.Comm_MX_PA_Get_Group_Switches(_comm_mx, i);
                                // When the switch list is null, the group vertex is built but
                                // never added, and no relay is made for it.
                                if (sw_grp != null)
                                {
                                    for (int j = 0; j < sw_grp.Length; j++)
                                    {
                                        _sw_grp.Description.Add("RSX" + (sw_grp[j] + 1).ToString());
                                    }

                                    groups.Add(_sw_grp);
                                    _sw_grp.Value = i;
                                    _sw_grp.Status = _dev_num;
                                    AddVertex(_sw_grp);

                                    // One relay is added per added switch group, in the same loop
                                    // order; rdrw_comm_mx_v2 depends on this to align relay j with
                                    // switch group j. The ID uses the 1-based command number, e.g.
                                    // "С20. RELAY_3_5".
                                    Vertex _rly = new Vertex("С" + _dev_num.ToString() + ". RELAY_" + (_command_num + 1).ToString() + "_" + i.ToString(),
                                        VertexTypes_t.t_RELAY, VertexSubTypes_t.t_COMM_MX_V2, _command_num);
                                    // Value is the group index, which comm_mx_cntrl_get passes to
                                    // GetRelayContacts to label the relay contacts.
                                    _rly.Value = i;
                                    string dev_num = "C" + _dev_num.ToString();
                                    _rly.caption = dev_num;
                                    _rly.Description.Add(dev_num);   // Устройство шлет команду
                                    // comm_mx_cntrl_get shows Description[1] as the relay caption,
                                    // so this line must stay the second entry.
                                    _rly.Description.Add("РЕЛЕ " + i.ToString());   // Реле
                                    _rly.Status = _dev_num;
                                    relays.Add(_rly);
                                    AddVertex(_rly);
                                    // Both ends were added just above, so AddPair accepts this
                                    // link.
                                    AddPair(new Pair(_sw_grp, _rly, brush));
                                }
                            }
                        }
                    }
                    // With a permission group, the chain is command, then permission group, then
                    // each switch group. Without one, the command links straight to each switch
                    // group, and a command with no added groups gets no links.
                    if (_main_sw_grp != null)
                    {
                        AddPair(new Pair(comm_vrtx, _main_sw_grp, brush));
                        foreach (Vertex vrtx in groups)
                        {
                            AddPair(new Pair(_main_sw_grp, vrtx, brush));
                        }
                    }
                    else
                    {
                        if (groups.Count > 0)
                        {
                            foreach (Vertex vrtx in groups)
                            {
                                AddPair(new Pair(comm_vrtx, vrtx, brush));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the same build as BuildCommMxv2TreeByCommand for every command in the array, using
        /// the array index as the command number and a separate color for each command. Empty
        /// commands are skipped but still use up their index, so the numbering follows array
        /// positions.
        /// </summary>
        public void BuildCommMXv2Tree(Device_t.t_erm_pa_comm_mx_v2_struct[] _comm_mx, byte _dev_num)
        {
            // One color per array element; kc[k] supplies the brush for command k.
            KnownColor[] kc = Utils.ViewUtils.GetColorsArr(_comm_mx.Length);

            _type = GraphType_t.t_COMM_MX_V2;
            for (int k = 0; k < _comm_mx.Length; k++)     // Бегаем по ПА
            {
                Device_t.t_erm_pa_comm_mx_v2_struct _cmx_v2 = _comm_mx[k];
                if (!Device_t.Comm_MX_PA_IsEmpty(_cmx_v2))
                {
                    Vertex comm_vrtx = new Vertex("С" + _dev_num.ToString() + ". ПА" + (k + 1).ToString(),
                        VertexTypes_t.t_COMMAND, VertexSubTypes_t.t_COMM_MX_V2, k);
                    comm_vrtx.Status = _dev_num;
                    Vertex _main_sw_grp = null;
                    List<Vertex> groups = new List<Vertex>();
                    List<Vertex> relays = new List<Vertex>();
                    // Every link of command k uses this brush, so commands can be told apart by
                    // color unless IsColored is false.
                    SolidBrush brush = new SolidBrush(Color.FromKnownColor(kc[k]));
                    AddVertex(comm_vrtx);

                    for (int i = 0; i < 25; i++)
                    {
                        if (Device_t.Comm_MX_PA_Get_Group_Length(_cmx_v2, i) != 0)
                        {
                            Utils.t_key_group_logic_type grp_logics = Device_t.Comm_MX_PA_Get_Group_Logic(_cmx_v2, i);
                            VertexSubTypes_t grp_logic;
                            switch (grp_logics)
                            {
                                case Utils.t_key_group_logic_type.L_TYPE_AND:
                                    grp_logic = VertexSubTypes_t.t_AND;
                                    break;
                                case Utils.t_key_group_logic_type.L_TYPE_OR:
                                    grp_logic = VertexSubTypes_t.t_OR;
                                    break;
                                default:
                                    grp_logic = VertexSubTypes_t.t_NONE;
                                    break;
                            }

                            if (grp_logic != VertexSubTypes_t.t_NONE && i == 0)
                            {
                                _main_sw_grp = new Vertex("С" + _dev_num.ToString() + ". SW_GROUP_" + k.ToString() + "_" + i.ToString(),
                                    VertexTypes_t.t_PERMIT_SWITCH_GROUP, grp_logic, k);
                                Byte[] sw_grp = Device_t.Comm_MX_PA_Get_Group_Switches(_cmx_v2, i);
                                if (sw_grp != null)
                                {
                                    for (int j = 0; j < sw_grp.Length; j++)
                                    {
                                        _main_sw_grp.Description.Add("RSX" + (sw_grp[j] + 1).ToString());
                                    }
                                }
                                _main_sw_grp.Value = i;
                                _main_sw_grp.Status = _dev_num;
                                AddVertex(_main_sw_grp);
                            }
                            else
                            {
                                Vertex _sw_grp = new Vertex("С" + _dev_num.ToString() + ". SW_GROUP_" + k.ToString() + "_" + i.ToString(), VertexTypes_t.t_SWITCH_GROUP, grp_logic, k);
                                Byte[] sw_grp = Device_t.Comm_MX_PA_Get_Group_Switches(_cmx_v2, i);
                                if (sw_grp != null)
                                {
                                    for (int j = 0; j < sw_grp.Length; j++)
                                    {
                                        _sw_grp.Description.Add("RSX" + (sw_grp[j] + 1).ToString());
                                    }

                                    groups.Add(_sw_grp);
                                    _sw_grp.Value = i;
                                    _sw_grp.Status = _dev_num;
                                    AddVertex(_sw_grp);

                                    // The relay ID uses k+1 while the switch group ID uses k; for
                                    // example, k=0 and group 3 give "…SW_GROUP_0_3" and
                                    // "…RELAY_1_3".
                                    Vertex _rly = new Vertex("С" + _dev_num.ToString() + ". RELAY_" + (k + 1).ToString() + "_" + i.ToString(),
                                        VertexTypes_t.t_RELAY, VertexSubTypes_t.t_COMM_MX_V2, k);
                                    _rly.Value = i;
                                    string dev_num = "C" + _dev_num.ToString();
                                    _rly.caption = dev_num;
                                    _rly.Description.Add(dev_num);   // Устройство шлет команду
                                    _rly.Description.Add("РЕЛЕ " + i.ToString());   // Реле
                                    _rly.Status = _dev_num;
                                    relays.Add(_rly);
                                    AddVertex(_rly);
                                    AddPair(new Pair(_sw_grp, _rly, brush));
                                }
                            }
                        }
                    }
                    if (_main_sw_grp != null)
                    {
                        AddPair(new Pair(comm_vrtx, _main_sw_grp, brush));
                        foreach (Vertex vrtx in groups)
                        {
                            AddPair(new Pair(_main_sw_grp, vrtx, brush));
                        }
                    }
                    else
                    {
                        if (groups.Count > 0)
                        {
                            foreach (Vertex vrtx in groups)
                            {
                                AddPair(new Pair(comm_vrtx, vrtx, brush));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns where a link attaches to a control, in the parent's coordinates: the control's
        /// position plus its start or end point, moved 3 pixels outward. Only exact Command and
        /// Relay types are recognized; anything else gives (0,0). Example: a Command at Left 384
        /// with EndPoint.X 110 gives X 497.
        /// </summary>
        private Point GetLinkPoint(Control _control, LinkPointType_t _point_type)
        {
            Point _pt = new Point();
            Type ctrl_type = _control.GetType();

            if (ctrl_type == typeof(Command))
            {
                Command cmd = (Command)_control;
                switch (_point_type)
                {
                    case LinkPointType_t.t_START:
                        {
                            _pt.X = cmd.Left + (cmd.StartPoint.X - 3);
                            _pt.Y = cmd.Top + cmd.StartPoint.Y;
                            break;
                        }
                    case LinkPointType_t.t_END:
                        {
                            _pt.X = cmd.Left + (cmd.EndPoint.X + 3);
                            _pt.Y = cmd.Top + cmd.EndPoint.Y;
                            break;
                        }
                }
            }
            else
                    if (ctrl_type == typeof(Relay))
            {
                Relay rly = (Relay)_control;
                switch (_point_type)
                {
                    case LinkPointType_t.t_START:
                        {
                            _pt.X = rly.Left + (rly.StartPoint.X - 3);
                            _pt.Y = rly.Top + rly.StartPoint.Y;
                            break;
                        }
                    case LinkPointType_t.t_END:
                        {
                            _pt.X = rly.Left + (rly.EndPoint.X + 3);
                            _pt.Y = rly.Top + rly.EndPoint.Y;
                            break;
                        }
                }
            }
            return _pt;
        }

        // Получение максимального значения
        private int get_max_value(int[] _arr)
        {
            int _val = 0;
            // Sorts the caller's array in place before taking its last element, so the array comes
            // back reordered; an empty array throws on the index.
            Array.Sort(_arr);
            _val = _arr[_arr.Length - 1];
            return _val;
        }

        /// <summary>
        /// Creates the control for one matrix vertex without placing it; the caller sets Left, Top,
        /// Tag and the click handler. Vertex types other than the four handled here return null.
        /// </summary>
        private Control comm_mx_cntrl_get(Vertex _vrtx)
        {
            switch (_vrtx.type)
            {
                case VertexTypes_t.t_PERMIT_SWITCH_GROUP:
                    {
                        // Выбираем строку соединений (логическое соединение между группами ПА)
                        Command perm_sw_grp_cmd = new Command();
                        // The logic line comes first, then one line per switch taken from
                        // Description.
                        switch (_vrtx.subtype)
                        {
                            case VertexSubTypes_t.t_OR:
                                perm_sw_grp_cmd.Text.Add("[ИЛИ]");
                                break;
                            case VertexSubTypes_t.t_AND:
                                perm_sw_grp_cmd.Text.Add("[И]");
                                break;
                        }
                        // Выбираем строки с описанием группы реле 
                        foreach (string itm in _vrtx.Description)
                        {
                            perm_sw_grp_cmd.Text.Add(itm);
                        }
                        perm_sw_grp_cmd.TextVisible = true;
                        // Both link points are shown because a group sits between the command or
                        // permission group and the nodes after it.
                        perm_sw_grp_cmd.StartPointVisible = true;
                        perm_sw_grp_cmd.EndPointVisible = true;
                        perm_sw_grp_cmd.Width = 110;
                        perm_sw_grp_cmd.UpdateSize();
                        return perm_sw_grp_cmd;
                    }
                case VertexTypes_t.t_SWITCH_GROUP:
                    {
                        // Выбираем строку соединений (логическое соединение между группами ПА)
                        Command sw_grp_cmd = new Command();
                        switch (_vrtx.subtype)
                        {
                            case VertexSubTypes_t.t_OR:
                                sw_grp_cmd.Text.Add("[ИЛИ]");
                                break;
                            case VertexSubTypes_t.t_AND:
                                sw_grp_cmd.Text.Add("[И]");
                                break;
                        }
                        // Выбираем строки с описанием группы реле 
                        foreach (string itm in _vrtx.Description)
                        {
                            sw_grp_cmd.Text.Add(itm);
                        }
                        sw_grp_cmd.TextVisible = true;
                        sw_grp_cmd.StartPointVisible = true;
                        sw_grp_cmd.EndPointVisible = true;
                        sw_grp_cmd.Width = 110;
                        sw_grp_cmd.UpdateSize();
                        return sw_grp_cmd;
                    }
                case VertexTypes_t.t_COMMAND:
                    {
                        Command cignl = new Command();
                        cignl.Text.Add(_vrtx.ID);
                        foreach (string itm in _vrtx.Description)
                        {
                            cignl.Text.Add(itm);
                        }
                        cignl.TextVisible = true;
                        // A command is only ever a link source, so only its end point is shown.
                        cignl.StartPointVisible = false;
                        cignl.EndPointVisible = true;
                        cignl.Width = 110;
                        cignl.UpdateSize();
                        return cignl;
                    }
                case VertexTypes_t.t_RELAY:
                    {
                        Relay rel = new Relay();
                        rel.TextVisible = true;
                        rel.Text = _vrtx.caption;    // Устройство, посылающее команду

                        // GetRelayContacts receives the group index stored in Value, and its first
                        // two bytes label the two contacts; fewer than two bytes would throw here.
                        byte[] _eps = Device_t.GetRelayContacts(_vrtx.Value);
                        byte _ep1, _ep2;
                        _ep1 = _eps[0];
                        _ep2 = _eps[1];
                        rel.EP1_Caption = _ep1.ToString();
                        rel.EP2_Caption = _ep2.ToString();
                        if (_vrtx.Description.Count >= 2)
                        {
                            string strt = _vrtx.Description[1];
                            rel.RelayCaption = strt;
                        }
                        rel.RelayPosition = false;
                        rel.Width = 112;
                        return rel;
                    }
            }
            return null;
        }

        // Метод выделения группы
        public void SelectNode(string ID)
        {
            // Highlights one node by ID in gold without clearing other selections, unlike the
            // click handlers. A null or unknown ID, or a vertex that has not been drawn, does
            // nothing.
            if (ID != null)
            {
                Vertex vrtx = SearchVertexByName(ID);
                if (vrtx != null)
                {
                    if (vrtx.visual_control != null)
                    {
                        // The type must match exactly, so a subclass of Command or Relay is not
                        // highlighted.
                        if (vrtx.visual_control.GetType() == typeof(Command))
                        {
                            Command cmd = (Command)vrtx.visual_control;
                            cmd.SelectionBrush = Brushes.Gold;
                            cmd.IsSelected = true;
                            cmd.Refresh();
                        }
                        else
                        if (vrtx.visual_control.GetType() == typeof(Relay))
                        {
                            Relay rly = (Relay)vrtx.visual_control;
                            rly.IsSelected = true;
                            rly.SelectionBrush = Brushes.Gold;
                            rly.Refresh();
                        }
                    }
                }
            }
        }

        //   ======================================= ОТРИСОВКА =============================
        private void rdrw_comm_mx_v2()   // Метод отрисовки нормальной матрицы V2  
        {
            // Five column counters, each holding the next free Top in pixels, all starting at 10.
            // Only counters 1 and 2 are advanced; the others take part only in the leveling below.
            int[] _cntr = new int[5] { 10, 10, 10, 10, 10 };                        // Начальный отступ слева
            int _max = 0;
            List<Control> _vrtxes = new List<Control>();
            // Walks command numbers 0 to 63, the group numbers the builders gave to each command's
            // vertices. For each command it walks devices 18 to 30 by Status, so every command and
            // device block is laid out separately.
            for (int i = 0; i < 64; i++)
            {
                List<Vertex> _lst = SearchVertexByGroup(i);     // Выбираем вершины, относящиеся к одному ПА
                // Выделяем вершины разных типов
                // Входная команда
                List<Vertex> _comm = _lst.FindAll(x => x.type == VertexTypes_t.t_COMMAND);
                // Корневой переключатель
                List<Vertex> _main_sw_grp = _lst.FindAll(x => x.type == VertexTypes_t.t_PERMIT_SWITCH_GROUP);
                // Ключи (Коммутаторы)
                {
                    // Группы ключей
                    List<Vertex> _sw_grp = _lst.FindAll(x => x.type == VertexTypes_t.t_SWITCH_GROUP);
                    // Реле (входной с устройства-источника, выходной с коммутатора-получателя)
                    List<Vertex> _relays = _lst.FindAll(x => x.type == VertexTypes_t.t_RELAY);

                    // Обработка подгрупп
                    for (int _dev_num = 18; _dev_num <= 30; _dev_num++)         //    <--   Бежим по входным командам...
                    {
                        // Расчет максимальногозначения

                        // Расчет максимальногозначения
                        Array.Sort(_cntr);
                        // Levels all counters to the largest value before each device, so the next
                        // block starts below everything drawn so far; {10, 10, 130, 10, 10}
                        // becomes all 130. The sort serves only to find that maximum, since every
                        // entry is then overwritten.
                        _max = _cntr[_cntr.Length - 1];
                        for (int _dvc = 0; _dvc < _cntr.Length; _dvc++)
                            _cntr[_dvc] = _max;



                        // Picks this device's command, permission group, switch groups and relays
                        // from the vertices of this command number.
                        Vertex _corr_comm = (Vertex)_comm.Find(x => x.Status == _dev_num);
                        Vertex _nd_sw2 = (Vertex)_main_sw_grp.Find(x => x.Status == _dev_num);
                        List<Vertex> _sw_grps = _sw_grp.FindAll(x => x.Status == _dev_num);
                        List<Vertex> _rly = _relays.FindAll(x => x.Status == _dev_num);


                        // Объект для временного хранения вершин
                        if (_sw_grps.Count > 0)
                        {
                            for (int j = 0; j < _sw_grps.Count; j++)
                            {
                                // Switch groups stack in column 384, starting from counter 2. Each
                                // Tag holds the vertex ID so the click handler can find the
                                // vertex.
                                Command _swgrp = comm_mx_cntrl_get(_sw_grps[j]) as Command;
                                _swgrp.Left = DEF_SPACE_BETWEEN_NODES_X * 2;
                                _swgrp.Top = _cntr[2];
                                _swgrp.Click += new EventHandler(_comm_mx_node_Click);
                                _cntr[2] += (DEF_SPACE_BETWEEN_NODES_Y + _swgrp.Height);
                                _vrtxes.Add(_swgrp);
                                _swgrp.Tag = _sw_grps[j].ID;
                                _sw_grps[j].visual_control = _swgrp;
                            }
                        }
                        if (_rly.Count > 0)
                        {
                            for (int j = 0; j < _rly.Count; j++)
                            {
                                Relay _rl = comm_mx_cntrl_get(_rly[j]) as Relay;
                                _rl.Left = DEF_SPACE_BETWEEN_NODES_X * 3;
                                _rl.Click += new EventHandler(_comm_mx_node_Click);
                                // Relay j is centered on switch group j; when the relay is as tall
                                // as the group or taller, it aligns to the group's top. Example:
                                // group height 60 and relay height 40 give Top = group Top + 10.
                                int _y = ((_sw_grps[j].visual_control.Height - _rl.Height) / 2);
                                if (_y > 0)
                                {
                                    _rl.Top = _sw_grps[j].visual_control.Top + _y;   // По центру обеспечивающего реле
                                }
                                else
                                    _rl.Top = _sw_grps[j].visual_control.Top;
                                _rl.Tag = _rly[j].ID;
                                _vrtxes.Add(_rl);
                                _rly[j].visual_control = _rl;
                            }
                        }
                        // The permission group goes in column 192, centered on the first switch
                        // group; with no switch groups, its Top stays at the control's default.
                        if (_nd_sw2 != null)
                        {
                            Command _cmd = comm_mx_cntrl_get(_nd_sw2) as Command;    // Получить управляющий элемент, 
                            _cmd.Left = DEF_SPACE_BETWEEN_NODES_X;
                            if (_sw_grps.Count > 0)
                            {
                                int _y = ((_sw_grps[0].visual_control.Height - _cmd.Height) / 2);
                                if (_y > 0)
                                {
                                    _cmd.Top = _sw_grps[0].visual_control.Top + _y;
                                }
                                else
                                    _cmd.Top = _sw_grps[0].visual_control.Top;
                            }
                            _cmd.Click += new EventHandler(_comm_mx_node_Click);
                            _cmd.Tag = _nd_sw2.ID;
                            // Counter 1 grows here but matters only through the leveling at the
                            // next device.
                            _cntr[1] += (DEF_SPACE_BETWEEN_NODES_Y + _cmd.Height);
                            _vrtxes.Add(_cmd);
                            _nd_sw2.visual_control = _cmd;
                        }
                        // The command goes in column 0, centered on the permission group when
                        // there is one, otherwise on the first switch group.
                        if (_corr_comm != null)
                        {
                            Command _cmd = comm_mx_cntrl_get(_corr_comm) as Command;    // Получить управляющий элемент, 
                            _cmd.Left = 0;
                            if (_nd_sw2 != null)
                            {
                                int _y = ((_nd_sw2.visual_control.Height - _cmd.Height) / 2);
                                if (_y > 0)
                                {
                                    _cmd.Top = _nd_sw2.visual_control.Top + _y;
                                }
                                else
                                    _cmd.Top = _nd_sw2.visual_control.Top;
                            }
                            else
                                if (_sw_grps.Count > 0)
                            {
                                int _y = ((_sw_grps[0].visual_control.Height - _cmd.Height) / 2);
                                if (_y > 0)
                                {
                                    _cmd.Top = _sw_grps[0].visual_control.Top + _y;
                                }
                                else
                                    _cmd.Top = _sw_grps[0].visual_control.Top;
                            }
                            _cmd.Click += new EventHandler(_comm_mx_node_Click);
                            _cmd.Tag = _corr_comm.ID;
                            _vrtxes.Add(_cmd);
                            _corr_comm.visual_control = _cmd;
                        }
                    }
                }
            }
            // The collection is replaced only when some node was laid out; the links are added
            // after the nodes.
            if (_vrtxes.Count > 0)
            {
                OwnerControls.Clear();
                OwnerControls.AddRange(_vrtxes.ToArray());
            }

            // Links run from the source's end point to the target's start point; pairs with an
            // undrawn end are skipped.
            foreach (Pair pr in Pairs)
            {
                if (pr.from.visual_control != null && pr.to.visual_control != null)
                {
                    Point _stPt = GetLinkPoint(pr.from.visual_control, LinkPointType_t.t_END);
                    Point _enPt = GetLinkPoint(pr.to.visual_control, LinkPointType_t.t_START);
                    Brush br;
                    if (IsColored) br = pr.brush; else br = Brushes.Black;
                    // Equal heights give one straight segment; otherwise the link is an elbow of
                    // three segments with the vertical part halfway across. Example: (302, 40) to
                    // (381, 90) bends at X 341, giving (302,40)-(341,40)-(341,90)-(381,90).
                    if (_stPt.Y == _enPt.Y)                 // Ищем элементы, с соответствующие одной и той же ПА
                    {
                        LinkLine lnk = new LinkLine(_stPt, _enPt, br, DEF_LINK_WIDTH);
                        lnk.Click += new EventHandler(_comm_mx_node_Click);
                        // Tag holds the source vertex's first group, which is the command number,
                        // and Status holds the device. The click handler highlights every other
                        // segment that shares both values.
                        lnk.Tag = pr.from.groups[0];
                        lnk.Status = pr.from.Status;
                        OwnerControls.Add(lnk);
                    }
                    else
                    {
                        // Рисуем ломаные линии
                        Point _pt1 = new Point(_stPt.X + (_enPt.X - _stPt.X) / 2, _stPt.Y);
                        Point _pt2 = new Point(_stPt.X + (_enPt.X - _stPt.X) / 2, _enPt.Y);
                        LinkLine lnk1 = new LinkLine(_stPt, _pt1, br, DEF_LINK_WIDTH);
                        LinkLine lnk2 = new LinkLine(_pt1, _pt2, br, DEF_LINK_WIDTH);
                        LinkLine lnk3 = new LinkLine(_pt2, _enPt, br, DEF_LINK_WIDTH);
                        lnk1.Click += new EventHandler(_comm_mx_node_Click);
                        lnk1.Tag = pr.from.groups[0];
                        lnk1.Status = pr.from.Status;
                        lnk2.Click += new EventHandler(_comm_mx_node_Click);
                        lnk2.Tag = pr.from.groups[0];
                        lnk2.Status = pr.from.Status;
                        lnk3.Click += new EventHandler(_comm_mx_node_Click);
                        lnk3.Tag = pr.from.groups[0];
                        lnk3.Status = pr.from.Status;
                        OwnerControls.Add(lnk1);
                        OwnerControls.Add(lnk2);
                        OwnerControls.Add(lnk3);
                    }
                }
            }
        }


        /// <summary>
        /// Метод отрисовки графа в соответствии с установленным типом
        /// </summary>
        public void Redraw()
        {
            // Clears every control first, so earlier nodes and links disappear even when the new
            // layout adds nothing.
            OwnerControls.Clear();
            if (_type == GraphType_t.t_COMM_MX_V2)
            {
                // Matrix graphs use their own layout; every other type, including t_NONE, takes
                // the column layout below.
                rdrw_comm_mx_v2();
            }
            else
            {
                // Four column counters starting at 10. Counter 0 serves MM devices and input
                // commands, 1 serves ERM devices and logic nodes, 2 serves RX devices, common
                // devices and switches, and 3 serves the master and relays.
                int[] _cntr = new int[4] { 0, 0, 0, 0 };                        // Начальный отступ слева
                for (int j = 0; j < _cntr.Length; j++)
                {
                    _cntr[j] += 10;
                }
                // Vertices are placed in list order, so each column fills from the top down in
                // insertion order.
                foreach (Vertex vrtx in Vertexes)
                {
                    switch (vrtx.type)
                    {
                        case VertexTypes_t.t_DEVICE:
                            Command dev_cmd = new Command();
                            switch (vrtx.subtype)
                            {
                                case VertexSubTypes_t.t_MSTR:
                                    dev_cmd.AutoChangeSize = true;
                                    dev_cmd.UpdateSize();

                                    // The master takes its Top from counter 3 but advances counter
                                    // 2. Counter 2 serves the RX and common devices that share its
                                    // Left of 359 (192*3/2+71), so they stack below the master.
                                    dev_cmd.Top = _cntr[3];
                                    dev_cmd.Left = DEF_SPACE_BETWEEN_NODES_X * 3 / 2 + 71;
                                    dev_cmd.StartPointVisible = false;
                                    dev_cmd.EndPointVisible = false;

                                    dev_cmd.Width = 120;
                                    _cntr[2] += (DEF_SPACE_BETWEEN_NODES_Y + dev_cmd.Height);     // ЦКК
                                    break;
                                case VertexSubTypes_t.t_MM:
                                    dev_cmd.AutoChangeSize = true;
                                    dev_cmd.UpdateSize();

                                    dev_cmd.Top = _cntr[0];
                                    dev_cmd.Width = 120;
                                    _cntr[0] += (DEF_SPACE_BETWEEN_NODES_Y + dev_cmd.Height);
                                    dev_cmd.StartPointVisible = false;
                                    dev_cmd.EndPointVisible = false;

                                    dev_cmd.Left = 25;
                                    break;
                                case VertexSubTypes_t.t_ERM:
                                    dev_cmd.AutoChangeSize = true;
                                    dev_cmd.UpdateSize();
                                    dev_cmd.StartPointVisible = false;
                                    dev_cmd.EndPointVisible = false;

                                    dev_cmd.Left = DEF_SPACE_BETWEEN_NODES_X;
                                    dev_cmd.Top = _cntr[1];
                                    dev_cmd.Width = 120;
                                    _cntr[1] += (DEF_SPACE_BETWEEN_NODES_Y + dev_cmd.Height);
                                    break;
                                case VertexSubTypes_t.t_RX:
                                    dev_cmd.AutoChangeSize = true;
                                    dev_cmd.UpdateSize();
                                    dev_cmd.StartPointVisible = false;
                                    dev_cmd.EndPointVisible = false;

                                    dev_cmd.Left = DEF_SPACE_BETWEEN_NODES_X * 3 / 2 + 71;
                                    dev_cmd.Top = _cntr[2];
                                    dev_cmd.Width = 120;
                                    _cntr[2] += (DEF_SPACE_BETWEEN_NODES_Y + dev_cmd.Height);
                                    break;
                                case VertexSubTypes_t.t_COMMON_DEV:
                                    dev_cmd.AutoChangeSize = true;
                                    dev_cmd.UpdateSize();
                                    dev_cmd.StartPointVisible = false;
                                    dev_cmd.EndPointVisible = false;

                                    dev_cmd.Left = DEF_SPACE_BETWEEN_NODES_X * 3 / 2 + 71;
                                    dev_cmd.Top = _cntr[2];
                                    dev_cmd.Width = 120;
                                    _cntr[2] += (DEF_SPACE_BETWEEN_NODES_Y + dev_cmd.Height);
                                    break;
                            }

                            // The text is the ID followed by the description lines, the same
                            // layout RefreshCbntNtwrkTree later rewrites.
                            dev_cmd.Text.Add(vrtx.ID);
                            for (int i = 0; i < vrtx.Description.Count; i++)
                            {
                                dev_cmd.Text.Add(vrtx.Description[i]);
                            }
                            dev_cmd.TextVisible = true;
                            dev_cmd.Click += new EventHandler(_dev_node_Click);
                            // The device address travels in Tag to _dev_node_Click, which reports
                            // it as NodeValue.
                            dev_cmd.Tag = vrtx.Tag;
                            GraphEvArgs e = new GraphEvArgs();
                            e.OwnerVertex = vrtx;

                            OwnerControls.Add(dev_cmd);
                            vrtx.visual_control = dev_cmd;

                            // Raised after visual_control is set, so NodeOnShow handlers can work
                            // with the placed control.
                            OnShowEvent(e);
                            break;

                        case VertexTypes_t.t_COMMAND:
                            {
                                Command comm_cmd = new Command();
                                // Выясняем тип команды
                                switch (vrtx.subtype)
                                {
                                    case VertexSubTypes_t.t_NONE:       // Входная команда
                                        {
                                            comm_cmd.Top = _cntr[0];
                                            _cntr[0] += DEF_SPACE_BETWEEN_NODES_Y + comm_cmd.Height;
                                            comm_cmd.Left = 0;
                                            comm_cmd.Text.Add(vrtx.caption);     // На название команды ссылаемся через caption, поскольку можем потерять ID
                                            comm_cmd.StartPointVisible = false;
                                            OwnerControls.Add(comm_cmd);
                                            vrtx.visual_control = comm_cmd;
                                            break;
                                        }
                                }
                                break;
                            }
                        case VertexTypes_t.t_LOGIC:
                            {
                                // A t_NONE logic vertex draws nothing but leaves a 60-pixel gap in
                                // column 1; continue moves on to the next vertex.
                                if (vrtx.subtype == VertexSubTypes_t.t_NONE)
                                {
                                    _cntr[1] += 60;
                                    continue;
                                }
                                Command log_cmd = new Command();
                                log_cmd.Top = _cntr[1];
                                _cntr[1] += DEF_SPACE_BETWEEN_NODES_Y + log_cmd.Height;
                                log_cmd.Left = (DEF_SPACE_BETWEEN_NODES_X * 2);
                                log_cmd.Text.Add(vrtx.caption);         // На название команды ссылаемся через caption, поскольку можем потерять ID
                                OwnerControls.Add(log_cmd);
                                vrtx.visual_control = log_cmd;

                                break;
                            }
                        case VertexTypes_t.t_SWITCH:
                            {
                                Command sw_cmd = new Command();
                                sw_cmd.Top = _cntr[2];
                                _cntr[2] += DEF_SPACE_BETWEEN_NODES_Y + sw_cmd.Height;
                                sw_cmd.Left = DEF_SPACE_BETWEEN_NODES_X;
                                sw_cmd.Text.Add(vrtx.ID);
                                OwnerControls.Add(sw_cmd);
                                vrtx.visual_control = sw_cmd;
                                break;
                            }
                        case VertexTypes_t.t_RELAY:
                            switch (vrtx.subtype)
                            {
                                case VertexSubTypes_t.t_NONE:     // Входная команда
                                    {
                                        Relay rel = new Relay();
                                        rel.TextVisible = true;
                                        rel.Text = vrtx.ID;
                                        rel.Top = _cntr[3];
                                        _cntr[3] += DEF_SPACE_BETWEEN_NODES_Y + rel.Height;
                                        rel.Left = DEF_SPACE_BETWEEN_NODES_X * 3;
                                        OwnerControls.Add(rel);
                                        vrtx.visual_control = rel;
                                        break;
                                    }
                            }
                            break;
                    }
                }


                // Links are drawn only for network and MM graphs, as single straight lines with no
                // click handler.
                switch (_type)
                {
                    case GraphType_t.t_CBNT_NTWRK:
                    case GraphType_t.t_MM:
                        {
                            foreach (Pair pr in Pairs)
                            {
                                if (pr.from.visual_control != null && pr.to.visual_control != null)
                                {
                                    Point _stPt = GetLinkPoint(pr.from.visual_control, LinkPointType_t.t_END);
                                    Point _enPt = GetLinkPoint(pr.to.visual_control, LinkPointType_t.t_START);
                                    Brush br;
                                    if (IsColored) br = pr.brush; else br = Brushes.Black;
                                    LinkLine lnk = new LinkLine(_stPt, _enPt, br, DEF_LINK_WIDTH);
                                    OwnerControls.Add(lnk);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Device node click: selects the clicked Command in gold, clears the selection on every
        /// other Command, then raises NodeOnClick with the device address.
        /// </summary>
        private void _dev_node_Click(object sender, EventArgs e)
        {
            Command cmd = sender as Command;
            cmd.SelectionBrush = Brushes.Gold;
            cmd.IsSelected = true;
            cmd.Refresh();
            for (int i = 0; i < OwnerControls.Count; i++)
            {
                try
                {
                    // A control that is not a Command gives null from the cast, and the catch lets
                    // the loop go on to the next control.
                    Command _cmd = OwnerControls[i] as Command;
                    if (_cmd != cmd)
                    {
                        _cmd.IsSelected = false;
                        _cmd.Refresh();
                    }
                }
                catch (Exception)
                {
                }
            }

            GraphEvArgs args = new GraphEvArgs();
            args.NodeValue = 0;
            try
            {
                // Tag must be a boxed byte; otherwise NodeValue stays 0.
                args.NodeValue = (byte)cmd.Tag;
            }
            catch (Exception)
            {
            }
            OnTstEvent(args);
        }

        // Снять выделение
        public void DropSelection()
        {
            // Clears the selection on Command, Relay and LinkLine controls; controls of other
            // types are left alone.
            foreach (Control ctrl in OwnerControls)
            {
                if (ctrl.GetType() == typeof(Command))
                {
                    Command _cmd = ctrl as Command;
                    _cmd.IsSelected = false;
                    _cmd.Refresh();
                }
                if (ctrl.GetType() == typeof(Relay))
                {
                    Relay _rly = ctrl as Relay;
                    _rly.IsSelected = false;
                    _rly.Refresh();
                }
                if (ctrl.GetType() == typeof(LinkLine))
                {
                    LinkLine _rly = ctrl as LinkLine;
                    _rly.IsSelected = false;
                    _rly.Refresh();
                }
            }
        }

        // Обработка нажатия на ноду графа
        void _comm_mx_node_Click(object sender, EventArgs e)
        {
            // Matrix node click: highlights the sender and clears the other nodes. When a line is
            // clicked, it also highlights every other line of the same command and device. It then
            // raises NodeOnClick with either link or vertex details.
            Command cmd = null;
            Relay rly = null;
            LinkLine lnk = null;
            GraphEvArgs args = new GraphEvArgs();
            string id = String.Empty;

            if (sender.GetType() == typeof(Command))
            {
                cmd = sender as Command;
                cmd.SelectionBrush = Brushes.Gold;
                cmd.IsSelected = true;
                // Tag holds the vertex ID set by rdrw_comm_mx_v2; a clicked line has no ID and
                // leaves id empty.
                id = cmd.Tag.ToString();
                cmd.Refresh();
            }
            else
            {
                if (sender.GetType() == typeof(Relay))
                {
                    rly = sender as Relay;
                    rly.SelectionBrush = Brushes.Gold;
                    rly.IsSelected = true;
                    id = rly.Tag.ToString();
                    rly.Refresh();
                }
                else
                {
                    if (sender.GetType() == typeof(LinkLine))
                    {
                        lnk = sender as LinkLine;
                        lnk.SelectionBrush = Brushes.Gold;
                        lnk.IsSelected = true;
                        lnk.Refresh();
                    }
                }
            }


            foreach (Control ctrl in OwnerControls)
            {
                if (ctrl.GetType() == typeof(Command))
                {
                    Command _cmd = ctrl as Command;

                    if (_cmd != sender)
                    {
                        _cmd.IsSelected = false;
                        _cmd.Refresh();
                    }
                }
                else
                {
                    if (ctrl.GetType() == typeof(Relay))
                    {
                        Relay _rly = ctrl as Relay;
                        if (_rly != sender)
                        {
                            _rly.IsSelected = false;
                            _rly.Refresh();
                        }
                    }
                    else
                    {
                        if (ctrl.GetType() == typeof(LinkLine))
                        {
                            LinkLine _rly = ctrl as LinkLine;

                            // When a line is clicked, each other line lights up only if both its
                            // Tag (command number) and Status (device) match; when a node is
                            // clicked, all lines are cleared.
                            if (sender.GetType() == typeof(LinkLine))
                            {
                                LinkLine slvc = sender as LinkLine;
                                if (_rly != slvc)
                                {
                                    if ((int)_rly.Tag == (int)slvc.Tag && _rly.Status == slvc.Status)
                                    {
                                        _rly.SelectionBrush = Brushes.Gold;
                                        _rly.IsSelected = true;
                                    }
                                    else
                                        _rly.IsSelected = false;
                                }
                            }
                            else
                                _rly.IsSelected = false;
                            // The clicked line itself is skipped by the match, so it keeps the
                            // selection set above.
                            _rly.Refresh();
                        }
                    }
                }
            }

            // Line clicks report the command number, the device and the type t_LINK_LINE; node
            // clicks copy the vertex's fields instead.
            if (lnk != null)    // Если генерируем событие для нажатия на элемент, соединяющий реле-Свитч и групповой переключатель ПА
            {
                args.NodeValue = (int)lnk.Tag;
                args.Status = lnk.Status;
                args.type = VertexTypes_t.t_LINK_LINE;
                args.groups = new List<int>();
                if (lnk.Tag != null)
                {
                    if (lnk.Tag.GetType() == typeof(List<int>))
                        args.groups.AddRange(args.Tag as List<int>);

                    // rdrw_comm_mx_v2 stores an int Tag, so this branch puts that single command
                    // number into groups.
                    if (lnk.Tag.GetType() == typeof(int))
                        args.groups.Add((int)lnk.Tag);
                }
            }
            else
            {
                // If no vertex has the ID, the event is still raised, with the default args.
                if (id != string.Empty)
                {
                    Vertex vrtx = SearchVertexByName(id);
                    if (vrtx != null)
                    {
                        args.caption = vrtx.caption;
                        // groups and TxtStrings refer to the vertex's own lists, so a handler that
                        // changes them changes the vertex too.
                        args.groups = vrtx.groups;
                        args.ID = id;
                        args.role = vrtx.role;
                        args.subtype = vrtx.subtype;
                        args.TxtStrings = vrtx.Description;
                        args.type = vrtx.type;
                        args.Value = vrtx.Value;
                        args.Tag = vrtx.Tag;
                        args.Status = vrtx.Status;
                    }
                }
            }
            OnTstEvent(args);       // Генерируем событие
        }
    }
}
