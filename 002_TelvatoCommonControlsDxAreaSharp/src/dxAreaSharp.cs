using Telvato.CommonControls.DxAreaSharp.Classes;
using log4net;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using _Point = System.Drawing.Point;
using _Size = System.Drawing.Size;
using Telvato.CommonControls.DxAreaSharp.NativeCAD;
using Telvato.CommonControls.ProgressRings;
using Telvato.CommonControls.ModelForms;


namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    ///  Scene / Definizioni
    /// </summary>
    [Serializable(), ToolboxBitmap(typeof(dxArea), "MapLocation.png")]
    public partial class dxArea : UserControl
    {

        #region Parameters

        /// <summary>
        /// Valore float considerato come massimo zoomOut
        /// </summary>
        public float MaxZoomOut { get; set; } = float.MaxValue;

        /// <summary>
        /// Riferimento allo sprite che renderizza gli elementi statici
        /// </summary>
        public Sprite StaticSprite { get; set; }

        #endregion Parameters

        #region Evetns & Properties
        /// <summary>
        /// Attributo che abilta la copia/incolla degli oggetti all'interno della mappa attraverso il doppio click del mouse
        /// </summary>
        public bool AllowCopyPasteObjects { get; set; } = false;

        /// <summary>
        /// Attivazione del doppio click per la duplicazione degli oggetti
        /// </summary>
        public bool AllowDuplicateObjects { get; set; } = false;

        /// <summary>
        /// Attivazione del doppio click per Cut-Paste oggetti
        /// </summary>
        public bool AllowCutPasteObjects
        {
            get;
            set;
        } = false;

        /// <summary>
        /// Definizione del caricamento del logo da visualizzare nella barra in alto di wForm
        /// </summary>
        public OsdLogoItemInfo OsdLogos { get; set; }

        #endregion Evetns & Properties

        #region var declaration
        public SharpDX.Direct3D9.Font _fontCommandButton2D;
        public List<strucSelection> _objectsInClipboard = new List<strucSelection>();
        public bool _shiftPressed;
        public SharpDX.Direct3D9.Device _device;
        internal SharpDX.Point CurrentMouseLocation;
        internal int m_AlarmCounter;
        internal float m_AlarmStep;
        internal bool m_StillEditingTrack = false;
        internal float xTrasl, yTrasl;
        private Vector3 _cursorPositionStartCopyItems;
        private int _dwgVertexDataLenght;
        private bool _FailedInit = false;
        private SharpDX.Direct3D9.Font _fontText;
        private bool _loadingView;
        private SharpDX.Point _lockedPoint2d;
        private Vector3 _lockedPoint3d;
        private Vector3 _mapLocationOnMouseDown;
        private bool _lockX;
        private bool _lockY;
        private int _refreshInterval;
        private bool _rendering = false;
        private int _requestResize;
        private float _scaleFactorPasteItemsBounds;
        private SharpDX.RectangleF _selectedItemsBounds;
        private bool _showJoysticIcon;
        private Sprite _spriteGeneric;
        private Sprite _spriteObjects;
        private Sprite _spriteOsd;
        private Sprite _spriteOsdCursor;
        private Sprite _spriteText;
        private Stopwatch _stopwatch;

        private Texture _textureLoading;
        private Texture _textureEmpty;
        private Texture _textureJoystick;
        private SharpDX.Point _viewBeginPoint2D;
        private SharpDX.Point _viewEndPoint2D;
        private Vector3 _viewCenterPoint;
        private bool _waitVisible;
        private bool _windowActive;
        float angle;
        SharpDX.RectangleF bgRect;
        Vector2 clickOffset;
        GeoZoneTrackObject CurrentGeoZoneTrack;
        PerimeterTrackObject CurrentTrack;
        Direct3D _d3d;
        DirectInput _dInput;
        bool fullScreen;
        Vector2 initialLocation;
        Vector2 initialRotation;
        bool IsAnyKeyDown;
        bool isDragging;
        bool isMovingObject;
        bool isRotatingObject;
        Joystick _joystick;
        JoystickState jstate;
        Keyboard _keyboard;
        KeyboardState ks;
        System.Drawing.Size LastSize;
        Vector3 location_from;
        Vector3 location_to;
        Vector3 rotation_from;
        Vector3 rotation_to;
        SharpDX.Direct3D9.Mesh M;
        PresentParameters presentParams;
        float ScaleFactorObjects;
        int StepsCompleted;
        float xRotat;
        float xTraslFull;
        float xTraslUser;
        float yRotat;
        float yTraslFull;
        float yTraslUser;
        float zRotat;
        float zTraslFull = 0;
        float zTraslUser = 0;
        double z_from;
        double z_to;
        float z_bg;
        Texture Tlogo;

        private readonly object _lockDisposeDx = new object();
        private readonly object _lockRender = new object();
        private readonly object _asyncLock = new object();
        private readonly object _lockDrawTexture = new object();

        private List<Key> _lockedKeys = new List<Key>();

        #endregion var declaration

        #region Variables and Other

        public Guid HandleUUID { get; private set; }

        public double rad = Math.PI / 180;

        internal float z_objects = 2;

        private float CameraAperture = 1.0f;

        /// <summary>
        /// Half the vertical field of view, in degrees, that Point2Space and Space2Point project
        /// with.
        /// </summary>
        private double deg = 22.5;

        private CadManager CM = new CadManager();

        private List<sLine> lineListStrings = new List<sLine>();

        internal float zTrasl = 1000;

        private System.Windows.Forms.Timer _timerLoop = new System.Windows.Forms.Timer();

        private ActiveMode m_ActiveMode = ActiveMode.DesignMode;

        private ObjectType m_AddObjectType = ObjectType.MousePointer;

        private bool m_AperturaPortaInCorso;

        private int m_BackgroundOpacity = 255;

        /// <summary>
        /// Dimensione in pixel nel dx
        /// </summary>
        private Vector2 m_BgLocation = new Vector2();

        private SizeF m_BgSize = new SizeF();

        private Texture m_BgTexture;

        /// <summary>
        /// Attuale caricamento di un nuovo path di apertura
        /// </summary>
        private FileType m_FileType = FileType.Empty;

        private bool m_JoystickActive = false;

        private bool m_JoystickTarated = false;

        private int m_JoyTarStep = 0;

        private int m_JoyX0 = 0;

        private int m_JoyY0 = 0;

        private int m_JoyZ0 = 0;

        private ObservableCollection<GenericObject> _mapObjectsList;

        /// <summary>
        /// Oggetto attivo
        /// </summary>
        private GenericObject m_ObjectActive;

        private GenericObject m_ObjectActiveClone;

        private GenericObject m_ObjectHover;

        private int m_ObjectGrabHandlerHover = -1;

        private Vector3 m_ObjectOffset;

        private Bitmap m_originalBmp;

        private int m_RotatingObject = -1;

        private List<strucSelection> m_SelectedObjectsList = new List<strucSelection>();

        private System.Drawing.Color[] m_StateColors;

        private List<Vertex> m_UserObjectsList = new List<Vertex>();

        private int NodeToSnap = -1;

        /// <summary>
        /// Stream di memoria dell'ultima immagine caricata
        /// </summary>
        private System.IO.MemoryStream m_Stream;

        /// <summary>
        /// Struttura con i dati del background. Le classi Vertex contengono la grafica e
        /// le classi strucBgTexture contieneli container di questa.
        /// </summary>
        private strucBgTexture m_strucBgTexture;

        private Vector3 m_WorldTranslate = new Vector3(0, 0, 0);

        private Control MainHandleControl;

        private bool MouseOver = false;

        private float playingH = 4f;

        private float playingW = 32;

        private Random R = new Random();

        private Random S = new Random();

        private int SegmentHighLighted = -1;

        private List<VertexBuffer> _vbVertices;

        private System.Windows.Forms.Timer timerResize = new System.Windows.Forms.Timer();

        private System.Windows.Forms.Timer TimerSpostamento = new System.Windows.Forms.Timer();

        private float z_cursor = 3f;

        private float z_opacity = 1f;

        private bool _altPressed;

        /// <summary>
        /// _controlActive = true se l'utente sta utilizzando l'oggetto input
        /// </summary>
        public bool _controlActive = false;

        private bool _ctrlPressed;

        public PerimeterNodeObject.PerimeterNodeType NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;

        /// <summary>
        /// Variabili utilizzate per lo scambio fra punti geografici e punti CAD nel caso di geoTIFF
        /// </summary>
        private strucTransformationCoord PointA, PointB;

        private int PointBefore;

        private int PointAfter;

        private Vector2 pointClicked;

        private System.ComponentModel.BackgroundWorker _bwLoadBmp;
        private string _filename;
        private bool _startedLoopMain;
        private bool _isLoadingMap;
        private bool _waitUntilNextRead;
        private DateTime _timeWait;
        public static int gTempCont;
        public static int gTempContTot;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerDraw;
        private System.Windows.Forms.PictureBox pictureBox1;
        private LinearBar linearBar1;
        private Label lblSuspendRender;
        private Panel pnlCommands;
        private TextBox txtCommands;
        private Label lblPrompt;
        private ProgressBar pbLoading;

        #endregion Variables and Other

        #region InitializeObject

        public dxArea()
        {
            InitializeComponent();

            // These assignments repeat the property defaults on purpose, so that designer-set
            // values are cleared at construction.
            MaxZoomOut = float.MaxValue;
            DisplayAdapter = 0;

            OsdLogos = new OsdLogoItemInfo { FileName = "OsdLogo.png", HAlign = HorizontalAlignment.Right, VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Top, Margin = new Padding(16) };
            _controlActive = false;
            NewMapObjectList();
            SetStyle(ControlStyles.Selectable, true);

            HandleUUID = Guid.NewGuid();
            AnimationSizeScaleFactor = 1f;
            _controlActive = false;

            pictureBox1.MouseWheel += new MouseEventHandler(pictureBox1_MouseWheel);
            txtCommands.LostFocus += new EventHandler(txtCommands_LostFocus);

            AccentColor = System.Drawing.Color.CornflowerBlue;
            SetStyle(ControlStyles.Selectable, true);
            pictureBox1.GotFocus += new EventHandler(dxArea_GotFocus);
            pictureBox1.LostFocus += new EventHandler(dxArea_LostFocus);


            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            // Rendering starts suspended and the loop timer stays off until it is started
            // explicitly, so nothing draws before the device exists.
            SuspendRefresh();

            timerResize.Tick += timerResize_Tick;

            // A 20 ms refresh interval is about 50 frames per second.
            this._refreshInterval = 20;
            _timerLoop.Interval = this._refreshInterval;
            _timerLoop.Tick += _timerLoop_Tick;
            _timerLoop.Enabled = false;

            Disposed += dxArea_Disposed;

            // Registra la classe dxArea nell'istanza Singleton
            StaticManager.RegisterDxArea(this);
        }

        #endregion InitializeObject

        #region Methods

        private void RaiseMapMoved()
        {
            MapMoved?.Invoke(this, new EventArgs());
        }

        #endregion Methods

        #region ObjectList

        private void _mapObjectsList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var item = e.Action;
        }

        ObservableCollection<GenericObject> NewMapObjectList()
        {
            _mapObjectsList = new ObservableCollection<GenericObject>();

            _mapObjectsList.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_mapObjectsList_CollectionChanged);

            return _mapObjectsList;
        }
        #endregion ObjectList

        #region Events

        /// <summary>
        /// Evento che controlla se l'oggetto in addObjectItem esiste
        /// </summary>
        public event CheckIfMapObjectExistsEventHandler CheckIfMapObjectExists;

        /// <summary>
        /// Evento che viene rilanciato quando nel file viene letto un'oggetto legato ad un DeviceID della rete LonWorks o di popupDialog/savedialog
        /// </summary>
        public event MapItemCreationRequestEventHandler MapItemCreationRequest;

        /// <summary>
        /// Evento generato alla fine del caricamento del file
        /// </summary>
        public event EventHandler MapLoaded;

        public event FileLoadedEventHandler FileLoaded;

        /// <summary>
        /// Evento al cambiamento del oggetto da aggiungere all'area grafica
        /// </summary>
        public event AddObjectTypeChangedEventHandler AddObjectTypeChanged;

        /// <summary>
        /// Evento al click del mouse in un punto qualsiasi dellArea Map
        /// </summary>
        public event System.EventHandler Background_Click;

        /// <summary>
        /// Evento al rilascio del mouse in un punto qualsiasi della Map Area
        /// </summary>
        public event Background_RightMouseUpEventHandler Background_RightMouseUp;

        /// <summary>
        /// Evento lanciato al verificarsi di una richiesta di gestione comandi da parte del controllo
        /// </summary>
        public event CommandRequest_EventHandler CommandRequest;

        /// <summary>
        /// Evento scatenato quando il device DX viene reinizializzato
        /// </summary>
        public event DeviceReinitializatedEventHandler DeviceReinitalizated;

        /// <summary>
        /// Evento di errore dell'area grafica
        /// </summary>
        public event ErrorEventHandler Error;

        /// <summary>
        /// Evento scatenato al rilascio L del mouse su un oggetto
        /// </summary>
        public event Item_MouseUpEventHandler Item_MouseUp;

        /// <summary>
        /// Evento scatenato al rilascio Tasto Dx del mouse su un oggetto
        /// </summary>
        public event Item_RightMouseUpEventHandler Item_RightMouseUp;

        /// <summary>
        /// Evento al cambiamento dell'elenco degli oggetti
        /// </summary>
        public event ItemAddedEventHandler ItemAdded;

        /// <summary>
        /// Evento al click su un'oggetto
        /// </summary>
        public event ItemClickedEventHandler ItemClicked;

        /// <summary>
        /// Evento al cambiamento dell'elenco degli oggetti
        /// </summary>
        public event ItemDeletedEventHandler ItemDeleted;

        /// <summary>
        /// Evento al doppio click su un oggetto
        /// </summary>
        public event ItemDoubleClickEventHandler ItemDoubleClick;

        public event ItemMouseDownEventHandler ItemMouseDown;

        /// <summary>
        /// Evento scatenato al termine di caricamento dello sfondo
        /// </summary>
        public event LoadBackgroundEndEventHandler LoadBackgroundEnd;

        /// <summary>
        /// Evento di avanzamento di caricamento dello sfondo
        /// </summary>
        public event LoadBackgroundProgressEventHandler LoadBackgroundProgress;

        /// <summary>
        /// Evento scatenato all'inizio di caricamento dello sfondo
        /// </summary>
        public event LoadBackgroundStartEventHandler LoadBackgroundStart;

        public event MadPianistKeyPressed_EventHandler MadPianistKeyPressed;

        /// <summary>
        /// Evento scatenato al termine di caricamento dello sfondo
        /// </summary>
        public event MapBackgrounLoadedEventHandler MapBackgrounLoaded;

        /// <summary>
        /// Il cambiamento della posizione di un oggetto (centerPoint.X o centerPoint.Y) all'interno
        /// della Map Area
        /// </summary>
        public event MapItemLocationChangedEventHandler MapItemLocationChanged;

        /// <summary>
        /// Evento lanciato quando la rilevazione del movimento dei dispositivi è superato la soglia indicata dalla proprietà
        /// </summary>
        public event MapItemsMovedEventHandler MapItemsMoved;

        /// <summary>
        /// Evento scatenato quando la vista da un'angolatura diversa (WorldViewTransform) cambia
        /// </summary>
        public event EventHandler MapMoved;

        /// <summary>
        /// Evento che viene rilanciato quando una viewPost viene visualizzata
        /// </summary>
        public event MapViewCreatedEventHandler MapViewCreated;

        /// <summary>
        /// Evento che viene rilanciato quando una viewPost viene caricata
        /// </summary>
        public event MapViewLoadedEventHandler MapViewLoaded;

        public event PerimeterNodeTypeChangedEventHandler PerimeterNodeTypeChanged;

        /// <summary>
        /// Evento del controllo dxMapArea quando viene aggiunta una traccia
        /// </summary>
        public event PerimeterTrackAddedEventHandler PerimeterTrackAdded;

        /// <summary>
        /// Evento scatenato al click del mouse in un punto qualsiasi dellArea Map sulla quale è stato applicato
        /// il <see cref="TransformationMatrix"/>
        /// </summary>
        public event PointClickedLocationEventHandler PointClickedLocation;

        /// <summary>
        /// Evento al cambiamento della selezione di un oggetto all'interno della
        /// Map Area
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;
        #endregion Events

        #region Properties files map

        /// <summary>
        /// Colore con cui disegnare l'evidenziatura
        /// </summary>
        public System.Drawing.Color AccentColor { get; set; }

        /// <summary>
        /// Definisce il modo di ingaggio della form
        /// </summary>
        public ActiveMode ActualMode
        {
            get { return m_ActiveMode; }
            set
            {
                m_ActiveMode = value;
            }
        }

        /// <summary>
        /// Definisce il tipo di oggetto da inserire nella Map Area
        /// </summary>
        public ObjectType AddObjectType
        {
            get
            {
                return m_AddObjectType;
            }
            set
            {
                // Before the type changes, any edit in progress under the outgoing type is
                // cancelled, so a half-drawn area or track is not left open.
                if (m_AddObjectType == ObjectType.SensorGroupArea)
                {
                    if (m_SelectedObjectsList.Count > 0 && m_SelectedObjectsList.First().Item.Editing)
                    {
                        CancelTrack();
                    }
                }
                else if (m_AddObjectType == ObjectType.PerimeterNode || m_AddObjectType == ObjectType.GeoZonePerimeter)
                {
                    // Case 6.0.27 - Per permettere la creazione della traccia VHD da interfaccia
                    // aggiungo la possibilità di fermare l'inserimento di nodi
                    if (this.NextNodeType == PerimeterNodeObject.PerimeterNodeType.Internal)
                    {
                        CancelTrack();
                    }
                }

                // Cambio il tipo di oggetto
                m_AddObjectType = value;
                // Every type change restarts perimeter node insertion from a first terminal node
                // and turns off editing on all polygon areas.
                NextNodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
                foreach (var item in ElencoOggetti)
                {
                    if (item is PolygonArea)
                    {
                        ((PolygonArea)item).Editing = false;
                    }
                }

                // Taking focus and marking the control active lets keyboard input go to the map
                // right after a tool is picked.
                Select();
                _controlActive = true;
                if (AddObjectTypeChanged != null)
                {
                    AddObjectTypeChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Definisce un fattore di scala generalizzato per tutti gli oggetti sovrapposti alla mappa. Il valore
        /// effettivo è definito <see cref="AnimationSizeScaleFactor"/> * <see cref="ScaleFactorObjects"/>
        /// </summary>
        public float AnimationSizeScaleFactor { get; set; }

        /// <summary>
        /// Percentuale di opacità dello sfondo
        /// </summary>
        public int BackgroundOpacity
        {
            get { return m_BackgroundOpacity; }
            set { m_BackgroundOpacity = value; }
        }

        public IEnumerable<GenericObject> GetMapObjects_byDeviceId(Guid deviceId)
        {
            return GetObjectList().Where(o => o.DeviceID == deviceId);
        }

        /// <summary>
        /// Indica il tipo di file grafico esteso caricato
        /// </summary>
        public FileType BgFileType
        {
            get { return m_FileType; }
        }

        /// <summary>
        /// Restituisce o definisce lìattuale stato della mappa grafica ((Bitmap,Drawing)
        /// </summary>
        public strucBgTexture BgTextureData
        {
            get
            {
                // This returns a copy. Raster maps carry their own tile grid size and borders;
                // otherwise the size comes from m_BgSize with zero borders. The scale s is
                // always copied.
                var param = new strucBgTexture();
                param.s = this.m_strucBgTexture.s;
                if (this.m_FileType == FileType.Raster)
                {
                    param.h = this.m_strucBgTexture.h;
                    param.w = this.m_strucBgTexture.w;
                    param.leftborder = this.m_strucBgTexture.leftborder;
                    param.topborder = this.m_strucBgTexture.topborder;
                }
                else
                {
                    param.h = (int)this.m_BgSize.Height;
                    param.w = (int)this.m_BgSize.Width;
                    param.leftborder = 0;
                    param.topborder = 0;
                }
                return param;
            }
            set
            {
                m_strucBgTexture = value;
            }
        }

        /// <summary>
        /// Dice se l'oggetto è sospeso
        /// </summary>
        public bool DxAreaSuspended { get; set; } = false;

        /// <summary>
        /// Lista contenente tutti gli oggetti caricati dall'utente
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GenericObject> ElencoOggetti
        {
            get
            {
                // The getter never returns null: a missing list is created on first read, and the
                // setter replaces null with a new empty list.
                return _mapObjectsList ?? NewMapObjectList();
            }
            set { if (value != null) _mapObjectsList = value; else _mapObjectsList = NewMapObjectList(); }
        }

        /// <summary>
        /// Elenco delle viste della mappa
        /// </summary>
        public List<MapView> MapViews { get; set; }

        /// <summary>
        /// Percorso dei simboli
        /// </summary>
        public string PathSymbols { get; set; }

        /// <summary>
        /// Primo punto di riferimento fra coordinate geografiche e coordinate dell'area grafica
        /// </summary>
        public strucTransformationCoord ReferencePointA
        {
            get { return PointA; }
            set
            {
                // Only the two coordinate pairs are copied into the existing fields; any other
                // members of the incoming value are ignored.
                PointA.dxAreaCoord = new Vector2(value.dxAreaCoord.X, value.dxAreaCoord.Y);
                PointA.geoCoord = new Vector2(value.geoCoord.X, value.geoCoord.Y);
            }
        }

        /// <summary>
        /// Secondo punto di riferimento fra coordinate geografiche e coordinate dell'area grafica
        /// </summary>
        public strucTransformationCoord ReferencePointB
        {
            get { return PointB; }
            set
            {
                PointB.dxAreaCoord = new Vector2(value.dxAreaCoord.X, value.dxAreaCoord.Y);
                PointB.geoCoord = new Vector2(value.geoCoord.X, value.geoCoord.Y);
            }
        }

        /// <summary>
        /// Intervallo in millisecondi del ciclo di aggiornamento
        /// </summary>
        public int RefreshInterval
        {
            get { return _refreshInterval; }
            set
            {
                _refreshInterval = value;
                // The running timer picks up the new interval at once.
                if (_timerLoop != null)
                    _timerLoop.Interval = value;
            }
        }

        /// <summary>
        /// Dice se la macchina è in stato di sicurezza
        /// </summary>
        public bool SecurityLevelMode { get; set; }

        /// <summary>
        /// Elenco di tutti gli oggetti attualmente selezionati
        /// </summary>
        public GenericObject[] SelectedItems
        {
            get
            {
                // This returns a new array each time, so changing it does not change the
                // selection.
                var items = new GenericObject[m_SelectedObjectsList.Count];
                for (var i = 0; i < m_SelectedObjectsList.Count; i++)
                    items[i] = m_SelectedObjectsList[i].Item;

                return items;
            }
        }

        public List<GenericObject> GetSelectedItems() => m_SelectedObjectsList.Select(o => o.Item).ToList();

        public bool ShowMapViews { get; set; } = false;

        #endregion Properties files map

        #region Metodi statici


        public static Texture Bitmap2Texture(Bitmap bmp, SharpDX.Direct3D9.Device device)
        {
            if (bmp != null)
            {
                // The bitmap goes through a PNG stream because Texture.FromStream loads from
                // encoded image data. Any load failure is turned into a null return rather than an
                // exception.
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                bmp.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                try
                {
                    return Texture.FromStream(device, stream);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        public static void ByteArrayToStructure(byte[] bytearray, ref object obj)
        {
            // The struct size comes from obj itself, so bytearray must hold at least that many
            // bytes or Marshal.Copy throws. The unmanaged buffer is freed only on the success
            // path.
            int len = Marshal.SizeOf(obj);
            IntPtr i = Marshal.AllocHGlobal(len);
            Marshal.Copy(bytearray, 0, i, len);
            obj = Marshal.PtrToStructure(i, obj.GetType());
            Marshal.FreeHGlobal(i);
        }
        #endregion Metodi statici

        #region Elaborazione eventi dei dati

        public void Activate()
        {
            Focus();
            _controlActive = true;
        }

        /// <summary>
        /// Aggiunge alla collezione un nuovo oggetto
        /// </summary>
        /// <param name="Object"></param>
        public void AddObject(GenericObject Object)
        {
            if (this._mapObjectsList == null)
                this._mapObjectsList = NewMapObjectList();

            // Changes to the list are made under a lock on the list object itself; other code that
            // reads it needs the same lock to stay consistent. A replacement list set through
            // ElencoOggetti gets a different lock.
            lock (_mapObjectsList)
            {
                _mapObjectsList.Add(Object);
            }
        }

        /// <summary>
        /// Allinea gli oggetti seleionati
        /// </summary>
        /// <param name="type">typo di allineamento</param>
        public void AlignSelectedObject(AlignType type)
        {
            // One pair of min/max variables is used for both axes; they hold X values for the
            // horizontal alignments. With nothing selected they keep their extreme start values,
            // but the loop below then changes nothing.
            float maxV = float.MinValue,
                    minV = float.MaxValue,
                        midV = 0;
            if (type == AlignType.VerticalBottom || type == AlignType.VerticalMiddle || type == AlignType.VerticalTop)
            {
                foreach (var i in m_SelectedObjectsList)
                {
                    if (i.Item.CenterPoint.Y < minV) minV = i.Item.CenterPoint.Y;
                    if (i.Item.CenterPoint.Y > maxV) maxV = i.Item.CenterPoint.Y;
                }
            }
            else
            {
                foreach (var i in m_SelectedObjectsList)
                {
                    if (i.Item.CenterPoint.X < minV) minV = i.Item.CenterPoint.X;
                    if (i.Item.CenterPoint.X > maxV) maxV = i.Item.CenterPoint.X;
                }
            }

            // Midpoint of the selection's extent on the chosen axis. For example, centers at 10
            // and 30 give 20.
            midV = minV + ((maxV - minV) / 2);
            foreach (var i in m_SelectedObjectsList)
            {
                switch (type)
                {
                    case AlignType.HorizontalLeft:
                        i.Item.CenterPoint = new Vector3(minV, i.Item.CenterPoint.Y, i.Item.CenterPoint.Z);
                        break;

                    case AlignType.HorizontalMiddle:
                        i.Item.CenterPoint = new Vector3(midV, i.Item.CenterPoint.Y, i.Item.CenterPoint.Z);
                        break;

                    case AlignType.HorizontalRight:
                        i.Item.CenterPoint = new Vector3(maxV, i.Item.CenterPoint.Y, i.Item.CenterPoint.Z);
                        break;

                    // Top aligns to the largest Y and Bottom to the smallest, which matches a Y
                    // axis that grows upward in world space.
                    case AlignType.VerticalTop:
                        i.Item.CenterPoint = new Vector3(i.Item.CenterPoint.X, maxV, i.Item.CenterPoint.Z);
                        break;

                    case AlignType.VerticalMiddle:
                        i.Item.CenterPoint = new Vector3(i.Item.CenterPoint.X, midV, i.Item.CenterPoint.Z);
                        break;

                    case AlignType.VerticalBottom:
                        i.Item.CenterPoint = new Vector3(i.Item.CenterPoint.X, minV, i.Item.CenterPoint.Z);
                        break;
                }
            }
            // One location-changed notification is raised for the whole batch, not one per item.
            MapItemLocationChanged?.Invoke();
        }

        /// <summary>
        /// Apertura/Chiusura di una porta su un tratta PerimetraleHD
        /// </summary>
        public void ApriChiudiPortaSuTrattaPerimetrale()
        {
            // A 500 ms timer guards against repeated calls. While m_AperturaPortaInCorso is set,
            // further calls return without doing anything, and the flag is expected to be cleared
            // by the timer tick.
            if (!this.m_AperturaPortaInCorso)
            {
                this.m_AperturaPortaInCorso = true;
                System.Windows.Forms.Timer tAperturaPorta = new System.Windows.Forms.Timer { Interval = 500 };
                tAperturaPorta.Tick += tAperturaPorta_Tick;
                tAperturaPorta.Start();
            }
            else return;

            // This requires at least two selected items, both PerimeterNodeObject; otherwise the
            // indexing or the cast throws after the guard timer has already started.
            PerimeterNodeObject pn1 = (PerimeterNodeObject)m_SelectedObjectsList[0].Item;
            PerimeterNodeObject pn2 = (PerimeterNodeObject)m_SelectedObjectsList[1].Item;
            // The nodes are ordered by NodeIndex so that pn1 is always the lower node, whatever
            // order they were selected in.
            if (pn1.NodeIndex > pn2.NodeIndex)
            {
                //Inverti
                pn1 = (PerimeterNodeObject)m_SelectedObjectsList[1].Item;
                pn2 = (PerimeterNodeObject)m_SelectedObjectsList[0].Item;
            }

            // This toggles an opening: an existing TerminalEnd/TerminalFirst pair is joined back
            // into two Internal nodes, and any other pair is split, with the lower node ending one
            // segment and the higher node starting the next.
            if (pn1.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalEnd
                && pn2.NodeType == PerimeterNodeObject.PerimeterNodeType.TerminalFirst)
            {
                pn1.NodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
                pn2.NodeType = PerimeterNodeObject.PerimeterNodeType.Internal;
            }
            else
            {
                pn1.NodeType = PerimeterNodeObject.PerimeterNodeType.TerminalEnd;
                pn2.NodeType = PerimeterNodeObject.PerimeterNodeType.TerminalFirst;
            }
            PerimeterNodeTypeChanged?.Invoke(this, pn1, pn1.NodeType);
            PerimeterNodeTypeChanged?.Invoke(this, pn2, pn2.NodeType);
            MapItemLocationChanged?.Invoke();
        }

        /// <summary>
        /// Calcolare il punto centrale del punto indicato
        /// </summary>
        /// <param name="mapSize">Dimensione della mappa</param>
        /// <param name="destSize">Dimensione della videata</param>
        /// <param name="UserDefinedCenterPoint">Punto di partenza</param>
        /// <returns>Avanzamento con centro mappa</returns>
        public static Vector3 GetCenterPoint(SizeF mapSize, SizeF destSize, Vector3 UserDefinedCenterPoint, out float zTraslFull)
        {
            Double z;
            double MapHeight = 0,
                mapHeightOriginal = mapSize.Height,
                mapWidth = mapSize.Width;

            bool noUserX = UserDefinedCenterPoint.X == 0;
            bool noUserY = UserDefinedCenterPoint.Y == 0;
            bool noUserZ = UserDefinedCenterPoint.Z == 0;

            // Height/width ratio of the map. When the screen is taller in proportion than the map,
            // the map height is grown so that the full width still fits. For example, a 1000x500
            // map (ratio 0.5) on an 800x800 area (ratio 1) is treated as 1000 high.
            double bmp_ratio = mapHeightOriginal / mapWidth;
            double screen_ratio = (double)destSize.Height / (double)destSize.Width;
            if (bmp_ratio < screen_ratio)
            {
                mapHeightOriginal = (mapHeightOriginal * screen_ratio) / bmp_ratio;
            }
            MapHeight = mapHeightOriginal;

            //https://stackoverflow.com/questions/2866350/move-camera-to-fit-3d-scene

            var hypotenuse = (MapHeight / 2) / System.Math.Sin(0.39269908169872414);

            z = hypotenuse * System.Math.Cos(0.39269908169872414);
            // zTraslFull receives the raw distance before the zero fallback below, so for an empty
            // map it is 0 while the returned z becomes 1000.
            zTraslFull = (float)z;

            // A map with zero height would give z = 0, which would put the camera on the map
            // plane, so a default distance of 1000 is used instead.
            if (hypotenuse == 0) z = 1000;

            // Only when all three user coordinates are 0 is the computed full-map view returned.
            // If any user coordinate is set, the user point is returned unchanged and the computed
            // z is ignored, except for zTraslFull.
            if (noUserX && noUserY && noUserZ)
                return new Vector3(0, 0, (float)z);
            else
                return new Vector3(UserDefinedCenterPoint.X, UserDefinedCenterPoint.Y, UserDefinedCenterPoint.Z);
        }

        /// <summary>
        /// Porta al centro dell'area grafica
        /// </summary>
        /// <param name="immediately">True per lanciare in rendering immediato</param>
        /// <returns>Restituisce il punto centrale</returns>
        public Vector3 CenterView(bool immediately = false)
        {
            // The 1.05 factor adds a 5% margin so the map edges do not touch the borders of the
            // view.
            var MapWidth = ((m_BgSize.Width) * 1.05f);
            var MapHeight = (m_BgSize.Height) * 1.05f;

            // For raster maps the size comes from the tile grid, w and h times the scale s,
            // and not from m_BgSize.
            if (m_FileType == FileType.Raster)
            {
                MapWidth =( m_strucBgTexture.w * m_strucBgTexture.s * 1.05f);
                MapHeight = (m_strucBgTexture.h * m_strucBgTexture.s) * 1.05f;
            }

            // This also overwrites zTraslFull with the full-map camera distance as a side effect,
            // even when the user point is returned.
            var PunCentrale = GetCenterPoint(new SizeF(MapWidth, MapHeight), this.Size, new Vector3(xTraslUser, yTraslUser, zTraslUser), out zTraslFull);

            if (immediately)
            {
                ZoomToPointImmediately(PunCentrale);
            }
            else
            {
                ZoomTo(PunCentrale);
            }

            return PunCentrale;
        }

        public void ChangePresentation()
        {
            // After a failed initialization there is no usable device to reset.
            if (_FailedInit) return;
            if (MainHandleControl == null) return;
            // A minimized form has a zero-sized client area, which is not a valid back buffer
            // size, so the reset is skipped until the form is restored. The cast throws if
            // MainHandleControl is not a Form.
            if (((System.Windows.Forms.Form)MainHandleControl).WindowState == FormWindowState.Minimized) return;

            // The back buffer takes the control's current size, so the next frame renders at the
            // new size instead of being stretched from the old one.
            presentParams.BackBufferHeight = Height;
            presentParams.BackBufferWidth = Width;

            // Resources tied to the device are released before Reset, because a Direct3D9 device
            // cannot be reset while they are still held.
            ManageOnLostDevice();

            try
            {
                // The half-second pause runs before Reset while the window is still settling after
                // a resize or restore; every call to ChangePresentation blocks the UI thread for
                // at least this long.
                System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(500));
                // Reset runs under a lock on the device so that other code locking _device cannot
                // use it halfway through a reset.
                lock (_device)
                    _device.Reset(new[] { presentParams });
            }
            catch (Exception ex)
            {
                // The reset failed, so the cooperative level is read back to tell a device that
                // only needs a fresh Reset apart from any other failure; this call assumes _device
                // is still set.
                int code = _device.TestCooperativeLevel().Code;
                log.Error("Error resetting DirectX device", ex);
                // Il device deve essere reinizializzato (D3DERR_DEVICENOTRESET)
                if (code == SharpDX.Direct3D9.ResultCode.DeviceNotReset.Code)
                {
                    ManageDeviceNotReset();
                }
            }
            // Render states and the resources released before Reset are rebuilt even when Reset
            // threw, so a failed reset still goes through the same restore path.
            InitRenderState();
            ManageOnResetDevice();
        }

        /// <summary>
        /// Rimuove tutti gli elementi presenti nella lista
        /// </summary>
        public void ClearAll()
        {
            // Rilascio le texture create per il disegno dei cad
            if (_mapObjectsList != null)
            {
                foreach (GenericObject item in _mapObjectsList)
                    item.DisposeDxObjects();
                _mapObjectsList.Clear();
            }

            // Clearing also resets the file type to Empty, so BgTextureData and CenterView treat
            // the background as a bitmap until a new file is loaded.
            m_ObjectActive = null;
            m_FileType = FileType.Empty;
            if (m_strucBgTexture.textureList != null)
            {
                foreach (var i in m_strucBgTexture.textureList)
                {
                    if (!i.IsDisposed)
                    {
                        // The surface level is disposed along with the texture so that no
                        // reference to the texture memory is left behind.
                        i.GetSurfaceLevel(0).Dispose();
                        i.Dispose();
                    }
                }
                // A manual collection is run only when ManualGcCollect is on, to free large map
                // textures right away.
                if (ManualGcCollect)
                    GC.Collect();
            }

            if (_vbVertices != null)
            {
                foreach (var item in _vbVertices)
                {
                    item?.Dispose();
                }

                _vbVertices.Clear();
            }

            if (ManualGcCollect)
                GC.Collect();
        }

        public void ClearAnimationAllObject()
        {
            // Rimuovo lo stato di 'Animazione' dagli oggetti rimanenti
            if (_mapObjectsList != null)
            {
                foreach (var item in _mapObjectsList)
                {
                    item.Animated = false;
                }
            }
        }

        /// <summary>
        /// Rimuovie un'oggetto dalla lista
        /// </summary>
        /// <param name="Item"></param>
        public void DeleteItem(GenericObject Item)
        {
            // This throws if _mapObjectsList has never been created. ItemDeleted is raised even if
            // the item was not in the list.
            lock (this._mapObjectsList)
            {
                this._mapObjectsList.Remove(Item);
            }
            RaiseItemDeleted(Item);
        }

        public void RaiseItemDeleted(GenericObject item)
        {
            // This reads item.ObjectType, so item must not be null.
            if (ItemDeleted != null)
                ItemDeleted(this, item, item.ObjectType);
        }

        #endregion Elaborazione eventi dei dati
    }
}
