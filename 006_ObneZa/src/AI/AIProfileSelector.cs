/*
 * Keeps a list of AIProfile objects, which FillInMissingProfiles tops up so every ProfileRole has
 * one, and tracks the active role. The active role is turned into a profile object lazily, on
 * first read of ActiveProfileRef. Setting ActiveAIProfile clears IsDefault on the previously
 * cached profile, looks up the new one, marks it IsDefault and raises ActiveProfileChangedEvent.
 * The cache is excluded from serialization, so a loaded instance rebuilds it on first read.
 */
using System;
using System.Collections.Generic;

namespace ObneZa.AI
{
//-----------------------------------------------------------------------------
[Serializable]
public class AIProfileSelector
{
	public event ActiveProfileChangedDelegate ActiveProfileChangedEvent;

	private List<AIProfile> mProfiles;
	public List<AIProfile> Profiles
	{
		get { return mProfiles; }
	}
	
	private ProfileRole mActiveAIProfileRole;
	public ProfileRole ActiveAIProfile
	{
		get { return mActiveAIProfileRole; }
		set 
		{ 
			if(mActiveAIProfileRole == value)
				return;
			
			mActiveAIProfileRole = value;
			// IsDefault marks the cached active profile, so the old one loses the flag before the
			// cache is replaced.
			if (mActiveProfileCache != null)
				mActiveProfileCache.IsDefault = false;

			mActiveProfileCache = null;
			UpdateActiveProfileCache();
			
			if (ActiveProfileChangedEvent != null)
			{
				ActiveProfileChangedEvent();
			}
		}
	}

	[NonSerialized]
	[System.Xml.Serialization.XmlIgnore]
	private AIProfile mActiveProfileCache;
	public AIProfile ActiveProfileRef
	{
		get
		{
			if (mActiveProfileCache == null)
				UpdateActiveProfileCache();

			return mActiveProfileCache;
		}
	}

	public AIProfileSelector()
	{
		mProfiles = new List<AIProfile>();
	}
	

	/// <summary>
	/// Deep-copies each profile and the active role. A null source instead gets one new profile per
	/// role, with the first role active. The cache stays empty until first read.
	/// </summary>
	public AIProfileSelector(AIProfileSelector _ref)
	{
		if (_ref == null)
		{
			SetupEmptyDefault();
			return;
		}

		mProfiles = new List<AIProfile>();
		foreach (AIProfile p in _ref.mProfiles)
		{
			// create copy
			mProfiles.Add(new AIProfile(p));
		}

		mActiveAIProfileRole = _ref.mActiveAIProfileRole;
	}
	
	public void SetupEmptyDefault()
	{
		FillInMissingProfiles();
		// The first entry is the first role in Enum.GetValues order when the list started empty,
		// or the earliest stored profile otherwise.
		mActiveAIProfileRole = mProfiles[0].Role;
	}

	public void FillInMissingProfiles()
	{		
		if(mProfiles == null)
			mProfiles = new List<AIProfile>();
		
		foreach (ProfileRole r in Enum.GetValues(typeof(ProfileRole)))
		{
			if (GetProfileByRole(r) == null)
			{
				AIProfile p = new AIProfile();
				p.Role = r;
				mProfiles.Add(p);
			}
		}
	}

	/// <summary>
	/// Leaves the cache null when no profile has the active role, so ActiveProfileRef then returns
	/// null.
	/// </summary>
	private void UpdateActiveProfileCache()
	{
		foreach (AIProfile p in mProfiles)
		{
			if (p.Role == mActiveAIProfileRole)
			{
				mActiveProfileCache = p;
				mActiveProfileCache.IsDefault = true;
				return;
			}
		}
	}

	public AIProfile GetProfileByRole(ProfileRole _role)
	{
		foreach (AIProfile p in mProfiles)
		{
			if (p.Role == _role)
				return p;
		}

		return null;
	}
}
//-----------------------------------------------------------------------------
}
