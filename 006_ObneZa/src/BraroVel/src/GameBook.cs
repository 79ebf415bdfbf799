/*
 * CommentNotesVersion and its serializable data class carry no state; CopyMe returns a new
 * instance built by the copy constructor, which copies nothing.
 */
using System;
using System.Windows.Forms;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.libfunc;

namespace BraroVel.src
{
	public class CommentNotesVersion
	{
		public CommentNotesVersion()
		{
		}

		public CommentNotesVersion(CommentNotesVersion _obj)
		{

		}

		public virtual CommentNotesVersion CopyMe()
		{
			CommentNotesVersion gameobjversion = new CommentNotesVersion(this);
			return gameobjversion;
		}



	}


	[Serializable()]
	public class CommentNotesVersionData
	{

		public CommentNotesVersionData()
		{
		}

	}



}
