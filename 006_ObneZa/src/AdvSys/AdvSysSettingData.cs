/*
 * Holds the game-wide settings. Most of them are compile-time constants for timing, on-screen text
 * layout, combat tuning and resource tokens. The constructor fills the instance tables through
 * InitDefaults: difficulty bonus percentages, blink modes, and sprite and template tokens indexed
 * by status and skill level. Four static user preferences (volume, fullscreen, scaling and
 * difficulty) are read from an XML config file and written back to it. Both LoadXMLConfigFile and
 * SaveXMLConfigFile report failure by logging and returning false instead of throwing.
 */
#region ================== Namespaces

using System;
using Phase.NET.Base;

using ObneZa.libfunc;
using ObneZa.Visual2D;
using System.Collections.Generic;
using System.Xml;


#endregion

namespace ObneZa.AdvSys
{
	public class AdvSysSettingData
	{

		#region ================== Constants

		public const float mMoveSpeedFactor = 20;
        
        public const int ExperienceLevelMax = 25;

		public const int mPlayerID = 1;
		public const int mPlayerRespawnHealthGainPercent = 60; // Level start
		public const int mPlayerRespawnActionGainPercent = 15; // Level start

		#region TXTLINEMGR

		//centering on 800x600
		public const int BigMessageCenterYDelta = -140;
		public const float BigMessageFadeOutTime = 3;
		public const int TxtLineMgr_StartX_Abs = 100;
		/// <summary>
		/// Offset measured up from the bottom edge: 600 - 400 = 200, so on the 600-pixel-high
		/// screen noted above the text block starts at y = 400.
		/// </summary>
		public const int TxtLineMgr_StartY_DeltaFromBottom = 600-400; //200
		public const int TxtLineMgr_Width = 800;
		public const int TxtLineMgr_Rows = 5;
		public const int TxtLineMgr_LineHeight = 10;
		/// <summary>
		/// Derived from the line height: 10 + 15 = 25, so changing TxtLineMgr_LineHeight moves the
		/// spacing by the same amount.
		/// </summary>
		public const int TxtLineMgr_LineSpacing = TxtLineMgr_LineHeight + 15;

		#endregion

		public const int mZCoordinatePlaceholder = 1; // placeholder for meta object z coordinate

		public const int mShowBiginfoSkipForSeenObject = 2;

		public const int mKeytypeIDNormalFit = 1;				// Keys which fit and are never destroyed on use
		public const int mKeytypeIDNeverOpen = 333;

		public const int mBossFightLockID = 200;				// Locks that need to be open on a boss fight

		/// <summary>
		/// For combat and rest
		/// </summary>
		public const int mProcessTimer_GameTick = 50; // In ms // called with param
		public const int mMaxGameticksPerFrame = 9;

		/// <summary>
		/// For movement
		/// </summary>
		public const int mProcessTimer_Move = 25;

		public const int mProcessTimer_CombatModifier = 330; // In ms // called with param

		#region Visual stuff

		/// <summary>
		/// Indexed by ObjectStatus and filled in InitDefaults; code outside the class reads it
		/// through GetStatusIconGfxToken.
		/// </summary>
		protected string[] mStatusSpriteToken;

		public const string mVisualTypeRoomStatus_MarkerSeenSpriteToken = "RES_ICON_STATUS_ROOMSEEN";
		public const string mVisualTypeRoomStatus_MarkerNewSpriteToken = "RES_ICON_STATUS_ROOMNEW";

		/// <summary>
		/// InitDefaults sizes this to nine slots, one for each CircleLevel from None through Eight.
		/// </summary>
		public string[] mSkillCircleSpriteToken;

		// deal with skills
		public string[] mSkill_EmergencyHealItemListToken;
		/// <summary>
		/// Like the emergency-heal list above, each of these has five slots, filled in InitDefaults
		/// and indexed by the matching skill level enum from One to Five.
		/// </summary>
		public string[] mSkill_ShockwaveItemListToken;
		public string[] mSkill_EffectSleepItemListToken;


		#endregion

		public const string mRoom_DefaultStartRoomToken = "100_ROOM_1_GAMESTART";
		public const string mRoom_DefaultNirvanaRoomToken = "ROOM_NIRVANA";

		public const string mVisualTypePlayerUMap = "TYPE_VISUALUMAP_STANDARD"; // For the player's umap

		public const string mLastCreatedObjectToken = "INTERNAL_LASTCREATEDOBJECT_LINK";
		public const string mFigurReferenceToken = "INTERNAL_FIGUR_LINK";
		public const string mContextObjToken = "INTERNAL_CONTEXTOBJ_LINK";

		public const string mLockLockedVisualSpriteToken = "RES_LOCK_LOCKED_PLACEHOLDER";
		public const string mLockUnLockedVisualSpriteToken = "RES_LOCK_UNLOCKED_PLACEHOLDER";

		public bool GravestonesPlaceRandom = true;

		public bool mEntitiesCanMove = true;

		public const string mAdvCompanyObjToken = "199_COMPANY_DEFAULT";

        public bool mActivateDoorsWhenEnteringRoom = true;

		//token-default
		public const string mMonsterHitObjTokenDefault = "RES_FX_BLUTFLECK";

		public const string mRoomOnDemand_1 = "500_ROOM_1";
		public const string mRoomOnDemand_2 = "700_ROOM_1";

        public const int GravestoneInWorldMax = 7;
        public const int GravestonesForGraveyardCount = 4;
        public const string mObjectTemplateReference_Gravestone = "TMPL_SYSTEM_GRAVESTONE_STANDARD";
        public const string mTextReferences_Graveyard = "SYSTEM_TXT_ROOMDESC_GRAVEYARD";
        public int mTextLineLifeTime;
        public int mTextLineStayTime;

		#region COMBAT

        public const int mCombatEffectSlowPercentage = 30;
        public const int mCombatEffectIllnessPercentage = 20;

        // OFFICER
        public const string mOfficerHealBuffTemplate = "TMPL_999_MOD_OFFICER_HEALBUFF";
        public const int mOfficerHealThresholdPercentage = 80;
        public const int mOfficerHealPauseBetweenHeals = 8; // int(Combat)Ticks
 
        // PLUNDERER
        public const int mPlundererDrainHealthTreshold = 70;
        public const int mPlundererDrainTargetMinPercentage = 30;
        public const int mPlundererTakeHealthAmountPercentage = 50;
        public const int mPlundererTakeHealthTimePeriod = 1000;

        // DRONE
        public const float mDroneThrowBackChance = 0.4f;
        public const int mDroneThrowBackDistanceMin = 100;
        public const int mDroneThrowBackDistanceMax = 350;
        public const int mDroneMoveForwardDistanceMin = 400;
        public const int mDroneMoveForwardDistanceMax = 600;
        public const int mDroneMoveSpeedMin = 300;
        public const int mDroneMoveSpeedMax = 900;
        public const int mDroneLeechAmount = 100;

        public const float mPingPoingRumeierChance = 0.25f;

		#endregion

		#endregion

		#region ================== Delegates

		#endregion

		#region ================== Enums

		public enum BlinkyObjectMode
		{
			None,
			Standard
		}
        
        public enum GeneralGameDifficulty
		{
            Easy = 0,
            Normal = 1,
			Hard = 2,
            Max = 3
		};

		public enum MetaSetting
		{
			UseMeta,
			IgnoreMeta
		}


		#endregion

		#region ================== Variables / Properties

        /// <summary>
        /// Backing store for the static Volume property, whose setter keeps it within 0..9; 9 is
        /// both the start value and the top of that range.
        /// </summary>
        private static int sVolume = 9;
        // Changed by XML settings file!

        public static int Difficulty = 1;
        public bool mCombatUseMidenor;
        public bool mCombatDirectHitOnly;
        public bool mFigurPlayerCreateCollision;

        public bool mMonsterLootDropUseMonstersPosition;

        /// <summary>
        /// in % based on standard difficulty!!!
        /// </summary>
        public int[] mDiffculty_AmmoBonus;

        /// <summary>
        /// in % based on standard difficulty!!!
        /// </summary>
        public int[] mDiffculty_AttackBonus;

        public static bool Fullscreen = true;
        public static bool Scaling = true;

		/// <summary>
		/// AdvObjectItemPlain reads this through AdvSystem.AdvSysMgr.SysData, and skips money and
		/// experience conversion while it is true.
		/// </summary>
		public bool mEditorMode;

        public List<BlinkyObject> mBlinkyModeList;



      
		/// <summary>
		/// The constructor sets this to IgnoreMeta by way of InitDefaults.
		/// </summary>
		public MetaSetting mMetaSetting;
		
		#endregion

		#region ================== Constructors

		public AdvSysSettingData()
		{
			InitDefaults();
		}

		/// <summary>
		/// Calling this again replaces every table with a new array or list, which throws away any
		/// changes made since construction.
		/// </summary>
		public void InitDefaults()
		{
            mTextLineLifeTime = 7000;
            mTextLineStayTime = 3000;

            // Both bonus tables have GeneralGameDifficulty.Max = 3 slots, indexed by Easy, Normal
            // and Hard. Normal holds 0, so Easy's +20 attack and Hard's -20 attack are offsets
            // from the standard values.
            mDiffculty_AmmoBonus = new int[(int)GeneralGameDifficulty.Max];
            mDiffculty_AmmoBonus[(int)GeneralGameDifficulty.Easy] = 10;
            mDiffculty_AmmoBonus[(int)GeneralGameDifficulty.Normal] = 0;
            mDiffculty_AmmoBonus[(int)GeneralGameDifficulty.Hard] = -10;

            mDiffculty_AttackBonus = new int[(int)GeneralGameDifficulty.Max];
            mDiffculty_AttackBonus[(int)GeneralGameDifficulty.Easy] = 20;
            mDiffculty_AttackBonus[(int)GeneralGameDifficulty.Normal] = 0;
            mDiffculty_AttackBonus[(int)GeneralGameDifficulty.Hard] = -20;








			// Two entries are added in a fixed order: the first has no blinking, and the second
			// blinks automatically and on request through animation.
			mBlinkyModeList = new List<BlinkyObject>();
			mBlinkyModeList.Add(new BlinkyObject( BlinkyObject.BlinkMode.None, BlinkyObject.BlinkSystem.None, 0, "not-set" ));
			mBlinkyModeList.Add(new BlinkyObject( BlinkyObject.BlinkMode.AutoAndRequest, BlinkyObject.BlinkSystem.Animation, 0, "not-set" ));

			mMetaSetting = MetaSetting.IgnoreMeta;


			// Sized by ObjectStatus.Max; a status that gets no assignment below keeps a null
			// entry, and GetStatusIconGfxToken returns that null.
			mStatusSpriteToken = new string[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Max];
			
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.DialogNew] = "RES_ICON_STATUS_DIALOGNEW";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.DialogOld] = "RES_ICON_STATUS_DIALOGOLD";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Quest] = "RES_ICON_STATUS_QUEST";
            mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.SearchboxDone] = "RES_ICON_STATUS_SEARCHBOXDONE";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Shop] = "RES_ICON_STATUS_SHOP";

			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Aggro] = "RES_ICON_STATUS_AGGRO";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.DoorBlocked] = "RES_ICON_STATUS_DOORBLOCKED";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Entrance] = "RES_ICON_STATUS_ENTRANCE";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Flee] = "RES_ICON_STATUS_FLEE";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Sleep] = "RES_ICON_STATUS_SLEEP";
            mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Heal] = "RES_ICON_STATUS_HEAL";

			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Physical] = "RES_ICON_STATUS_PHYSICAL";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Ray] = "RES_ICON_STATUS_RAY";
			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.Spectral] = "RES_ICON_STATUS_SPECTRAL";

			mStatusSpriteToken[(int)VisualTypeObjectStatusIconLine.ObjectStatus.BlockedBossfight] = "RES_ICON_STATUS_BLOCKED_BOSSFIGHT";
		



			// Fixed at five slots, so each level value cast below must fall within 0..4, or the
			// assignment throws IndexOutOfRangeException during construction.
			mSkill_EmergencyHealItemListToken = new string[5];
            mSkill_EmergencyHealItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EmergencyHealLevel.One] = "TMPL_999_ITEM_SKILL_HEALTH_0";
            mSkill_EmergencyHealItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EmergencyHealLevel.Two] = "TMPL_999_ITEM_SKILL_HEALTH_1";
            mSkill_EmergencyHealItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EmergencyHealLevel.Three] = "TMPL_999_ITEM_SKILL_HEALTH_2";
            mSkill_EmergencyHealItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EmergencyHealLevel.Four] = "TMPL_999_ITEM_SKILL_HEALTH_3";
            mSkill_EmergencyHealItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EmergencyHealLevel.Five] = "TMPL_999_ITEM_SKILL_HEALTH_4";

			mSkill_ShockwaveItemListToken = new string[5];
			mSkill_ShockwaveItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.ShockwaveLevel.One] = "TMPL_999_ITEM_SKILL_SHOCKWAVE_0";
			mSkill_ShockwaveItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.ShockwaveLevel.Two] = "TMPL_999_ITEM_SKILL_SHOCKWAVE_1";
			mSkill_ShockwaveItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.ShockwaveLevel.Three] = "TMPL_999_ITEM_SKILL_SHOCKWAVE_2";
			mSkill_ShockwaveItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.ShockwaveLevel.Four] = "TMPL_999_ITEM_SKILL_SHOCKWAVE_3";
			mSkill_ShockwaveItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.ShockwaveLevel.Five] = "TMPL_999_ITEM_SKILL_SHOCKWAVE_4";

			mSkill_EffectSleepItemListToken = new string[5];
			mSkill_EffectSleepItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EffectSleepLevel.One] = "TMPL_999_ITEM_SKILL_INFLICTSLEEP_0";
			mSkill_EffectSleepItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EffectSleepLevel.Two] = "TMPL_999_ITEM_SKILL_INFLICTSLEEP_1";
			mSkill_EffectSleepItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EffectSleepLevel.Three] = "TMPL_999_ITEM_SKILL_INFLICTSLEEP_2";
			mSkill_EffectSleepItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EffectSleepLevel.Four] = "TMPL_999_ITEM_SKILL_INFLICTSLEEP_3";
			mSkill_EffectSleepItemListToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.EffectSleepLevel.Five] = "TMPL_999_ITEM_SKILL_INFLICTSLEEP_4";
			
			// Nine slots, one per circle level from None to Eight, with the same range rule as the
			// skill tables above.
			mSkillCircleSpriteToken = new string[9];
			mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.None] = "RES_ICON_SKILLCIRCLE_0";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.One] = "RES_ICON_SKILLCIRCLE_1";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Two] = "RES_ICON_SKILLCIRCLE_2";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Three] = "RES_ICON_SKILLCIRCLE_3";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Four] = "RES_ICON_SKILLCIRCLE_4";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Five] = "RES_ICON_SKILLCIRCLE_5";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Six] = "RES_ICON_SKILLCIRCLE_6";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Seven] = "RES_ICON_SKILLCIRCLE_7";
            mSkillCircleSpriteToken[(int)SOLLETIXSkill.SOLLETIXSkillEventArgs.CircleLevel.Eight] = "RES_ICON_SKILLCIRCLE_8";
		}


		#endregion

		#region ================== Mode-dependent Properties

		#endregion

		#region ================== Mode-dependent Methods

		public string GetStatusIconGfxToken( VisualTypeObjectStatusIconLine.ObjectStatus _status )
		{
			// Max is the array length, so indexing with it would throw; it gets a marker string
			// instead. Other values outside the enum's range are not checked and would still
			// throw.
			if(_status == VisualTypeObjectStatusIconLine.ObjectStatus.Max)
			{
				return "out-of-bounds";
			}

			return mStatusSpriteToken[(int)_status];
		}

		/// <summary>
		/// Returns false on error, writes error to log!
		/// </summary>
		/// <param name="_filename"></param>
		/// <returns></returns>
		public static bool LoadXMLConfigFile(string _filename)
		{
			// Any failure that escapes the inner handlers, such as a missing file or malformed
			// XML, is logged here and reported as false. Because Load runs before any setting is
			// assigned, a failure there leaves all four statics unchanged.
			try
			{
				XmlDocument xmldoc = new XmlDocument();
				// With no resolver, the parser does not fetch external resources that the document
				// refers to.
				xmldoc.XmlResolver = null;
				xmldoc.Load(_filename);

                // Only a top-level "config" element is looked at, then its "system" children, then
                // the four known leaf names; every other element is ignored without an error.
                foreach (XmlNode node in xmldoc.ChildNodes)
				{
					if(node.Name == "config")
					{
						foreach (XmlNode systemnode in node.ChildNodes)
						{
							switch(systemnode.Name)
							{
								case "system":
									foreach (XmlNode subsystemnode in systemnode.ChildNodes)
									{
										switch(subsystemnode.Name)
										{
											// A missing "value" attribute or text that is not a
											// number falls back to 9. A value of "12" parses to 12
											// and is clamped to 9, and "-3" ends up as 0.
											case "volume":
												//VolumeHandling
                                                try
                                                {
                                                    Volume = int.Parse(subsystemnode.Attributes["value"].Value);
                                                }
                                                catch (Exception)
                                                {
                                                    Volume = 9;
                                                }
													

                                                if(Volume > 9)
												{
													Volume = 9;
												}

                                                if(Volume < 0)
												{
													Volume = 0;
												}
												break;

                                            case "fullscreen":
                                                try
                                                {
                                                    // bool.Parse accepts "true" or "false" in any letter
                                                    // case, which matches the "True"/"False" text that
                                                    // SaveXMLConfigFile writes. Any other text, or a
                                                    // missing attribute, falls back to true.
                                                    Fullscreen = bool.Parse(subsystemnode.Attributes["value"].Value);
                                                }
                                                catch (Exception)
                                                {
                                                    Fullscreen = true;
                                                }
                                                break;

                                            case "scale":
                                                try
                                                {
                                                    Scaling = bool.Parse(subsystemnode.Attributes["value"].Value);
                                                }
                                                catch (Exception)
                                                {
                                                    Scaling = true;
                                                }
                                                break;

                                            case "difficulty":
                                                try
                                                {
                                                    // Difficulty has no clamping setter of its own, so
                                                    // it is limited here to 0..2, the Easy..Hard indexes
                                                    // of the difficulty bonus tables. "5" becomes 2,
                                                    // "-1" becomes 0, and unreadable text becomes 1.
                                                    Difficulty = int.Parse(subsystemnode.Attributes["value"].Value);
                                                }
                                                catch (Exception)
                                                {
                                                    Difficulty = 1;
                                                }
													

                                                if(Difficulty > 2)
												{
													Difficulty = 2;
												}

                                                if(Difficulty < 0)
												{
													Difficulty = 0;
												}
												break;
										}
									}
									break;
							}
						}
					}
				}
			}
			catch (Exception _exception)
			{
				BLLog.DefaultLogsys.LogError("Error loading config: " + _exception.Message);
				return false;
			}
			return true;
		}

        /// <summary>
        /// Writes the same config/system/leaf layout that LoadXMLConfigFile reads, with each value
        /// in a "value" attribute, so a saved file loads back to the same four settings.
        /// </summary>
        public static bool SaveXMLConfigFile(string _filename)
        {

            try
            {
                XmlDocument sourceXML = new XmlDocument();
                XmlElement telement, workingelement, attribute;

                telement = sourceXML.CreateElement("config");
                sourceXML.AppendChild(telement);

                workingelement = sourceXML.CreateElement("system");
                telement.AppendChild(workingelement);

                attribute = sourceXML.CreateElement("volume");
                attribute.SetAttribute("value", Volume.ToString());
                workingelement.AppendChild(attribute);

                attribute = sourceXML.CreateElement("fullscreen");
                attribute.SetAttribute("value", Fullscreen.ToString());
                workingelement.AppendChild(attribute);

                attribute = sourceXML.CreateElement("scale");
                attribute.SetAttribute("value", Scaling.ToString());
                workingelement.AppendChild(attribute);

                attribute = sourceXML.CreateElement("difficulty");
                attribute.SetAttribute("value", Difficulty.ToString());
                workingelement.AppendChild(attribute);

                // Writes the document to the given path; any exception, such as one from an
                // unwritable path, lands in the catch below and returns false.
                sourceXML.Save(_filename);

            }
            catch (Exception _exception)
            {
                BLLog.DefaultLogsys.LogError("Error saving settings: " + _exception.Message);
                return false;
            }


            return true;

        }

		#endregion


		#region ================== Instance Methods

		#endregion

		#region ================== Static Methods

        /// <summary>
        /// Every assignment is clamped to 0..9: setting 15 stores 9, and setting -2 stores 0.
        /// </summary>
        public static int Volume
        {
            get { return sVolume; }
            set
            {
                sVolume = value;

                if (sVolume < 0) { sVolume = 0; }
                if (sVolume > 9) { sVolume = 9; }

            }
        }

        /// <summary>
        /// Maps the 0..9 range onto 0.0..1.0: a volume of 9 gives 1.0, and 3 gives about 0.333.
        /// </summary>
        public static float VolumeFloat
        {
            get { return Volume / (float)9; }
        }

		#endregion

		#region ================== Events

		#endregion
	}
}
