using System;

using Phase.NET.Modules;
using Phase.NET.Affectors;

namespace Phase.NET.GfxBase
{
    /// <summary>
    /// Defines the layer an object is displayed in the world.
    /// </summary>
    public enum GameLayer
    {
        /// <summary>
        /// No member has the value 0, so default(GameLayer) matches no named layer. First = 1 is
        /// the lowest named value. Every value is explicit, so the order of declaration has no
        /// effect.
        /// </summary>
        First           = 1,
        /// <summary>
        /// Groups are spaced 100 apart, and layers within a group 20 or more apart. This leaves
        /// room to add a layer between two existing ones without renumbering.
        /// </summary>
        Background      = 100,
        RoomBase        = 200,
        RoomInterieur   = 220,
        RoomForeground  = 240,

        /// <summary>
        /// Each group follows the same pattern: a base value, then accessories at +20 and a display
        /// layer above them. For example, MobBase is 400, MobAccessories 420 and MobDisplay 460.
        /// </summary>
        MobBase             = 400,
        MobAccessories      = 420,
        MobDisplay          = 460,

        PlayerFigur          = 500,
        PlayerFigurAccessories = 520,
        PlayerFigurDisplay  = 560,
        /// <summary>
        /// Player is an alias with the same value (500) as PlayerFigur. At runtime the two cannot
        /// be told apart and compare equal.
        /// </summary>
        Player              = PlayerFigur,

        GameAction          = 600,

        /// <summary>
        /// Despite the Room prefix, RoomParallax (650) and RoomParallaxEnd (670) lie between
        /// GameAction (600) and Items (700). By value they sit above the player layers, not with
        /// the room layers at 200 to 240.
        /// </summary>
        RoomParallax        = 650,
        RoomParallaxEnd     = 670,

        Items               = 700,
        ItemAccessories     = 720,
        ItemDisplay         = 740,

        GameDisplay         = 760,

        /// <summary>
        /// Menu (800) and GameInfo (900) are above every world layer except Foreground (1000) and
        /// OnTopOfOnTop.
        /// </summary>
        Menu                = 800,
        GameInfo            = 900,

        Foreground          = 1000,

        /// <summary>
        /// From here on, every member except the last two repeats an earlier value and adds no new
        /// layer. ToString and Enum.GetName on such a value may return any of the names that share
        /// it. A switch cannot list two aliases of one value as separate cases, because the
        /// compiler rejects the duplicate label.
        /// </summary>
        Horizon             = Background,
        TileLayerTwo        = RoomInterieur,
        GameProps           = RoomInterieur,
        Default             = RoomInterieur,
        Foreground4         = RoomForeground,
        Character           = PlayerFigur,
        IconsOverlay        = PlayerFigurDisplay,
        /// <summary>
        /// Layer700Player is an alias of Items (700), not of any player layer.
        /// </summary>
        Layer700Player      = Items,
        ITEM_TACKER         = Items,
        TACKERVISUAL        = Items,
        Tt_3                = Items,
        TackerItemSymbols   = Items,
        /// <summary>
        /// Hud_1 and WorldGfx2 both equal GameDisplay (760).
        /// </summary>
        Hud_1               = GameDisplay,
        WorldGfx2           = GameDisplay,
        /// <summary>
        /// GUI shares 800 with Menu.
        /// </summary>
        GUI                 = Menu,
        Statistic           = GameInfo,
        GAME_ROOM_STATUS_1  = GameInfo,
        /// <summary>
        /// GameInfo + 1 gives 901, a distinct value just above GameInfo. GAME_ROOM_STATUS_1, in
        /// contrast, equals GameInfo (900).
        /// </summary>
        GAME_ROOM_STATUS_2  = GameInfo + 1,
        /// <summary>
        /// Foreground + 100 gives 1100, the highest value in the enum.
        /// </summary>
        OnTopOfOnTop        = Foreground + 100
    }

    /// <summary>
    /// Specifies the text-alignment for objects.
    /// </summary>
    public enum FontAlign
    {
        /// <summary>
        /// TopLeft is 0, so default(FontAlign) equals TopLeft and all its aliases. Members 0 to 8
        /// form a 3 by 3 grid read row by row: value / 3 gives the row (top, centre, bottom) and
        /// value % 3 the column (left, centre, right). For example, RightCenter = 5 gives row 1,
        /// column 2.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        LeftCenter,
        Center,
        RightCenter,
        BottomLeft,
        BottomCenter,
        BottomRight,
        /// <summary>
        /// None is 9 and lies outside the grid. Any row or column arithmetic must handle it
        /// separately.
        /// </summary>
        None,
        /// <summary>
        /// Every member from here on is an alias with no value of its own. Left and Right are
        /// top-aligned (0 and 2), while MiddleLeft and MiddleRight are vertically centred (3 and
        /// 5).
        /// </summary>
        Left = TopLeft,
        MiddleLeft = LeftCenter,
        MiddleRight = RightCenter,
        Right = TopRight,
        /// <summary>
        /// eLeft, LeftTop and LeftTopText all equal TopLeft (0).
        /// </summary>
        eLeft = TopLeft,
        LeftTop = TopLeft,
        LeftTopText = TopLeft,
        /// <summary>
        /// The centring aliases are not symmetric. CenterH is TopCenter (1) and VCenter is
        /// LeftCenter (3), but CenterV is Center (4). Check the value rather than the name when
        /// choosing one.
        /// </summary>
        CenterH = TopCenter,
        HorizontalAlignCenter = TopCenter,
        VCenter = LeftCenter,
        RightV = RightCenter,
        /// <summary>
        /// Centered, CenterMiddle and CenterV are all Center (4).
        /// </summary>
        Centered = Center,
        CenterMiddle = Center,
        CenterV = Center,
    }

    /// <summary>
    /// Interface for Bitmaps without draw-capabilities.
    /// </summary>
    public interface IBitmap2D : IDisposable
    {
        /// <summary>
        /// Gets the width of the sprite
        /// </summary>
        float Width { get; }

        /// <summary>
        /// Gets the Height of the sprite
        /// </summary>
        float Height { get; }

        /// <summary>
        /// Gets the rectangular area of the sprite ( 0,0,width,height )
        /// </summary>
        Rectangle2D<float> Area { get; }
    }

    /// <summary>
    /// Interface for Bitmaps with draw-capabilities.
    /// </summary>
    public interface IDrawableBitmap2D : IBitmap2D, IDisposable
    {
        /// <summary>
        /// Begins the drawing of this bitmap ( only valid for drawable surfaces )
        /// </summary>
        bool BeginDraw();

        /// <summary>
        /// Ends drawing this bitmap
        /// </summary>
        void EndDraw();

        /// <summary>
        /// Clears all data on this bitmap
        /// </summary>
        /// <param name="_color">Clear color</param>
        void Clear( ColorHDR _color );

        /// <summary>
        /// Clears all data on this bitmap
        /// </summary>
        void Clear();


        /// <summary>
        /// Draws a Circle with the specified lineColor ( not antialiased )
        /// </summary>
        /// <param name="_circle">circle data ( center, radius )</param>
        /// <param name="_color">linecolor</param>
        void DrawCircle( Circle2D<float> _circle, ColorHDR _color );


        /// <summary>
        /// Draws a Circle with the specified lineColor ( not antialiased )
        /// </summary>
        /// <param name="_x">Center-point X</param>
        /// <param name="_y">Center-point Y</param>
        /// <param name="_radius">circle radius</param>
        /// <param name="_color">linecolor</param>
        void DrawCircle( float _x, float _y, float _radius, ColorHDR _color );


        /// <summary>
        /// Draws a Filled Circle with the specified lineColor ( not antialiased )
        /// </summary>
        /// <param name="_circle">circle data ( center, radius )</param>
        /// <param name="_color">linecolor</param>
        void DrawFilledCircle( Circle2D<float> _circle, ColorHDR _color );


        /// <summary>
        /// Draws a Filled Circle with the specified lineColor ( not antialiased )
        /// </summary>
        /// <param name="_x">Center-point X</param>
        /// <param name="_y">Center-point Y</param>
        /// <param name="_radius">circle radius</param>
        /// <param name="_color">linecolor</param>
        void DrawFilledCircle( float _x, float _y, float _radius, ColorHDR _color );


        /// <summary>
        /// Draws a Filled Rectangle with the specified lineColor.
        /// </summary>
        /// <param name="_x">Rectangle-X</param>
        /// <param name="_y">Rectangle-Y</param>
        /// <param name="_w">Rectangle-Width</param>
        /// <param name="_h">Rectangle-Height</param>
        /// <param name="_color">linecolor</param>
        void DrawFilledRectangle( float _x, float _y, float _w, float _h, ColorHDR _color );


        /// <summary>
        /// Draws a Filled Rectangle with the specified lineColor.
        /// </summary>
        /// <param name="_rect">Rectangle Area</param>
        /// <param name="_color">linecolor</param>
        void DrawFilledRectangle( Rectangle2D<float> _rect, ColorHDR _color );


        /// <summary>
        /// Draws a Filled Triangle
        /// </summary>
        /// <param name="_x1">Point 1 X</param>
        /// <param name="_y1">Point 1 Y</param>
        /// <param name="_x2">Point 2 X</param>
        /// <param name="_y2">Point 2 Y</param>
        /// <param name="_x3">Point 3 X</param>
        /// <param name="_y3">Point 3 Y</param>
        /// <param name="_color">linecolor</param>
        void DrawFilledTriangle( float _x1, float _y1, float _x2, float _y2, float _x3, float _y3, ColorHDR _color );


        /// <summary>
        /// Draws a Line with the specified lineColor.
        /// </summary>
        /// <param name="_p1">Front-Point</param>
        /// <param name="_p2">End-Point</param>
        /// <param name="_color">linecolor</param>
        void DrawLine( Position2D<float> _p1, Position2D<float> _p2, ColorHDR _color );


        /// <summary>
        /// Draws a Line with the specified lineColor. 
        /// </summary>
        /// <param name="_x1">Front-Point X</param>
        /// <param name="_y1">Front-Point Y</param>
        /// <param name="_x2">End-Point X</param>
        /// <param name="_y2">End-Point Y</param>
        /// <param name="_color">linecolor</param>
        void DrawLine( float _x1, float _y1, float _x2, float _y2, ColorHDR _color );


        /// <summary>
        /// Draws a Point with the specified color
        /// </summary>
        /// <param name="_pos">Point position</param>
        /// <param name="_color">linecolor</param>
        void DrawPoint( Position2D<float> _pos, ColorHDR _color );


        /// <summary>
        /// Draws a Point with the specified color
        /// </summary>
        /// <param name="_x">Point X</param>
        /// <param name="_y">Point Y</param>
        /// <param name="_color">linecolor</param>
        void DrawPoint( float _x, float _y, ColorHDR _color );


        /// <summary>
        /// Draws a Rectangle with the specified lineColor.
        /// </summary>
        /// <param name="_x">Rectangle-X</param>
        /// <param name="_y">Rectangle-Y</param>
        /// <param name="_w">Rectangle-Width</param>
        /// <param name="_h">Rectangle-Height</param>
        /// <param name="_color">linecolor</param>
        void DrawRectangle( float _x, float _y, float _w, float _h, ColorHDR _color );


        /// <summary>
        /// Draws a Rectangle with the specified lineColor.
        /// </summary>
        /// <param name="_rect">Rectangle-Area</param>
        /// <param name="_color">linecolor</param>
        void DrawRectangle( Rectangle2D<float> _rect, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_srect">source-area</param>
        /// <param name="_dpos">target-position</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _srect, Position2D<float> _dpos );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_sx">source-x</param>
        /// <param name="_sy">source-y</param>
        /// <param name="_sw">source-width</param>
        /// <param name="_sh">source-height</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        void DrawSprite( IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_srect">source-area</param>
        /// <param name="_drect">target-area</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_sx">source-x</param>
        /// <param name="_sy">source-y</param>
        /// <param name="_sw">source-width</param>
        /// <param name="_sh">source-height</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_dw">target-width</param>
        /// <param name="_dh">target-height</param>
        void DrawSprite( IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, float _dw, float _dh );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dpos">target-position</param>
        void DrawSprite( IBitmap2D _spr, Position2D<float> _dpos );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        void DrawSprite( IBitmap2D _spr, float _dx, float _dy );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_drect">target-area</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _drect );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_dw">target-width</param>
        /// <param name="_dh">target-height</param>
        void DrawSprite( IBitmap2D _spr, float _dx, float _dy, float _dw, float _dh );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_srect">source-area</param>
        /// <param name="_dpos">target-position</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _srect, Position2D<float> _dpos, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_srect">source-area</param>
        /// <param name="_drect">target-area</param>
        /// <param name="_color">Color</param>
        /// <param name="_rotation">rotation</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color, float _rotation );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_sx">source-x</param>
        /// <param name="_sy">source-y</param>
        /// <param name="_sw">source-width</param>
        /// <param name="_sh">source-height</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_srect">source-area</param>
        /// <param name="_drect">target-area</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_sx">source-x</param>
        /// <param name="_sy">source-y</param>
        /// <param name="_sw">source-width</param>
        /// <param name="_sh">source-height</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_dw">target-width</param>
        /// <param name="_dh">target-height</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, float _dw, float _dh, ColorHDR _color );



        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dpos">target-position</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, Position2D<float> _dpos, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, float _dx, float _dy, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite with the Color-Attribute
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_drect">target-area</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, Rectangle2D<float> _drect, ColorHDR _color );


        /// <summary>
        /// Draws a Sprite
        /// </summary>
        /// <param name="_spr">The sprite to be drawn</param>
        /// <param name="_dx">target-x</param>
        /// <param name="_dy">target-y</param>
        /// <param name="_dw">target-width</param>
        /// <param name="_dh">target-height</param>
        /// <param name="_color">Color</param>
        void DrawSprite( IBitmap2D _spr, float _dx, float _dy, float _dw, float _dh, ColorHDR _color );


        /// <summary>
        /// Prints a text
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_pos">target-position</param>
        /// <param name="_str">The text</param>
        void Print( IBitmapFont _fnt, Position2D<float> _pos, string _str );


        /// <summary>
        /// Prints a text
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_x">target-x</param>
        /// <param name="_y">target-y</param>
        /// <param name="_str">The text</param>
        void Print( IBitmapFont _fnt, float _x, float _y, string _str );


        /// <summary>
        /// Prints a text with the color-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_pos">target-position</param>
        /// <param name="_str">The text</param>
        /// <param name="_color">Color</param>
        void Print( IBitmapFont _fnt, Position2D<float> _pos, string _str, ColorHDR _color );


        /// <summary>
        /// Prints a text with the color-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_x">target x</param>
        /// <param name="_y">target y</param>
        /// <param name="_str">The text</param>
        /// <param name="_color">Color</param>
        void Print( IBitmapFont _fnt, float _x, float _y, string _str, ColorHDR _color );


        /// <summary>
        /// Prints a text with the align-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_x">target-x</param>
        /// <param name="_y">target-y</param>
        /// <param name="_w">target-width</param>
        /// <param name="_h">target-height</param>
        /// <param name="_str">The text</param>
        /// <param name="_align">text-alignment</param>
        void PrintEx( IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, FontAlign _align );


        /// <summary>
        /// Prints a text with the align-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_pos">target-position</param>
        /// <param name="_str">The text</param>
        /// <param name="_align">text-alignment</param>
        void PrintEx( IBitmapFont _fnt, Rectangle2D<float> _pos, string _str, FontAlign _align );


        /// <summary>
        /// Prints a text with the align-attribute and the color-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_x">target-x</param>
        /// <param name="_y">target-y</param>
        /// <param name="_w">target-width</param>
        /// <param name="_h">target-height</param>
        /// <param name="_str">The text</param>
        /// <param name="_color">Color</param>
        /// <param name="_align">text-alignment</param>
        void PrintEx( IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, ColorHDR _color, FontAlign _align );


        /// <summary>
        /// Prints a text with the align-attribute and the color-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_pos">target-position</param>
        /// <param name="_str">The text</param>
        /// <param name="_color">Color</param>
        /// <param name="_align">text-alignment</param>
        void PrintEx( IBitmapFont _fnt, Rectangle2D<float> _pos, string _str, ColorHDR _color, FontAlign _align );


        /// <summary>
        /// Prints a text with the align-, outline- and color-attribute
        /// </summary>
        /// <param name="_fnt">The font to be used</param>
        /// <param name="_x">target-x</param>
        /// <param name="_y">target-y</param>
        /// <param name="_w">target-width</param>
        /// <param name="_h">target-height</param>
        /// <param name="_str">The text</param>
        /// <param name="_color">Color</param>
        /// <param name="_align">text-alignment</param>
        /// <param name="_outline">text-outline color</param>
        void PrintFx( IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, ColorHDR _color, FontAlign _align, ColorHDR _outline, float _widthProgress );
    }

    /// <summary>
    /// Interface for Fonts
    /// </summary>
    public interface IBitmapFont : IDisposable
    {
        /// <summary>
        /// Line-Height
        /// </summary>
        int LineHeight { get; }

        /// <summary>
        /// maximum char-height
        /// </summary>
        int FontHeight { get; }

        /// <summary>
        /// Loads fontdata. (*.fnt)
        /// </summary>
        /// <param name="_filename">relative filename</param>
        void LoadFont( string _filename );

        /// <summary>
        /// Loads the corresponding textures
        /// </summary>
        /// <param name="_filename">relative filename</param>
        void LoadBitmaps( string _filename );


        /// <summary>
        /// Creates a bitmap with the given text
        /// </summary>
        /// <param name="_text">the text</param>
        /// <param name="_width">line-width</param>
        /// <param name="_height">line-height</param>
        /// <param name="_color">text color</param>
        /// <param name="_align">alignment</param>
        /// <returns>the created bitmap</returns>
        IDrawableBitmap2D CreateMultiLineTextBitmap( string _text, int _width, int _height, ColorHDR _color, FontAlign _align );


        /// <summary>
        /// Gets the necessary area of the string.
        /// </summary>
        /// <param name="_text">the text</param>
        /// <returns>necessary area</returns>
        Position2D<float> GetStringArea( string _text );


        /// <summary>
        /// Splits the given text into multiple lines defined by a max area-size
        /// </summary>
        /// <param name="_text">the text</param>
        /// <param name="_areaSize">the max size of a line</param>
        /// <returns>the multi-line text</returns>
        string SplitLines( string _text, Position2D<float> _areaSize );
    }

    /// <summary>
    /// Interface for a sound-object
    /// </summary>
    public interface ISound
    {
        /// <summary>
        /// Is this an ambient sound?
        /// </summary>
        bool IsAmbient { get; }

        /// <summary>
        /// Is playing?
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// Gets or sets the gain ( how loud )
        /// </summary>
        float Gain { get; set; }

        /// <summary>
        /// Plays the sound
        /// </summary>
        void Play();

        /// <summary>
        /// Process the sound ( must be called manually for streaming )
        /// </summary>
        void Process();

        /// <summary>
        /// Stops the sound
        /// </summary>
        void Stop();
    }

    /// <summary>
    /// Interface for a sound manager
    /// </summary>
    public interface ISoundManager
    {
        /// <summary>
        /// Create an ambient-sound ( not following any object, or sourcing from a sound-emitter )
        /// </summary>
        /// <param name="_token">the sound-token ( will be the name for the sound )</param>
        /// <param name="_resource">the resource to load</param>
        /// <param name="_looping">should the sound loop?</param>
        ISound CreateAmbientSound( string _token, string _resource, bool _looping );


        /// <summary>
        /// Creates a sound ( sounds following an object, or from a sound-emitter )
        /// </summary>
        /// <param name="_token">the sound-token ( will be the name for the sound )</param>
        /// <param name="_object">the object the sound should originate from or follow</param>
        /// <param name="_resource">the resource to load</param>
        /// <param name="_looping">should the sound loop?</param>
        ISound CreateSound( string _token, string _resource, string _object, bool _looping  );


        /// <summary>
        /// Creates a sound ( sounds following an object, or from a sound-emitter )
        /// </summary>
        /// <param name="_token">the sound-token ( will be the name for the sound )</param>
        /// <param name="_pos">the position the sound should originate from or follow</param>
        /// <param name="_resource">the resource to load</param>
        /// <param name="_looping">should the sound loop?</param>
        ISound CreateSound( string _token, string _resource, Position3D<float> _pos, bool _looping  );


        /// <summary>
        /// Destroys all sounds
        /// </summary>
        void DestroyAllSounds();


        /// <summary>
        /// Destroys a certain sound
        /// </summary>
        /// <param name="_snd">the sound-object to destroy</param>
        void DestroySound( ISound _snd );


        /// <summary>
        /// Destroys a certain sound by its token
        /// </summary>
        /// <param name="_token">the sound-token</param>
        void DestroySound( string _token );


        /// <summary>
        /// Processes the manager and all sounds ( streaming sounds )
        /// </summary>
        bool Process();


        /// <summary>
        /// Shutdown the manager
        /// </summary>
        void Shutdown();


        /// <summary>
        /// Sets the overall gain
        /// </summary>
        /// <param name="_volume">the overall volume</param>
        void SetVolume( float _volume );
    }


    /// <summary>
    /// Interface for object-classes
    /// </summary>
    public interface IObjectBase
    {
        /// <summary>
        /// Gets the bouding-box height
        /// </summary>
        float Height { get; set; }
        /// <summary>
        /// Gets the bounding-box width
        /// </summary>
        float Width { get; set; }

        /// <summary>
        /// Gets the x
        /// </summary>
        float X { get; set; }

        /// <summary>
        /// Unlike the members above, Y, Rotation, Scale and HFlip carry no documentation. The
        /// interface sets no unit or range for Rotation or Scale, so each implementation decides
        /// these.
        /// </summary>
        float Y { get; set; }
        float Rotation { get; set; }
        float Scale { get; set; }
        bool HFlip { get; set; }


        /// <summary>
        /// Gets the ObjectMgr-Reference
        /// </summary>
        IObjectMgr Manager { get; }


        /// <summary>
        /// Gets or sets the position of the object within the world, or its parent
        /// </summary>
        Position2D<float> Position { get; set; }


        /// <summary>
        /// Gets or sets the name for the object
        /// </summary>
        string Reference { get; set; }


        /// <summary>
        /// The Layer this object belongs to. ( responsible for the order images are drawn )
        /// </summary>
        GameLayer Layer { get; set; }


        /// <summary>
        /// Gets the parent for this object
        /// </summary>
        IObjectBase Parent { get; }


        /// <summary>
        /// Gets the bounding-box for this object
        /// </summary>
        Rectangle2D<float> Area { get; }


        /// <summary>
        /// Defines the object as a collision-source for certain classes
        /// </summary>
        void SetCollisionType( CollisionObjectTypes _type );

        /// <summary>
        /// Getters/Setters for the mainColor of the object
        /// </summary>
        ColorHDR Color { get; set; }


        /// <summary>
        /// Is this object visible?
        /// </summary>
        bool Visible { get; set; }


        /// <summary>
        /// Adds an affector to the object
        /// </summary>
        /// <typeparam name="T">the type of affector to be added</typeparam>
        /// <returns>the added affector</returns>
        T AddAffector<T>()
            where T : AffectorBase;


        /// <summary>
        /// Removes an affector from the object
        /// </summary>
        /// <param name="_affector">the object to be removed</param>
        void RemoveAffector( AffectorBase _affector );


        /// <summary>
        /// Adds the given object to the list of children
        /// </summary>
        void AddChild( IObjectBase _obj );

        /// <summary>
        /// Removes the given object from the list of children
        /// </summary>
        void RemoveChild( IObjectBase _obj );
    }

    //
    // Object basetypes
    //

    /// <summary>
    /// Interface for a spriteobject ( an object with bitmaps to draw )
    /// </summary>
    public interface ISpriteObject : IObjectBase
    {
        /// <summary>
        /// Sets a bitmap to draw
        /// </summary>
        /// <remarks>should only be called by a ILoader</remarks>
        /// <param name="_sprite">the sprite to draw</param>
        void SetSprite( IBitmap2D _sprite );


        /// <summary>
        /// Gets the bitmap to draw
        /// </summary>
        IBitmap2D Bitmap { get; }
    }

    /// <summary>
    /// Interface for a textobject ( an object with a text to draw )
    /// </summary>
    public interface ITextObject : IObjectBase
    {
        /// <summary>
        /// Gets or sets the font to draw the text
        /// </summary>
        IBitmapFont Font { get; set; }


        /// <summary>
        /// Gets or sets the text to draw
        /// </summary>
        string Text { get; set; }
    }
}
