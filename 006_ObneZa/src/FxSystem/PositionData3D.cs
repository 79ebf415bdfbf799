using System;

using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// A 3D position of an effect, either free or attached to a runtime object that it follows.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class PositionData3D
	{
		#region ********************* variables

		/// <summary>
		/// Object that is used as origin reference (like a character)
		/// </summary>
		private string mObjectAttachToken = string.Empty;

		/// <summary>
		/// Position in the world, or offset to the attached object
		/// </summary>
		private Position3D<float> mPosition = new Position3D<float>();

		/// <summary>
		/// Follow the attached object
		/// </summary>
		private bool mFollow;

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
			// May be empty or "not-set"; check HasObjectAttachToken before resolving it.
			get { return mObjectAttachToken; }
			set { mObjectAttachToken = value; }
		}

		/// <summary>
		/// Position in the world, or offset to the attached object.
		/// </summary>
		[System.ComponentModel.Category("Position")]
		[System.ComponentModel.Description("Position, offset when attached to an object.")]
		public Position3D<float> Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		/// <summary>
		/// Tells if the effect follows the attached object.
		/// </summary>
		[System.ComponentModel.Category("Position")]
		[System.ComponentModel.Description("Follow the attached object.")]
		public bool Follow
		{
			get { return mFollow; }
			set { mFollow = value; }
		}

		/// <summary>
		/// Check if really needed the token
		/// </summary>
		internal bool HasObjectAttachToken
		{
			get
			{
				// "not-set" counts as no token, the same as null or empty.
				return (!string.IsNullOrEmpty(mObjectAttachToken)) && (mObjectAttachToken != "not-set");
			}
		}

		#endregion
	}
}
