/*
 * Keeps every visible object in a tree under one root ObjectBase that the manager creates and
 * owns. Add, Remove and Clear change the root's children, and Process and Render hand each frame
 * to the root. The collision queries flatten the tree with EnqueueObjects on every call and test
 * the CollisionObject of each object that has one; objects without one are skipped.
 */
using System.Collections.Generic;
using Phase.NET.GfxBase;

namespace TELNEREX.Core
{
	/// <summary>
	/// Dieser Manager ist für alle Objekte zuständig, die Sichtbar gemacht werden sollen.
	/// </summary>
	public class ObjectMgr : IObjectMgr
	{		
		private GfxSys mGfxSys;
		protected ObjectBase mRoot;
		private BitmapFont mDefaultFont;
		
		public override IGfxSys GfxSys	{ get { return mGfxSys; } }
		
		public ObjectBase Root	{ get { return mRoot; } }
		
		public BitmapFont DefaultFont
		{
			get { return mDefaultFont; }
		}
		
		public override IObjectBase[] AllObjects
		{
			get
			{
				Queue<IObjectBase> queue = new Queue<IObjectBase>();
				mRoot.EnqueueObjects(queue);
				return queue.ToArray() as IObjectBase[];
			}
		}
		
		private ObjectBase[] AllCollObjects
		{
			get
			{
				Queue<ObjectBase> queue = new Queue<ObjectBase>();
				mRoot.EnqueueObjects(queue);
				return queue.ToArray() as ObjectBase[];
			}
		}
		
		public ObjectMgr(GfxSys _gfxsys)
		{
			mGfxSys = _gfxsys;
			mRoot = new ObjectBase();
			mRoot.Manager = this;
		}

		public override void Add(IObjectBase _obj)
		{
			mRoot.AddChild(_obj);
		}
		
		public override void Process(double _deltaTime)
		{
			// The frame time arrives as double and is narrowed to float for the object tree.
			mRoot._Process((float)_deltaTime);
		}
		
		public override void Render()
		{
			mRoot._Render();
		}
		
		public override void Remove(IObjectBase _obj)
		{
			mRoot.RemoveChild(_obj);
		}
		
		public override void Clear()
		{
			mRoot.RemoveAllChildren();
		}	

		/// <summary>
		/// Tests each unordered pair once because i2 starts after i1, so n objects cost n*(n-1)/2
		/// tests. Each hit is recorded twice, once per direction, so each object sees the other as
		/// its partner. Fewer than two objects give an empty array. Only objs[i1]'s Collides is
		/// called, so the result is whatever that shape's dispatch returns for the pair.
		/// </summary>
		public override ICollision[] CalculateCollisionList()
		{
			Queue<ICollision> queue = new Queue<ICollision>();
			ObjectBase[] objs = AllCollObjects;
			int length = objs.Length;
			
			if (length < 2)
			{
				return queue.ToArray() as ICollision[];
			}
				
			for (int i1 = 0; i1 < length - 1; i1++)
			{
				if (objs[i1].CollisionObject != null)
				{
					for (int i2 = i1 + 1; i2 < length; i2++)
					{
						if (objs[i2].CollisionObject != null)
						{
							if (objs[i1].CollisionObject.Collides(objs[i2].CollisionObject))
							{
								queue.Enqueue(new Collision(objs[i1], objs[i2]));
								queue.Enqueue(new Collision(objs[i2], objs[i1]));
							}
						}
					}
				}
			}
			return queue.ToArray() as ICollision[];
		}
		
		public ObjectBase[] CalculateCollisions(CollisionObjectBase _collObj)
		{
			Queue<ObjectBase> queue = new Queue<ObjectBase>();
			// A null shape gives an empty array instead of an exception.
			if (_collObj == null)
			{
				return queue.ToArray() as ObjectBase[];
			}
			
			ObjectBase[] objs = AllCollObjects;
			
			foreach(ObjectBase obj in objs)
			{
				// Comparing shape references skips the object whose CollisionObject is _collObj
				// itself, so it is not reported as hitting itself.
				if (obj.CollisionObject != null && obj.CollisionObject != _collObj
				    && _collObj.Collides(obj.CollisionObject))
				{
					queue.Enqueue(obj);
				}
			}
			return queue.ToArray() as ObjectBase[];
		}
		
	 	public override void SetDefaultFont(IBitmapFont _font)
		{
			// A direct cast: a font of another IBitmapFont type throws InvalidCastException, while
			// null is stored as is.
			mDefaultFont = (BitmapFont)_font;
		}
			
	}
}
