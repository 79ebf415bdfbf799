/*
 * A particle effect whose particle name, position and remove-if-parent-dies flag live in a nested
 * parameter object, which the public properties forward to. ApplyData merges in another parameter
 * object and keeps the current name unless the incoming one is set. When queued, the effect calls
 * OnTimeOut right after the base handling instead of waiting out a duration.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using ObneZa.Defines;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.libfunc;

namespace ObneZa.FxSystem
{
	[ Serializable ]
	public class FxParticle : Effect
	{
		public enum eMode
		{
			ScreenSpace,
			WorldSpace
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[ Serializable ]
		public class OverridableParamsParticle : OverridableParameters
		{
			// /////////////////////////////////////////////////////////////////////////////
			// 
			// /////////////////////////////////////////////////////////////////////////////
			[Editor( "SharedControls.PropGridSupport.ParticleTokenEditor, SharedControls", typeof( UITypeEditor ) )]
			public string ParticleName
			{
				get { return mParticleName; }
				set { mParticleName = value; }
			}

			public PositionData3D Position
			{
				get { return mPosition; }
				set { mPosition = value; }
			}

			public bool RemoveIfParentDies
			{
				get { return mRemoveIfParentDies; }
				set { mRemoveIfParentDies = value; }
			}

			// /////////////////////////////////////////////////////////////////////////////
			// Apply all values a given object requests
			// /////////////////////////////////////////////////////////////////////////////
			public override void ApplyData( OverridableParameters _ed )
			{
				base.ApplyData( _ed );

				// Parameters of another type pass on only the base values.
				if( !( _ed is OverridableParamsParticle ) )
				{
					return;
				}

				OverridableParamsParticle data = _ed as OverridableParamsParticle;

				// An incoming name that is empty or "not-set" leaves the current ParticleName in
				// place, while a name such as "spark" replaces it.
				if( !string.IsNullOrEmpty( data.ParticleName ) && data.ParticleName != "not-set" )
				{
					ParticleName = data.ParticleName;
				}

				// Position and RemoveIfParentDies are always taken from the incoming object, even
				// when it holds only defaults.
				Position = data.Position;
				RemoveIfParentDies = data.RemoveIfParentDies;
			}


			// /////////////////////////////////////////////////////////////////////////////
			// Datafields
			// /////////////////////////////////////////////////////////////////////////////
			private string mParticleName;
			/// <summary>
			/// Defaults are a fresh PositionData3D and RemoveIfParentDies true, while mParticleName
			/// starts null until it is set.
			/// </summary>
			private PositionData3D mPosition = new PositionData3D();
			private bool mRemoveIfParentDies = true;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[ XmlIgnore ]
		OverridableParamsParticle OverridableParams
		{
			get { return (OverridableParamsParticle)mOverridableParams; }
			set { mOverridableParams = value; }
		}

		[Editor( "SharedControls.PropGridSupport.ParticleTokenEditor, SharedControls", typeof( UITypeEditor ) )]
		public string ParticleName
		{
			get { return OverridableParams.ParticleName; }
			set { OverridableParams.ParticleName = value; }
		}

		/// <summary>
		/// Exposed here as Pos while the nested property is named Position, and both reach the same
		/// field.
		/// </summary>
		public PositionData3D Pos
		{
			get { return OverridableParams.Position; }
			set { OverridableParams.Position = value; }
		}

		public bool RemoveIfParentDies
		{
			get { return OverridableParams.RemoveIfParentDies; }
			set { OverridableParams.RemoveIfParentDies = value; }
		}

		// /////////////////////////////////////////////////////////////////////////////
		// Construction
		// /////////////////////////////////////////////////////////////////////////////
		public FxParticle()
		{
			RegisterAnimatableValues();
			// Every forwarding property casts this object, so it must exist before any of them is
			// touched.
			mOverridableParams = new OverridableParamsParticle();
		}


		// /////////////////////////////////////////////////////////////////////////////
		// Register animatable common values
		// /////////////////////////////////////////////////////////////////////////////
		private void RegisterAnimatableValues()
		{
		}


		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		protected override void _OnQueued()
		{
			base._OnQueued();

			// OnTimeOut runs as soon as the effect is queued, so the timed phase ends at once
			// instead of after TimeOut.
			OnTimeOut();
		}
	}
}
