/*
 * Holds a bitmap and the region of it to draw, and draws that region scaled about its centre and
 * optionally mirrored; SetSprite sizes the object to the region and resets any collision shape.
 */
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using TELNEREX.Core;
namespace TELNEREX.Core {
	public class SpriteObject:ObjectBase,ISpriteObject {

		Bitmap2D mBitmap;
		Rectangle2D<float> mSourceArea;

		#region Property Declarations
		public IBitmap2D Bitmap {
			get { return mBitmap; }
		}
		public Rectangle2D<float> SourceArea {
			get { return mSourceArea; }
			set { mSourceArea = value; }
		}
		#endregion

		public SpriteObject()
			: base() {
			mBitmap = null;
			mSourceArea = new Rectangle2D<float>();
		}

		internal override void Render() {
			if(Manager == null)
				return;
			GfxSys gfxsys = (GfxSys)(Manager.GfxSys);
			// Draws only for plain SpriteObject instances that have a bitmap; derived types skip
			// this path.
			if(GetType() == typeof(SpriteObject) && mBitmap != null) {
				Rectangle2D<float> source = mSourceArea;
				Rectangle2D<float> dest = AbsoluteArea;
				// Example: X 10, width 100, Scale 2 gives halfx 50, X = 60 - 100 = -40 and width
				// 200, so the centre stays at 60.
				if(Scale != 1) {
					float halfx = dest.Width / 2;
					float halfy = dest.Height / 2;
					dest.X = (dest.X + halfx) - (halfx * Scale);
					dest.Y = (dest.Y + halfy) - (halfy * Scale);
					dest.Width *= Scale;
					dest.Height *= Scale;
				}
				// Moving X to the right edge and negating the width mirrors the source
				// horizontally.
				if(HFlip) {
					source.X += source.Width;
					source.Width = -source.Width;
				}
				gfxsys.Screen.DrawSprite(mBitmap, source, dest, Color, Rotation);
			}
		}

		public void SetSprite(IBitmap2D _bitmap) {
			mBitmap = (Bitmap2D)_bitmap;
			// A null bitmap stops drawing but keeps the previous source area and size.
			if(mBitmap == null)
				return;
			mSourceArea = mBitmap.Area;
			Size = mBitmap.Area.Size;
			if(CollisionObject != null)
				CollisionObject.ResetDefault();
		}
		public void SetSprite(Bitmap2D _bitmap, Rectangle2D<float> _area) {
			mBitmap = _bitmap; mSourceArea = _area;
			Size = _area.Size;
			if(CollisionObject != null)
				CollisionObject.ResetDefault();
		}
	}
}
