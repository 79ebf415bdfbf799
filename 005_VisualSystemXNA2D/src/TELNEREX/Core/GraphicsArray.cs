using System;
using System.Collections.Generic;
using Phase.NET.Modules;
using Phase.NET.Base;
using Phase.NET.GfxBase;

namespace TELNEREX.Core
{
	/// <summary>
	/// A simple graphics array. Allows for addressing individual rectangle frames inside a array.
	/// </summary>
	public class GraphicsArray
	{
		Bitmap2D mGraphics;
		Position2D<int> mSize;
		List<Rectangle2D<int>> mElements;


		/// <summary>
		/// Source graphics.
		/// </summary>
		public Bitmap2D Graphics
		{
			get
			{
				return mGraphics;
			}
		}

		/// <summary>
		/// Width and height of each individual array element.
		/// </summary>
		public Position2D<int> Size
		{
			get
			{
				return mSize;
			}
		}

		/// <summary>
		/// Constructor - created a graphics array.
		/// </summary>
		/// <param name="_gfx">Graphics object to use.</param>
		/// <param name="_width">Width of each element.</param>
		/// <param name="_height">Height of each element.</param>
		public GraphicsArray(Bitmap2D _gfx, int _width, int _height)
		{
			mGraphics = _gfx;
			mSize = new Position2D<int>(_width, _height);

			// The integer division happens before the value is stored as a float, so partial tiles
			// at the right and bottom edges are dropped. A 100px width with 32px elements gives 3
			// columns. A zero width or height throws.
			float
				elemWide = _gfx.Width / _width,
				elemHigh = _gfx.Height / _height;

			mElements = new List<Rectangle2D<int>>();

			// Elements are stored row by row, so index = row * columns + column.
			for (int y = 0; y < elemHigh; y++)
			{
				for (int x = 0; x < elemWide; x++)
				{
					Rectangle2D<int> mine = new Rectangle2D<int>(x * _width, y * _height, _width, _height);
					mElements.Add(mine);
				}
			}
		}

		/// <summary>
		/// Gets a specific area given the index number.
		/// </summary>
		/// <param name="_index">Index to check.</param>
		/// <returns>Rectangle to use in a drawing function.</returns>
		public Rectangle2D<int> GetArea(int _index)
		{
			// An out-of-range index returns an empty default rectangle instead of throwing.
			if ((_index < 0) || (_index >= mElements.Count))
			{
				return new Rectangle2D<int>();
			}
			else
			{
				return mElements[_index];
			}
		}
	}
}
