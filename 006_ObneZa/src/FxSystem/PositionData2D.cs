using System;

using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// A position is devided into the first part, the position, and the origin, where the positon is relative to.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PositionData2D
	{
		#region ********************* variables

		/// <summary>
		/// Object that is used as origin reference (like a character), instead of Origin
		/// </summary>
		private string mObjectAttachToken = string.Empty;

		/// <summary>
		/// Position, refers to Origin
		/// </summary>
		private Position2D<float> mPosition = new Position2D<float>();

		/// <summary>
		/// Origin relativity
		/// </summary>
		private Origin mOrigin;

		#endregion

		#region ********************* query methods

		/// <summary>
		/// Object that is used as origin reference (like a character).
		/// </summary>
		[System.ComponentModel.Description("Token of runtime object to which this effect is attached.")]
		[System.ComponentModel.Category("Position")]
		[System.ComponentModel.Editor("SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof(System.Drawing.Design.UITypeEditor))]
		public string ObjectAttachToken
		{
			get { return mObjectAttachToken; }
			// Stored as given; null is allowed and is read as not attached by
			// HasObjectAttachToken.
			set { mObjectAttachToken = value; }
		}

		/// <summary>
		/// Position, refers to Origin.
		/// </summary>
		[System.ComponentModel.Category("Position")]
		[System.ComponentModel.Description("Offset from origin.")]
		public Position2D<float> Position
		{
			get { return mPosition; }
			// ToString reads X and Y from this, so it expects a non-null value.
			set { mPosition = value; }
		}

		/// <summary>
		/// Tells the origin or reference object. Above is only valid if effect is attached to an object.
		/// </summary>
		[System.ComponentModel.Description("Coordinate origin, position is relative to this. Above is only valid if effect is attached to an object.")]
		[System.ComponentModel.Category("Position")]
		public Origin Origin
		{
			get { return mOrigin; }
			set { mOrigin = value; }
		}

		/// <summary>
		/// Check if really needed the token
		/// </summary>
		internal bool HasObjectAttachToken
		{
			get
			{
				// "not-set" counts as no token, just like null or empty, so only a real token
				// attaches the effect to an object.
				return (!string.IsNullOrEmpty(mObjectAttachToken)) && (mObjectAttachToken != "not-set");
			}
		}

		#endregion

		#region ********************* manipulation methods

		/// <summary>
		/// Constructor, empty
		/// </summary>
		public PositionData2D()
		{
		}

		/// <summary>
		/// See superclass
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// A null token is printed as empty text.
			string _full = (mObjectAttachToken ?? "");
			// E.g. token "hero" with Position (2, 3) gives "hero (<origin> + (2, 3))"; Position
			// must not be null here.
			return _full + " (" + Origin.ToString() + " + (" + Position.X + ", " + Position.Y + "))";
		}

		#endregion
	}
}
