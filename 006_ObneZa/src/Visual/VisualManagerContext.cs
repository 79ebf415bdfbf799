/*
 * Bundles references to the graphics, sound, object, resource, text-ID, text, text-line, effect,
 * director and GUI managers so that one object can be handed around instead of many. The
 * constructors only store references and the properties only read them back. The abstract CopyMe
 * lets a caller duplicate a context without knowing its concrete subclass.
 */
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.res;
using ObneZa.libfunc;
using ObneZa.effect;
using ObneZa.FxSystem;
using Phase.NET.GUI;
using ObneZa.Visual2D;

namespace ObneZa.Visual
{
	/// <summary>
	/// Holds pointers to all relevant managers (resource, sound engine, texeider etc)
	/// </summary>
	public abstract class VisualManagerContext
	{
		/// <summary>
		/// These private fields are assigned only in the constructors, so code outside them reads
		/// them only through the properties below.
		/// </summary>
		private IGfxSys					mGfxSys;
		private ISoundManager			mSoundMgr;
		private IObjectMgr				mObjMgr;
		private UnifiedGameResourceManager	mResMgr;
		private TextIDManager			mTexid;
		
		
		/// <summary>
		/// These are protected rather than private, so subclasses may assign them directly.
		/// </summary>
		protected TextManager			mTextManager;
		protected TextLineManager       mTxtLineMgr;
		protected EffectManager			mEffectManager;
	
		protected Director				mDirector;

		protected GUIManager			mGuiManager;
		
		/// <summary>
		/// The accessors have no setters, so swapping a manager means building a new context.
		/// </summary>
		public IGfxSys GfxSys			{ get { return mGfxSys; } }
		public ISoundManager SoundMgr	{ get { return mSoundMgr; } }
		public IObjectMgr ObjMgr		{ get { return mObjMgr; } }
		public UnifiedGameResourceManager ResMan		{ get { return mResMgr; } }
		public TextIDManager TexidMgr	{ get { return mTexid; } }
		public TextManager TextMgr		{ get { return mTextManager; } }
		public TextLineManager TxtLineMgr { get { return mTxtLineMgr; } }

		public EffectManager EffectManager						{ get { return mEffectManager;} }
		public Director Director		{ get { return mDirector; } }
		public GUIManager				GuiManager			    { get { return mGuiManager; } }		
		
		#region constructor and clone
		
		/// <summary>
		/// Each argument is stored as given without checks, so a null shows up only when the
		/// matching property is read.
		/// </summary>
		public VisualManagerContext(	IGfxSys				_gfxsys,
	                                   	ISoundManager		_sndmgr,
	                                   	UnifiedGameResourceManager			_reman,
	                                   	TextIDManager		_texid,
										TextManager			_txtmanager,
										IObjectMgr			_objmgr,
	                                   	TextLineManager 	_txtlinemgr,
	                                   	EffectManager		_fxmgr,
	                                   	Director			_director
		                              )
		{
			mGfxSys			        = _gfxsys;
			mResMgr			        = _reman;
			mTexid			        = _texid;
			mTextManager	        = _txtmanager;
			mObjMgr			        = _objmgr;
			mTxtLineMgr		        = _txtlinemgr;
			mEffectManager	        = _fxmgr;
			mDirector		        = _director;

			mSoundMgr		        = _sndmgr;
		}

		//copy constructor
		public VisualManagerContext(VisualManagerContext _obj)
		{
			// Each field is taken from _obj; the text-line manager is read through its property,
			// which returns that same field.
			mGfxSys			        = _obj.mGfxSys;
			mResMgr			        = _obj.mResMgr;
			mTexid			        = _obj.mTexid;
			mObjMgr			        = _obj.mObjMgr;
			mTextManager	        = _obj.mTextManager;
			mTxtLineMgr		        = _obj.TxtLineMgr;
			mEffectManager	        = _obj.mEffectManager;
			mDirector		        = _obj.mDirector;

			mSoundMgr		        = _obj.mSoundMgr;
		}

		/// <summary>
		/// Subclasses implement this, and can use the copy constructor above to transfer the
		/// fields.
		/// </summary>
		public abstract VisualManagerContext CopyMe();
		#endregion
	}
}
