/*
 * A highlight effect whose settings live in a nested parameter object: the token of the runtime
 * object it attaches to, plus a start color and a target color for a fade. The effect's public
 * properties forward to that object through the OverridableParams cast. ApplyData copies another
 * parameter object's values in. The constructor installs the parameter object, which every
 * forwarding property depends on.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using ObneZa.Defines;
using Phase.NET.GfxBase;
using ObneZa.libfunc;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using Phase.NET.Base;

namespace ObneZa.FxSystem
{
	// /////////////////////////////////////////////////////////////////////////////
	// 
	// /////////////////////////////////////////////////////////////////////////////
	[Serializable]
	public class FxObjectHighLight : Effect
	{
		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[ Serializable ]
		public class OverridableParamsObjectHighlight : OverridableParameters
		{
			// /////////////////////////////////////////////////////////////////////////////
			#region Properties
			// /////////////////////////////////////////////////////////////////////////////

			[Description( "Token of runtime object to which this effect is attached." )]
			[Editor( "SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof( UITypeEditor ) )]
			public string ObjectAttachToken
			{
				get { return mObjectAttachToken; }
				set { mObjectAttachToken = value; }
			}

			[Description( "Final color value after fade" )]
			public ColorHDR TargetColor
			{
				get { return mTargetColor; }
				set { mTargetColor = value; }
			}

			[Description( "Start color value for fade" )]
			public ColorHDR StartColor
			{
				get { return mStartColor; }
				set { mStartColor = value; }
			}

			// /////////////////////////////////////////////////////////////////////////////
			#endregion Properties
			// /////////////////////////////////////////////////////////////////////////////

			// /////////////////////////////////////////////////////////////////////////////
			// Apply all values a given object requests
			// /////////////////////////////////////////////////////////////////////////////
			public override void ApplyData( OverridableParameters _ed )
			{
				base.ApplyData( _ed );

				// Parameters of another type pass on only the base class's values, and everything
				// below is skipped.
				if( !( _ed is OverridableParamsObjectHighlight ) )
				{
					return;
				}

				OverridableParamsObjectHighlight data = _ed as OverridableParamsObjectHighlight;

				// All three values are copied as they are, including an empty token. The particle
				// parameters differ here, because they keep their current name when the incoming
				// one is unset.
				mObjectAttachToken = data.ObjectAttachToken;
				mTargetColor = data.mTargetColor;
				mStartColor = data.mStartColor;
			}


			// /////////////////////////////////////////////////////////////////////////////
			// Datafield
			// /////////////////////////////////////////////////////////////////////////////
			string mObjectAttachToken = string.Empty;
			/// <summary>
			/// These public fields are read and written directly by the outer effect's StartColor
			/// and TargetColor properties, bypassing the nested properties.
			/// </summary>
			public ColorHDR mTargetColor;
			public ColorHDR mStartColor;
		}


		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[ XmlIgnore ]
		OverridableParamsObjectHighlight OverridableParams
		{
			// Casts mOverridableParams on every access, so a parameter object of any other type
			// would make this throw InvalidCastException.
			get { return (OverridableParamsObjectHighlight)mOverridableParams; }
			set { mOverridableParams = value; }
		}

		#region Convinience Properties

		[Description( "Token of runtime object to which this effect is attached." )]
		[Editor( "SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof( UITypeEditor ) )]
		public string ObjectAttachToken
		{
			get { return OverridableParams.ObjectAttachToken; }
			set { OverridableParams.ObjectAttachToken = value; }
		}

		[Description( "Start color value for fade" )]
		public ColorHDR StartColor
		{
			get { return OverridableParams.mStartColor; }
			set { OverridableParams.mStartColor = value; }
		}

		public new float TimeOut
		{
			// Redeclared with new and forwarding straight to base.TimeOut, so reading or writing
			// it through either type gives the same value.
			get { return base.TimeOut; }
			set { base.TimeOut = value; }
		}

		[Description( "Final color value after fade" )]
		public ColorHDR TargetColor
		{
			get { return OverridableParams.mTargetColor; }
			set { OverridableParams.mTargetColor = value; }
		}
		#endregion


		// /////////////////////////////////////////////////////////////////////////////
		// Construction
		// /////////////////////////////////////////////////////////////////////////////
		public FxObjectHighLight()
		{
			// Must be in place before any forwarding property is used, since they all read through
			// OverridableParams.
			OverridableParams = new OverridableParamsObjectHighlight();
		}
	}
}
