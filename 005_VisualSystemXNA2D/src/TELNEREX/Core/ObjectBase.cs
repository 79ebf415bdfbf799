using System.Collections.Generic;
using Phase.NET.Affectors;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
    /// <summary>
    /// Node of a display tree. Each object keeps its children in an ordered list and holds a
    /// back-reference to its parent. Processing walks the tree depth-first, and rendering flattens
    /// it by layer.
    /// </summary>
    public class ObjectBase : IObjectBase
    {
        #region Properties for interface IObjectBase

        public IObjectMgr Manager
        {
            get { return mObjMgr; }
            internal set
            {
                // The cast requires the concrete ObjectMgr; any other IObjectMgr implementation
                // throws InvalidCastException. The new manager is then pushed down through the
                // whole subtree.
                mObjMgr = (ObjectMgr)value;
                UpdateObjectMgr();
            }
        }

        public IObjectBase Parent
        {
            get { return mParent; }
        }

        public float Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        public bool HFlip
        {
            get { return mHFlip; }
            set { mHFlip = value; }
        }

        public string Reference
        {
            get { return mReference; }
            set { mReference = value; }
        }

        public float X
        {
            get { return mArea.X; }
            set { mArea.X = value; }
        }

        public float Y
        {
            get { return mArea.Y; }
            set { mArea.Y = value; }
        }

        public float Width
        {
            get { return mArea.Width; }
            set { mArea.Width = value; }
        }

        public float Height
        {
            get { return mArea.Height; }
            set { mArea.Height = value; }
        }

        public Position2D<float> Position
        {
            get { return mArea.Position; }
            set { mArea.Position = value; }
        }

        public Position2D<float> Size
        {
            get { return mArea.Size; }
            set { mArea.Size = value; }
        }

        public Rectangle2D<float> Area
        {
            get { return mArea; }
            set { mArea = value; }
        }

        public float Rotation
        {
            get { return mRotation; }
            set { mRotation = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// Adds up the offsets of all ancestors; width and height are never changed. Example:
        /// parent at (10, 20), own area (5, 5, 30, 40) gives (15, 25, 30, 40). A root returns its
        /// own area.
        /// </summary>
        public Rectangle2D<float> AbsoluteArea
        {
            get
            {
                if (mParent == null)
                    return mArea;
                else
                {
                    Rectangle2D<float> parentArea = mParent.AbsoluteArea;

                    Rectangle2D<float> absArea = new Rectangle2D<float>(parentArea.X + mArea.X, parentArea.Y + mArea.Y, mArea.Width, mArea.Height);

                    return absArea;
                }
            }
        }

        /// <summary>
        /// Like AbsoluteArea, but the area is also cut to the parent's clipped size. The clipping
        /// happens in parent-local coordinates before the offset is added.
        /// </summary>
        public Rectangle2D<float> AbsoluteClippedArea
        {
            get
            {
                if (mParent == null)
                    return mArea;
                else
                {
                    Rectangle2D<float> parentArea = mParent.AbsoluteClippedArea;

                    Rectangle2D<float> absArea = new Rectangle2D<float>();

                    // X and Y are clamped first because the width and height limits use the
                    // clamped values. Example: parent clipped to (100, 50, 40, 30) and own area
                    // (30, 10, 20, 50). That gives X 30, Y 10, width min(20, 40 - 30) = 10, height
                    // min(50, 30 - 10) = 20, and finally (130, 60, 10, 20).
                    absArea.X = ClampedValue<float>.Clamp(mArea.X, 0, parentArea.Width);
                    absArea.Y = ClampedValue<float>.Clamp(mArea.Y, 0, parentArea.Height);
                    absArea.Width = ClampedValue<float>.Clamp(mArea.Width, 0, parentArea.Width - absArea.X);
                    absArea.Height = ClampedValue<float>.Clamp(mArea.Height, 0, parentArea.Height - absArea.Y);

                    absArea.X = absArea.X + parentArea.X;
                    absArea.Y = absArea.Y + parentArea.Y;

                    return absArea;
                }
            }
        }

        public CollisionObjectBase CollisionObject
        {
            get { return mCollisionObject; }
            set { mCollisionObject = value; }
        }

        public ColorHDR Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public GameLayer Layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A new object has no parent, manager, collision object or affectors. It starts visible,
        /// on the Player layer, with scale 1.
        /// </summary>
        public ObjectBase()
        {
            mChildren = new LinkedList<ObjectBase>();
            mParent = null;

            mObjMgr = null;

            mColor = ColorHDR.Solid;

            this.mArea = new Rectangle2D<float>();

            mCollisionObject = null;
            mLayer = GameLayer.Player;

            // null = keine Effecte
            mAffectors = null;

            // Objekte werden standardmäßig visible gesetzt!
            mVisible = true;

            mScale = 1;
        }

        #endregion

        /// <summary>
        /// Lässt Objekte und deren Kindelemente sich updaten.
        /// </summary>
        /// <param name="_deltaTime">Zeit.</param>
        internal void _Process(float _deltaTime)
        {
            // Entry point for the frame update. Affectors and children are processed only through
            // Process, so overrides must call the base version.
            this.Process(_deltaTime);
        }

        /// <summary>
        /// Startet den Renderprozess für das Zeichnen.
        /// </summary>
        internal void _Render()
        {
            // Liste für die Renderausgabe
            SortedList<int, LinkedList<ObjectBase>> renderlist = new SortedList<int, LinkedList<ObjectBase>>();

            // Erzeugen einer Liste mit der richtigen Reihenfolge der Ausgabe.
            CreateRenderList(this, renderlist);

            // Durchlaufe alle Layers
            foreach (KeyValuePair<int, LinkedList<ObjectBase>> kvp in renderlist)
            {
                // Ausgabe an Klasse
                foreach (ObjectBase _o in kvp.Value)
                {
                    // Only descendants are listed, so the object this is called on is never
                    // rendered itself. Visibility is checked per object, and an invisible parent
                    // does not hide its children.
                    if (_o.Visible)
                        _o.Render();
                }
            }
        }

        /// <summary>
        /// Hierarchielevel durchlaufen und Ausgabeliste aufbauen.
        /// </summary>
        /// <param name="_root">Wurzel, von der aus Liste erstellt wird.</param>
        /// <param name="_list">Ausgabeliste.</param>
        private void CreateRenderList(ObjectBase _root, SortedList<int, LinkedList<ObjectBase>> _list)
        {
            // Depth-first, pre-order. Within one layer a parent comes before its children, and
            // siblings keep their list order. The SortedList yields the layers in ascending
            // integer order, so lower layers are rendered first.
            LinkedList<ObjectBase> l;

            // Iteriere alle direkten Kinder
            foreach (ObjectBase ob in _root.mChildren)
            {
                // Noch kein Element aus dem Layer dabei gewesen?
                if (!_list.TryGetValue((int)ob.Layer, out l))
                {
                    // Linked-List für Layer erstellen
                    l = new LinkedList<ObjectBase>();
                    // Each layer value gets its own list the first time an object on that layer is
                    // found.
                    _list.Add((int)ob.Layer, l);
                }

                // Element hinzufügen
                l.AddLast(ob);

                // Gehe tiefer in die Hierarchie
                CreateRenderList(ob, _list);
            }
        }

        /// <summary>
        /// Verarbeiten der Objekte.
        /// </summary>
        /// <param name="_deltaTime">Zeit.</param>
        protected virtual void Process(float _deltaTime)
        {
            // Affects prozessieren 
            this.ProcessAffectors(_deltaTime);

            // Prozessieren 
            LinkedListNode<ObjectBase> node = mChildren.First;

            // Affectors run before the children.
            while (node != null)
            {
                // The next node is taken before processing so that a child can remove itself from
                // this list during its own Process.
                LinkedListNode<ObjectBase> next = node.Next;

                node.Value.Process(_deltaTime);

                node = next;
            }
        }

        /// <summary>
        /// Draws nothing; derived types do the drawing.
        /// </summary>
        internal virtual void Render()
        {
        }

        /// <summary>
        /// Aufgrund eines Wechsels der Manager müssen alle Referenzen aktualisiert werden.
        /// </summary>
        private void UpdateObjectMgr()
        {
            // Alle Kinder aktualisieren
            foreach (ObjectBase _ob in mChildren)
                _ob.Manager = mObjMgr;
        }

        /// <summary>
        /// Reparents the object. It is detached from any old parent first, so it is never in two
        /// child lists. The argument must be an ObjectBase, or the cast throws.
        /// </summary>
        public void AddChild(IObjectBase _obj)
        {
            // Implementierung
            ObjectBase ob = (ObjectBase)_obj;

            if (ob.mParent != null)
                ob.mParent.RemoveChild(ob);

            // The manager is reassigned only when it differs. The Manager setter then updates the
            // whole subtree of the added object.
            if (ob.mObjMgr != mObjMgr)      // Manager-Wechsel - nur intern möglich!
                ob.Manager = mObjMgr;

            // The object is appended last, so it renders after its existing siblings on the same
            // layer.
            ob.mParent = this;
            
            // Liste aktualisieren
            mChildren.AddLast(ob);
        }

        public void RemoveChild(IObjectBase _obj)
        {
            // Implementierung
            ObjectBase ob = (ObjectBase)_obj;

            // Removing an object that is not a child does nothing. A removed child keeps its
            // manager reference.
            if (mChildren.Remove(ob))
                ob.mParent = null;
        }

        /// <summary>
        /// The children are detached but keep their manager reference.
        /// </summary>
        public void RemoveAllChildren()
        {
            // Kinderreferenze löschen
            foreach (ObjectBase ob in mChildren)
                ob.mParent = null;

            mChildren.Clear();
        }

        /// <summary>
        /// The last child renders last within its layer. A parent always has at least this child,
        /// so Last is not null.
        /// </summary>
        public void MoveToFront()
        {
            // Schon das vorderste Element
            if (mParent == null)
                return;

            if (mParent.mChildren.Last.Value == this)
                return;

            mParent.mChildren.Remove(this);
            mParent.mChildren.AddLast(this);
        }

        /// <summary>
        /// The first child renders first within its layer.
        /// </summary>
        public void MoveToBack()
        {
            // Schon das hinterste Element
            if (mParent == null)
                return;

            if (mParent.mChildren.First.Value == this)
                return;

            mParent.mChildren.Remove(this);
            mParent.mChildren.AddFirst(this);
        }

        /// <summary>
        /// Pre-order and including this object itself, unlike the render list. The two overloads
        /// differ only in the queue element type.
        /// </summary>
        internal void EnqueueObjects(Queue<IObjectBase> _queue)
        {
            // Alle Kinder in die Liste eintragen, anschließend ggf. Kindelemente
            _queue.Enqueue(this);

            foreach (ObjectBase ob in mChildren)
                ob.EnqueueObjects(_queue);
        }

        internal void EnqueueObjects(Queue<ObjectBase> _queue)
        {
            // Alle Kinder in die Liste eintragen, anschließend ggf. Kindelemente
            _queue.Enqueue(this);

            foreach (ObjectBase ob in mChildren)
                ob.EnqueueObjects(_queue);
        }

        /// <summary>
        /// Any previous collision object is replaced. A value outside the listed cases leaves the
        /// current one untouched.
        /// </summary>
        public void SetCollisionType(CollisionObjectTypes _type)
        {
            // Altes ggf. löschen
            switch (_type)
            {
                case CollisionObjectTypes.None:
                    mCollisionObject = null;
                    break;

                case CollisionObjectTypes.Rectangle:
                    mCollisionObject = new RectangleCollision(this);
                    break;

                case CollisionObjectTypes.Point:
                    mCollisionObject = new PointCollision(this);
                    break;

                case CollisionObjectTypes.Circle:
                    mCollisionObject = new CircleCollision(this);
                    break;

                case CollisionObjectTypes.Line:
                    mCollisionObject = new LineCollision(this);
                    break;
            }
        }

        /// <summary>
        /// Requires a collision object on this instance; with none set, the call throws
        /// NullReferenceException. The other object's collision object may be null and is passed on
        /// as it is.
        /// </summary>
        public bool CollidesWith(ObjectBase _other)
        {
            return mCollisionObject.Collides(_other.mCollisionObject);
        }

        private void ProcessAffectors(float _deltaTime)
        {
            if (mAffectors != null)
            {
                // Iterates over a snapshot, so an affector may add or remove affectors during
                // Process without breaking the enumeration.
                AffectorBase[] affs = mAffectors.ToArray();

                foreach (AffectorBase aff in affs)
                    aff.Process(_deltaTime);
            }
        }

        public T AddAffector<T>() where T : AffectorBase
        {
            // T needs a constructor that takes the owning object; otherwise Activator throws
            // MissingMethodException. A null list means no affectors, so it is created on first
            // use.
            T aff = (T)System.Activator.CreateInstance(typeof(T), this);
            if (mAffectors == null)
                mAffectors = new List<AffectorBase>();
            mAffectors.Add(aff);
            return aff;
        }

        /// <summary>
        /// Without any affectors this is a no-op.
        /// </summary>
        public void RemoveAffector(AffectorBase _aff)
        {
            if (mAffectors != null)
                mAffectors.Remove(_aff);
        }

        #region Fields

        private float mScale = 1.0f;

        /// <summary>
        /// Beinhaltet die Reiehenfolge der aktuellen Darstllung. Der Reihe nach kann
        /// das jeweilige Element gestartet werden.
        /// </summary>
        protected ObjectMgr mObjMgr;

        /// <summary>
        /// Renderende Kindelemente.
        /// </summary>
        protected LinkedList<ObjectBase> mChildren;

        /// <summary>
        /// Parent-Element, was dieses Objekt beherbergt.
        /// </summary>
        protected ObjectBase mParent;

        #endregion

        #region Private class fields

        /// <summary>
        /// Bereich auf dem übergeordneten Ursprung, in dem das Objekt gezeichnet wird.
        /// </summary>
        private Rectangle2D<float> mArea;

        /// <summary>
        /// Referenzobjekt für Kollisionsberechnungen
        /// </summary>
        private CollisionObjectBase mCollisionObject;

        /// <summary>
        /// Farbe.
        /// </summary>
        private ColorHDR mColor;

        /// <summary>
        /// Referenz des Objektes zu einem Sprite (oder anderen Altlas-Elementen),
        /// um diese im Renderer auszugeben.
        /// </summary>
        private string mReference;

        /// <summary>
        /// Im welchem Layer wird das Objekt ausgegeben? Wird im Renderstack verwendet.
        /// </summary>
        private GameLayer mLayer;

        /// <summary>
        /// Für diese Objektklasse ist ein Liste von Affectoren entstanden.
        /// </summary>
        private List<AffectorBase> mAffectors;

        private bool mVisible;

        private float mRotation;

        private bool mHFlip;

        #endregion
    }
}
