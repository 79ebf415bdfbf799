/*
 * Holds one bitmap font per FontType slot plus a main font, and prints text to the graphics
 * system's screen. InitStandardFont fills every slot with the same font and makes it the main
 * font; SetFont can then replace single slots. Both Print overloads use the main font, not the
 * register. The overload without a colour uses the default colour set by StartUp.
 */
using System;

using Phase.NET.Modules;
using Phase.NET.GfxBase;

namespace ObneZa.libfunc {
// -----------------------------------------------------------------------------------------------
public class TextManager {
	public enum FontType {
		MainFont=0,
		GUI,
		BigFont,
		
		Display12,
		Display12O,
		Display16,
		Display20,
		Display20O,
		Display26,
		Display26O,
		Display32,
		Display32O,

		Script20,
		Script26,
		Script26O,
		Script32,

		/// <summary>
		/// Max is the slot count, not a font; GetFont or SetFont with Max is out of range for the
		/// register.
		/// </summary>
		Max
	}

	private IGfxSys mGfxSys;
	public IGfxSys GfxSys{get{return(mGfxSys);}}
	private ColorHDR fgcol;
	
	protected IBitmapFont mMainFont;
	public IBitmapFont MainFont {get{return(mMainFont);}}
	protected IBitmapFont[] mFontRegister;

	public TextManager(IGfxSys _gfxsys) {
		mGfxSys=_gfxsys;
		// One slot per FontType below Max; every slot is null until InitStandardFont or SetFont
		// fills it.
		mFontRegister=new IBitmapFont[(int)FontType.Max];
	}
	 
	public void StartUp(ColorHDR _defcol) {
		fgcol=_defcol;
	}

	public void ShutDown() {
	}

   public void Print(int _xpos,int _ypos,String _txt,ColorHDR _col) {
		mGfxSys.Screen.Print(mMainFont,_xpos,_ypos,_txt,_col);
   }

   public void Print(int _xpos,int _ypos,String _txt) {
		Print(_xpos,_ypos,_txt,fgcol);
   }
	
	public void InitStandardFont(IBitmapFont _font) {
		// Every slot gets the same font, so GetFont never returns null after this call unless a
		// slot is later set to null.
		for(int tmploop=0;tmploop<(int)FontType.Max;tmploop++)
			SetFont((FontType)tmploop,_font);
		mMainFont=_font;
	}

	/// <summary>
	/// The font description is loaded before its bitmaps. The loaded font is returned but not
	/// registered, so the caller must pass it to SetFont or InitStandardFont.
	/// </summary>
	public IBitmapFont Font_Load(String _filename,String _bitmapdir) {
		IBitmapFont tmpMainFont=null;
		
		tmpMainFont=GfxFactory.Instance.CreateBitmapFont(mGfxSys);
		tmpMainFont.LoadFont(_filename);
		tmpMainFont.LoadBitmaps(_bitmapdir);
		
		return(tmpMainFont);
	}
	
	public void SetFont(FontType _fonttype,IBitmapFont _font) {
		mFontRegister[(int)_fonttype]=_font;
	}

	public IBitmapFont GetFont(FontType _fonttype) {
		return(mFontRegister[(int)_fonttype]);
	}
}
}
