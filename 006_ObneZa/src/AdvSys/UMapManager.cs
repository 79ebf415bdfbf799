using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;

///\file UMapManager.cs

namespace ObneZa.AdvSys
{
	///\brief main class for the umap managment
	///\ingroup game_engine
	public class UMapManager
	{
		#region constructors
		///\brief constructor
		public UMapManager()
		{
			// The list stays null until Startup. GetSegment, LoadFromXML and HardCodedBigBang all
			// need it set.
			mSegmentList = null;
		}
		#endregion
		#region public methods

		///\brief object startup
		public void Startup()
		{
			mSegmentList = new List<UMapSegment>();
		}

		///\brief object shutdown
		public void Shutdown()
		{
			// Shutdown may run before Startup or twice. The null check keeps that from throwing.
			if (mSegmentList != null)
			{
				mSegmentList.Clear();
			}
			mSegmentList = null;
		}

		///\brief get the segment by token
		public UMapSegment GetSegment(string _segmenttoken)
		{
			// Linear search with ordinal, case-sensitive string comparison. With duplicate tokens
			// the first added segment wins. Before Startup or after Shutdown the null list throws
			// NullReferenceException.
			foreach (UMapSegment segment in mSegmentList)
			{
				if (segment.SegmentToken == _segmenttoken)
				{
					return segment;
				}
			}

			// A missing token is logged and returns null, so callers must check the result.
			BLLog.Warning("UMapManager.GetSegment(): UMAP segment not found: <" + _segmenttoken + ">");
			return null;
		}
		#endregion

		#region IO

		///\brief load all objects (currently set up hard coded)
		public void LoadFromXML(string _filename)
		{
			// _filename is not used. The list is cleared first so repeated loads do not stack
			// duplicates; calling HardCodedBigBang on its own adds a second set.
			mSegmentList.Clear();

			HardCodedBigBang();
		}

		///\brief save all objects (currently does nothing)
		public void SaveToXML(string _filename)
		{
		}

		///\brief create a data object to save this object
		public virtual UMapManagerData CreateDataObject()
		{
			UMapManagerData data = new UMapManagerData();
			// Virtual hook. Here it writes nothing, so the data's segment list stays empty unless
			// a derived manager fills it.
			WriteDataObject(data);
			return data;
		}

		///\brief write the attributes this class to a xml data class
		public virtual void WriteDataObject(UMapManagerData _dataobj)
		{
		}

		///\brief relocate from a saved xml data class
		public virtual void RelocateFromDataObject(UMapManagerData _dataobj)
		{
		}
		#endregion

		#region test until xml is working properly

		///\brief this is a method to set up the game test levels as a breakout from the "big mess" of umap calculations
		public void HardCodedBigBang()
		{
			// The same rect and origin are passed to every segment; only the token and resource
			// name differ.
			Rectangle2D<int> rect = new Rectangle2D<int>(0, 0, 800, 400);

			UMapSegment newim = new UMapSegment("UMAP_100_PORTAL", "RES_UMAP_100_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_480_KAPUKIA", "RES_UMAP_480_3", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_480_SCHROTT", "RES_UMAP_480_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_480_SCHROTT_1", "RES_UMAP_480_1", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_480_SCHROTT_2", "RES_UMAP_480_2", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_500_UNDERWATER", "RES_UMAP_500_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_500_NINGIDEOUTPOST", "RES_UMAP_500_1", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_700_CONTROL", "RES_UMAP_700_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_800_WAYBACK", "RES_UMAP_800_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);

			newim = new UMapSegment("UMAP_999_EMPTY", "RES_UMAP_999_0", rect, new Position2D<int>(0, 0));
			mSegmentList.Add(newim);
		}
		#endregion

		#region data class

		///\brief the data class for saving this object
		///\ingroup editor_engine
		[Serializable]
		public class UMapManagerData
		{
			///\brief default constructor
			public UMapManagerData()
			{
				// Created in the constructor so deserialized or freshly written data never has a
				// null list.
				mSegmentList = new List<UMapSegment>();
			}

			///\brief list of segments
			public List<UMapSegment> mSegmentList;
		}

		#endregion
		#region members
		#region things to save with xml...
		///\brief list of segments
		protected List<UMapSegment> mSegmentList;
		#endregion
		#endregion
	}
}
