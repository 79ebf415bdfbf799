/*
 * Represents the player-controlled figure in the adventure world. It extends the AI-controlled
 * object with money, experience, a journal, skill runtime data and a set of UI events that screens
 * subscribe to. On each frame, Process updates visuals; on each elapsed process-timer interval it
 * updates the look direction and queues a dead command if life is below 1. GetPossibleInteractions
 * turns a target object's type, lock state and information flags into an ordered list of command
 * objects. StartInteraction, StopInteraction and CollidesWith all consume that list, queueing
 * commands on the world's ComExec rather than running them directly. State is saved and restored
 * through WriteDataObject and RelocateFromDataObject.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.comexec;
using ObneZa.Journal;
using ObneZa.libfunc;
using ObneZa.midenor;
using ObneZa.Visual;
using ObneZa.Visual2D;

namespace ObneZa.AdvObjects
{
// ReSharper disable InconsistentNaming
public class AdvObjectFigur : AdvObjectAIControlled
// ReSharper restore InconsistentNaming
{
    /// <summary>
    /// Value returned by GetDynTokenBase for every figure instance.
    /// </summary>
    private const string mTokenBaseString = "FIGUR";

	/// <summary>
	/// The toggle delegates receive the requested visibility unchanged from the matching Toggle
	/// method, and their bool result is what that method returns.
	/// </summary>
	public delegate bool ToggleInventoryDelegate(bool? _show);
	public delegate bool ToggleQuestLogDelegate(bool? _show);
	public delegate bool ToggleJournalDelegate(bool? _show);
	public delegate bool ToggleUMapDelegate(bool? _show);
	public delegate bool ToggleObjectInfoDelegate(bool? _show);
	/// <summary>
	/// Raised by StartCombineWithWorldObject, which discards the handler's result.
	/// </summary>
	public delegate bool StartWorldCombineDelegate(AdvObject _obj);
	/// <summary>
	/// Money and experience handlers receive the change amount, not the new total; the int delta is
	/// widened to float when the event is raised.
	/// </summary>
	public delegate void GotMoneyDelegate(float _amount);
	public delegate void GotExperienceDelegate(float _amount);
	/// <summary>
	/// Parameterless signal shared by QuestFinishedEvent and QuestNewEvent.
	/// </summary>
	public delegate void QuestDelegate();
	
	public event ToggleInventoryDelegate ToggleInventoryEvent;
	public event ToggleQuestLogDelegate ToggleQuestLogEvent;
	public event ToggleJournalDelegate ToggleJournalEvent;
	public event ToggleUMapDelegate ToggleUMapEvent;
	public event ToggleObjectInfoDelegate ToggleObjInfoEvent;
	public event StartWorldCombineDelegate StartWorldCombineEvent;
	public event GotMoneyDelegate GotMoneyEvent;
    public event GotExperienceDelegate GotExperienceEvent;
    public event QuestDelegate QuestFinishedEvent;
    public event QuestDelegate QuestNewEvent;

    
	/*     PRIVATE AND PROTECTED MEMBERS    */
    private AdvPlayer mPlayer;
	/// <summary>
	/// Each constructor creates a new JournalMgr, so a copy made through CopyMe does not share the
	/// source's journal.
	/// </summary>
	private JournalMgr mJournal;
	/// <summary>
	/// Only stored and exposed here; nothing in this class reads it.
	/// </summary>
	private float mNextInventoryAddFxTime;
	
	/// <summary>
	/// Facing direction as an X/Y pair, defaulting to (1, 0); returned by GetHeadingX and
	/// GetHeadingY and persisted in the data object.
	/// </summary>
	protected float mHeadingX;
	protected float mHeadingY;
    private bool mInteractionsAllowed = true;
	private string mFangerLastActivated;
    /// <summary>
    /// Movement slow-down taken from a living monster on collision and cleared again by
    /// CollisionReset; it is persisted with the figure.
    /// </summary>
    protected float mMoveSlowDownDelta;
	/// <summary>
	/// Public counters changed by ChangeMoney and ChangeExperience, which also raise the matching
	/// events; writing these fields directly raises nothing.
	/// </summary>
	public int mMoneyValue;
	public int mExperienceValue;
    /// <summary>
    /// Interaction list computed in CollidesWith and set to null in CollisionEnd; it may be null or
    /// empty.
    /// </summary>
    private List<AdvSysComExecObj> mPossibleActions;
    /// <summary>
    /// Only stored and exposed here; WriteDataObject does not save it.
    /// </summary>
    private bool mHasUnseenQuest;
    /// <summary>
    /// Rebuilt from the equipped skill devices by RecalculateSkillRuntime; each constructor starts
    /// a new instance.
    /// </summary>
    public AdvSkillRuntimeChangeData mSkillRuntimeData;

    public AdvPlayer Player
    {
        get { return mPlayer; }
        set { mPlayer = value; }
    }
    public JournalMgr Journal
	{
        get { return mJournal; }
        internal set { mJournal = value; }
	}
	public float NextInventoryAddFxTime
	{
        get { return mNextInventoryAddFxTime; }
        set { mNextInventoryAddFxTime = value; }
	}
	public string FangerLastActivated
	{
        get { return mFangerLastActivated; }
        set { mFangerLastActivated = value; }
	}
    public List<AdvSysComExecObj> PossibleActions
    {
        get { return mPossibleActions; }
        set { mPossibleActions = value; }
    }
    public bool InteractionsAllowed
    {
        get { return mInteractionsAllowed; }
        set { mInteractionsAllowed = value; }
    }
    public bool HasUnseenQuest
    {
        get { return mHasUnseenQuest; }
        set { mHasUnseenQuest = value; }
    }

    public enum WeaponSlot { Primary, Secondary };
    
    
    
    /// <summary>
    /// Defaults: heading along +X, no slow-down, zero money and experience, and no last activated
    /// Fanger.
    /// </summary>
    public AdvObjectFigur(ObjectBaseManager _objmgrref): base(_objmgrref)
    {
        mObjectType = AdvObjectManager.AdvObjectType.Figur;
        mHeadingX = 1.0f;
        mHeadingY = 0.0f;
        mMoveSlowDownDelta = 0.0f;
        mFangerLastActivated = null;
        mMoneyValue = 0;
        mExperienceValue = 0;

        mJournal = new JournalMgr();

        mSkillRuntimeData = new AdvSkillRuntimeChangeData();
    }
    /// <summary>
    /// Copies heading, last Fanger, slow-down, money and experience. The journal and skill runtime
    /// data start new, and the remaining fields keep their initial values instead of being copied.
    /// </summary>
    public AdvObjectFigur(AdvObjectFigur _obj): base(_obj)
    {
        mObjectType = AdvObjectManager.AdvObjectType.Figur;
        mHeadingX = _obj.mHeadingX;
        mHeadingY = _obj.mHeadingY;
        mFangerLastActivated = _obj.mFangerLastActivated;
        mMoveSlowDownDelta = _obj.mMoveSlowDownDelta;
        mMoneyValue = _obj.mMoneyValue;
        mExperienceValue = _obj.mExperienceValue;

        mJournal = new JournalMgr();

        mSkillRuntimeData = new AdvSkillRuntimeChangeData();
    }
    /// <summary>
    /// Copies through the copy constructor first, then points the copy at the given object manager.
    /// </summary>
    public AdvObjectFigur(ObjectBaseManager _objmgrref, AdvObjectFigur _obj): this(_obj)
    {
        mObjectMgrReference = _objmgrref;
    }

    /// <summary>
    /// Clones via the copy constructor, so the clone gets its own journal and skill runtime data.
    /// </summary>
    public override ObjectBase CopyMe()
    {
        return new AdvObjectFigur(this);
    }

    public override string GetDynTokenBase()
    {
        return mTokenBaseString;
    }

    /// <summary>
    /// Every Init ends with a reset to template data, which runs after the base initialisation.
    /// </summary>
    public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
    {
        base.Init(_creator, _originator, _activateflag);
        
        ResetToTemplateData();
    }
    /// <summary>
    /// Rebuilds life and action values as new LifeValue instances from the template's. Without a
    /// figure template it logs a warning and returns after the base reset, leaving these values as
    /// they were.
    /// </summary>
    public override void ResetToTemplateData()
    {
        base.ResetToTemplateData();

        AdvObjectFigur tobj = mTemplateObjectReference as AdvObjectFigur;
        if (tobj == null)
        {
            BLLog.Warning("ResetToTemplateData: AdvObjectFigur <" + Token + "> : No reference set !");
            return;
        }

        mFangerLastActivated = null;

        mLifePoints = new LifeValue(tobj.mLifePoints);
        mActionPoints = new LifeValue(tobj.mActionPoints);

        // The figure is forced back to Living and its last Fanger is cleared before InitLiving
        // receives the template maxima.
        mLivingStateValue = LivingState.Living;

        InitLiving(tobj.mLifePoints.LifePointsMax, tobj.mActionPoints.LifePointsMax);
    }
    /// <summary>
    /// Visuals update every frame; the rest of the method runs only when the process timer interval
    /// has elapsed.
    /// </summary>
    public override void Process(int _actualtimer, double _frameTime)
	{
        base.Process(_actualtimer, _frameTime);
        UpdateVisuals(_frameTime);

        if (mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimer) == 0)
            return;

        TargetSystem.UpdateLookDirection();

        // A dead command for the current player is queued on every elapsed interval while life
        // stays below 1.
        if (mLifePoints.LifePoints < 1)
        {
            AdvSysComExecObjectPlayerFigurDead dead = new AdvSysComExecObjectPlayerFigurDead(mObjectMgrReference.AdvWorldRef.ActualPlayer);
            mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(dead);
        }
	}
    public override void ProcessGameTick(int _actualtimer)
    {
    }

    public void MoveDelta(float _xd, float _yd, float _zd)
    {
    }
	public override void SetPosition(string _postoken, float _xpos, float _ypos, float _zpos)
	{
		base.SetPosition(_postoken, _xpos, _ypos, _zpos);
	}
    public override float GetHeadingX()
    {
        return mHeadingX;
    }
    public override float GetHeadingY()
    {
        return mHeadingY;
    }
    /// <summary>
    /// Only the position token is filled in; the other TokenPosition members keep their defaults.
    /// </summary>
    public TokenPosition GetFeetPosition()
    {
        TokenPosition spos = new TokenPosition();

        spos.PositionToken = PositionToken;

        return spos;
    }
	public override string GetShortDescription()
	{
		return mObjectInformation.mShortNameText;
	}
    /// <summary>
    /// Negative amounts subtract. The event reports the delta: with 500 money, a change of -200
    /// leaves 300 and raises GotMoneyEvent(-200).
    /// </summary>
    public override void ChangeMoney(int _money)
    {
        mMoneyValue += _money;
        if (GotMoneyEvent != null)
            GotMoneyEvent(_money);
    }
    public override void ChangeExperience(int _exp)
    {
        mExperienceValue += _exp;
        if (GotExperienceEvent != null)
            GotExperienceEvent(_exp);
    }
    /// <summary>
    /// The quest notifications are raised only when a handler is subscribed.
    /// </summary>
    public void OnQuestFinished()
    {
        if (QuestFinishedEvent != null)
            QuestFinishedEvent();
    }
    public void OnNewQuest()
    {
        if (QuestNewEvent != null)
            QuestNewEvent();
    }

    /// <summary>
    /// Returns null when GetEquippedRustung finds nothing; otherwise it returns that item's combat
    /// info.
    /// </summary>
    public KampfInfoData GetRustungKampfValue()
    {
        AdvObjectItemRustung i = mEquipment.GetEquippedRustung();
        if (i == null)
            return null;

        return i.KampfInfoData;
    }

    public override void ComputeMidenorModifier()
    {
        base.ComputeMidenorModifier();
    }
    public override void Hit_LostLife(float _damage)
    {
        base.Hit_LostLife(_damage);
    }
    public void Hit_NoDamage()
    {
    }

    /// <summary>
    /// Does nothing without a subscriber, and the handler's result is ignored.
    /// </summary>
    public void StartCombineWithWorldObject(AdvObject _item)
    {
        if (StartWorldCombineEvent != null)
            StartWorldCombineEvent(_item);
    }

    /// <summary>
    /// Life starts at 60 and action points at 15 per hundred of their maxima, dividing before
    /// multiplying. With a maximum of 200, life becomes 2 * 60 = 120 and action points 2 * 15 = 30.
    /// </summary>
    public override void Born()
    {
        base.Born();

        LifeValue.LifePoints = (LifeValue.LifePointsMax/100)*60;
        ActionValue.LifePoints = (ActionValue.LifePointsMax/100)*15;
    }
    /// <summary>
    /// Turning off InteractionsAllowed makes StartInteraction and GetPossibleInteractions return
    /// early from now on. Weapon use is ended on both slots only if an attack is running.
    /// </summary>
    public override void Died()
    {
        base.Died();

        LifeValue.LifePoints = 0;

        InteractionsAllowed = false;

        if (IsAttacking())
        {
            EndUseWeapon(AdvEquipment.WaffeAccess.Primary);
            EndUseWeapon(AdvEquipment.WaffeAccess.Secondary);
        }
    }

    /// <summary>
    /// Clears first so repeated calls never accumulate entries, then adds whichever primary and
    /// secondary skill devices are equipped, in that order.
    /// </summary>
    public void RecalculateSkillRuntime()
    {
        mSkillRuntimeData.Clear();
        AdvObjectItemSkillDevice obj;
        if ((obj = mEquipment.GetEquippedSKill(AdvEquipment.SkillAccess.Primary)) != null)
        {
            mSkillRuntimeData.AddSkillRuntime(obj);
        }
        if ((obj = mEquipment.GetEquippedSKill(AdvEquipment.SkillAccess.Secondary)) != null)
        {
            mSkillRuntimeData.AddSkillRuntime(obj);
        }
    }
	
    /// <summary>
    /// Builds the dynamic visuals only for the current player's figure; for any other figure it
    /// returns without setting mVisualsCreated. A second call while visuals exist only logs a
    /// warning.
    /// </summary>
    public override void CreateVisuals()
    {
        if (mVisualsCreated)
        {
            BLLog.Warning("CreateVisuals: already initialized. (>>" + Token + "<<)");
            return;
        }

        if (ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur != this)
            return;

        base.CreateVisuals();


        // Each visual type is created and attached independently. If the factory result is not a
        // VisualTypeDynamic, that visual is skipped and the rest are still built.
        VisualTypeDynamic newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurInventoryScreen) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurInventorySackIcon) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurQuestLogScreen) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurJournalScreen) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurQuestLogIcon) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurUMapIcon) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurJournalIcon) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }

        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualFigurActionBubble) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }
        // ShowInfoWindow does nothing unless a VisualTypeObjectInfoWindow2D is among the dynamic
        // visuals attached to this figure.
        newdynvis = TypeMgrRef.CreateNewVisualTypeObject(TypeObjectType.VisualInfoWindow) as VisualTypeDynamic;
        if (newdynvis != null)
        {
            newdynvis.Initialize(this, Token);
            AddDynamicVisual(newdynvis);
        }



        RestoreFigurMoveState();

		// Visuals are synced once with zero frame time before the flag marks creation as done.
		UpdateVisuals(0.0);
        mVisualsCreated = true;
    }
    /// <summary>
    /// Clearing the flag lets CreateVisuals run again after the visuals are destroyed or rebuilt.
    /// </summary>
    protected override void DestroyVisuals(bool _onlyUpdate)
    {
        base.DestroyVisuals(_onlyUpdate);
        mVisualsCreated = false;
    }

	public void StoreFigurMoveState()
    {
    }
    public void RestoreFigurMoveState()
    {
    }
	public override void RenderVisuals()
	{
		base.RenderVisuals();
	}
    
    /// <summary>
    /// Builds the visual from the item's DescriptionBigWindow type and initialises it with the
    /// item, but attaches it to this figure's visual list under the figure's token. A failed
    /// creation is logged and nothing is added.
    /// </summary>
    public void ShowItemInformation(AdvObject _item)
    {
        VisualTypeDynamic newdynvis;
        newdynvis = TypeMgrRef.CreateVisualTypeObject(_item.GetObjectInformation().DescriptionBigWindow) as VisualTypeDynamic;
        if (newdynvis == null)
        {
            BLLog.DefaultLogsys.LogError("Unable to create ObjectInformation visual for object " + _item.Token + " and type " + _item.GetObjectInformation().DescriptionBigWindow);
            return;
        }
        newdynvis.Initialize(_item, Token);
        AddDynamicVisual(newdynvis);
    }
    /// <summary>
    /// Sets the text on an existing info window and shows it; silently does nothing if no such
    /// visual exists.
    /// </summary>
    public void ShowInfoWindow(string _textToken)
    {
        VisualTypeObjectInfoWindow2D infoWindow = FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D>();
        if (infoWindow == null)
            return;

        infoWindow.InfoWindow.Text = _textToken;
        infoWindow.ChangeVisible(true);
    }

    /// <summary>
    /// Returns false when no handler is subscribed; otherwise returns the handler's answer, with
    /// the requested state passed through unchanged.
    /// </summary>
    public bool ToggleQuestLog(bool? _show)
    {
        if (ToggleQuestLogEvent != null)
            return ToggleQuestLogEvent(_show);

        return false;
    }
    public bool ToggleInventory(bool? _show)
    {
        if (ToggleInventoryEvent != null)
            return ToggleInventoryEvent(_show);

        return false;
    }
    public bool ToggleObjInfo(bool? _show)
    {
        if (ToggleObjInfoEvent != null)
            return ToggleObjInfoEvent(_show);

        return false;
    }
    public bool ToggleUMap(bool? _show)
    {
        if (ToggleUMapEvent != null)
            return ToggleUMapEvent(_show);

        return false;
    }
    public bool ToggleJournal(bool? _show)
    {
        if (ToggleJournalEvent != null)
            return ToggleJournalEvent(_show);

        return false;
    }

    /// <summary>
    /// Only the first entry of the interaction list is queued, so the order built by
    /// GetPossibleInteractions decides what a click does. When the information entry is present, it
    /// comes first.
    /// </summary>
    public void StartInteraction(AdvObject _obj)
    {
        if (!InteractionsAllowed)
            return;

        if (_obj == null)
            return;


        List<AdvSysComExecObj> objlist = GetPossibleMouseInteractions(_obj);
        if (objlist == null || objlist.Count == 0)
            return;


        ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(objlist[0]);
    }
    /// <summary>
    /// Has no InteractionsAllowed check of its own, but GetPossibleInteractions still applies one.
    /// Only SearchBoxInterrupt entries are queued, and those appear only while a box is Searching.
    /// </summary>
    public void StopInteraction(AdvObject _obj)
    {
        List<AdvSysComExecObj> objlist = GetPossibleMouseInteractions(_obj);
        if (objlist == null || objlist.Count == 0)
            return;

        foreach (AdvSysComExecObj o in objlist)
        {
            AdvSysComExecObjectSearchBoxInterrupt duimoser = o as AdvSysComExecObjectSearchBoxInterrupt;
            if (duimoser != null)
            {
                ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(o);
            }
        }
    }

    /// <summary>
    /// Returns the GetPossibleInteractions list unchanged.
    /// </summary>
    public List<AdvSysComExecObj> GetPossibleMouseInteractions(AdvObject _obj)
    {
        List<AdvSysComExecObj> objlist = GetPossibleInteractions(_obj);

        return objlist;
    }
	/// <summary>
	/// Returns null when the target is null, interactions are off, the world is panning, or a game
	/// object has its operation disabled. Otherwise it returns a list of commands in priority
	/// order, which may be empty.
	/// </summary>
	public List<AdvSysComExecObj> GetPossibleInteractions(AdvObject _obj)
    {
        if (_obj == null)
            return null;

        if (!InteractionsAllowed)
            return null;

        if (ObjectMgrReference.AdvWorldRef.IsPanning)
            return null;

        if (_obj is AdvObjectGame)
        {
            if (!(_obj as AdvObjectGame).OperationEnabled)
                return null;
        }

        AdvObjectManager objman = (AdvObjectManager)mObjectMgrReference;
        AdvPlayer plr = objman.AdvWorldRef.ActualPlayer;

	    List<AdvSysComExecObj> mouseobjlist = new List<AdvSysComExecObj>();

        // The information entry is offered only if the big-window flag is on, the window type is
        // neither "not-set" nor empty, and the template token has been seen fewer than two times.
        // An object without a template skips the seen-count test.
        if (_obj.GetObjectInformation() != null &&
	        _obj.GetObjectInformation().mDescriptionBigWindowActive == true)
        {
            bool newmoostate = true;
            if (_obj.GetObjectInformation().DescriptionBigWindow == "not-set")
                newmoostate = false;
            if (string.IsNullOrEmpty(_obj.GetObjectInformation().DescriptionBigWindow))
                newmoostate = false;
            if (_obj.mTemplateObjectReference != null)
            {
                if (mObjectMgrReference.AdvWorldRef.SeenObject_GetTokenSeenCount(_obj.mTemplateObjectReference.Token) >= 2)
                    newmoostate = false;
            }
            if (newmoostate)
                mouseobjlist.Add(new AdvSysComExecObjectShowObjectInformation(plr, _obj));
        }



        // A target that needs a key or has the wrong key yields only the lock message, plus the
        // information entry if it was added, and no type-specific actions.
        AdvObjectManager.ObjectLockResult lockstate = objman.ObjectCheckLockStatus(this, _obj);

        switch (lockstate.mStatus)
        {
            case AdvObjectManager.ObjectLockStatus.LockedNeedKey:
                mouseobjlist.Add(new AdvSysComExecObjectLockedMessage(plr, "MSG_ACTION_LOCKEDNEEDKEY"));
                return mouseobjlist;
            case AdvObjectManager.ObjectLockStatus.LockedWrongKey:
                mouseobjlist.Add(new AdvSysComExecObjectLockedMessage(plr, "MSG_ACTION_LOCKEDWRONGKEY"));
                return mouseobjlist;
            default:
                break;
        }

        switch (_obj.ObjectType)
        {
            // Lock status is checked again for the door. Lockless or open doors get a use command
            // only when their operation is enabled; LockedHaveKey gets an unlock command carrying
            // the lock and key objects.
            case AdvObjectManager.AdvObjectType.Door:
                AdvObjectDoor door = (AdvObjectDoor) _obj;

                lockstate = objman.ObjectCheckLockStatus(this, door);
                switch (lockstate.mStatus)
                {
                    case AdvObjectManager.ObjectLockStatus.HasNoLock:
                    case AdvObjectManager.ObjectLockStatus.Open:
                        if (door.OperationEnabled)
                            mouseobjlist.Add(new AdvSysComExecObjectPlayerUseDoor(plr, door));
                        break;
                    case AdvObjectManager.ObjectLockStatus.LockedHaveKey:
                        mouseobjlist.Add(new AdvSysComExecObjectPlayerUnlockDoor(plr, door, lockstate.mLockObject, lockstate.mKeyObject));
                        break;
                }
                break;
            case AdvObjectManager.AdvObjectType.ItemKey:
            case AdvObjectManager.AdvObjectType.ItemPlain:
            case AdvObjectManager.AdvObjectType.ItemAmmunition:
            case AdvObjectManager.AdvObjectType.ItemModCarrier:
            case AdvObjectManager.AdvObjectType.ItemWaffe:
            case AdvObjectManager.AdvObjectType.ItemRustung:
            case AdvObjectManager.AdvObjectType.ItemSKillDevice:
                // Items in use get no actions. For a free item the first three checks exclude each
                // other in order: get from the ground if gettable, otherwise combine if
                // combinable, otherwise use if usable. A skill device that is neither gettable nor
                // combinable also gets a level-up entry when ComExec allows it.
                AdvObjectItem item = (AdvObjectItem) _obj;
                if (!item.mObjectIsInUse)
                {
                    switch (lockstate.mStatus)
                    {
                        case AdvObjectManager.ObjectLockStatus.HasNoLock:
                        case AdvObjectManager.ObjectLockStatus.Open:
                            if (item.mOngroundStatus.CheckGet())
                                mouseobjlist.Add(new AdvSysComExecObjectPlayerGetItemFromGround(plr, item));
                            if (item.IsCombinable() && !item.mOngroundStatus.CheckGet())
                                mouseobjlist.Add(new AdvSysComExecObjectPlayerStartCombineWorldObject(plr, item));
                            if (item.IsUsable() && !item.mOngroundStatus.CheckGet() && !item.IsCombinable())
                                mouseobjlist.Add(new AdvSysComExecObjectPlayerUseObject(plr, item));

                            if (item.IsSkill() && (!item.mOngroundStatus.CheckGet() && !item.IsCombinable()))
                            {
                                AdvObjectItemSkillDevice skitem = (AdvObjectItemSkillDevice) item;
                                if (objman.AdvWorldRef.ComExec.CheckSkillLevelUp(this, skitem))
                                    mouseobjlist.Add(new AdvSysComExecLevelUpSkill(plr, skitem));
                            }
                            break;
                        case AdvObjectManager.ObjectLockStatus.LockedHaveKey:
                            mouseobjlist.Add(new AdvSysComExecObjectPlayerUnlockItem(plr, item, lockstate.mLockObject, lockstate.mKeyObject));
                            break;
                    }
                }
                break;
            // Fangers act only when their operation is enabled, and the trigger command receives
            // this figure as the activator.
            case AdvObjectManager.AdvObjectType.Fanger:
                AdvObjectFanger fanger = (AdvObjectFanger) _obj;
                if (fanger.OperationEnabled)
                {
                    switch (lockstate.mStatus)
                    {
                        case AdvObjectManager.ObjectLockStatus.HasNoLock:
                        case AdvObjectManager.ObjectLockStatus.Open:
                            mouseobjlist.Add(new AdvSysComExecObjectTriggerFanger(fanger, this));
                            break;
                        case AdvObjectManager.ObjectLockStatus.LockedHaveKey:
                            mouseobjlist.Add(new AdvSysComExecObjectPlayerUnlockObject(plr, _obj, lockstate.mLockObject, lockstate.mKeyObject));
                            break;
                    }
                }
                break;
            // What a search box offers depends on its state: Waiting yields a start command,
            // Searching yields an interrupt, and any other state yields nothing.
            case AdvObjectManager.AdvObjectType.SearchBox:
                AdvObjectSearchBox box = (AdvObjectSearchBox) _obj;
                switch (lockstate.mStatus)
                {
                    case AdvObjectManager.ObjectLockStatus.HasNoLock:
                    case AdvObjectManager.ObjectLockStatus.Open:
                        if (box.OperationEnabled)
                        {

                            if (box.SearchBoxValue.mSearchState == SearchBox.SearchState.Waiting)
                            {
                                mouseobjlist.Add(new AdvSysComExecObjectSearchBoxStart(plr, box));
                            }
                            else if (box.SearchBoxValue.mSearchState == SearchBox.SearchState.Searching)
                            {
                                mouseobjlist.Add(new AdvSysComExecObjectSearchBoxInterrupt(plr, box));
                            }
                        }
                        break;
                    case AdvObjectManager.ObjectLockStatus.LockedHaveKey:
                        mouseobjlist.Add(new AdvSysComExecObjectPlayerUnlockObject(plr, _obj, lockstate.mLockObject, lockstate.mKeyObject));
                        break;
                }
                break;
            case AdvObjectManager.AdvObjectType.Sign:
                AdvObjectSign sign = (AdvObjectSign) _obj;

                mouseobjlist.Add(new AdvSysComExecObjectShowSign(sign));
                break;

            case AdvObjectManager.AdvObjectType.NPC:
                AdvObjectNPC npc = (AdvObjectNPC) _obj;

                if (npc.Quest_CheckActive())
                    new AdvSysComExecObjectNPCShowWindowQuest(npc);

                // An active dialog takes precedence over starting the NPC's quest.
                if (npc.Dialog_CheckActive())
                {
                    mouseobjlist.Add(new AdvSysComExecObjectNPCShowWindowDialog(npc));
                }
                else if (npc.Quest_CheckActive())
                {
                    mouseobjlist.Add(new AdvSysComExecObjectStartQuest(npc.Quest_GetToken(), (AdvObjectNPC) _obj));
                }
                break;
            case AdvObjectManager.AdvObjectType.Automat:
                AdvObjectAutomat auto = (AdvObjectAutomat) _obj;

                // Automats always get a buy command with the argument 0.
                mouseobjlist.Add(new AdvSysComExecBuyFromAutomat(auto, 0));
                break;
            default:
                break;
        }

        return mouseobjlist;
    }

    /// <summary>
    /// Only bullets can hit the figure. Its own bullets are excluded when their originator link is
    /// active and points here, and nothing hits while the figure is not Living.
    /// </summary>
    public override bool CanBeHitBy(AdvObject _other)
    {
        if (_other is AdvObjectProjectileBullet)
        {
            AdvObjectProjectileBullet pb = _other as AdvObjectProjectileBullet;

            if (pb.mOriginatorObjectRef != null && pb.mOriginatorObjectRef.CheckLinkActive() && this == pb.mOriginatorObjectRef.LinkedObject)
                return false;

            if (LivingStateValue != LivingState.Living)
                return false;

            return true;
        }
        return false;
    }
    /// <summary>
    /// Recomputes PossibleActions on every collision before reacting to the object type. Triggers
    /// are activated with this figure; living, alive monsters slow it down and drain life.
    /// </summary>
    public override void CollidesWith(AdvObject _obj)
    {
        if (_obj == null)
            return;

        AdvObjectManager objman = (AdvObjectManager)mObjectMgrReference;
        AdvPlayer plr = objman.AdvWorldRef.ActualPlayer;

        mPossibleActions = GetPossibleInteractions(_obj);

        switch (_obj.ObjectType)
        {
            case AdvObjectManager.AdvObjectType.Trigger:
                AdvObjectTrigger trigger = (AdvObjectTrigger)_obj;
                trigger.ActivateTrigger(this);
                break;
            case AdvObjectManager.AdvObjectType.Monster:
                AdvObjectMonster mons = (AdvObjectMonster)_obj;
                if (mons.LivingStateValue == LivingState.Living && mons.Lifecycle == AdvObjectMonster.LifecycleStep.Alive)
                {
                    // The slow-down is overwritten rather than added, so the last colliding
                    // monster's value holds until CollisionReset clears it.
                    mMoveSlowDownDelta = mons.mCollisionSlowDownMoveSpeed;

                    // Damage is limited to once per 100 ms per monster, using the monster's own
                    // timestamp. With the last hit at 1000 ms, nothing happens at 1080 ms, and an
                    // attack is queued at 1101 ms.
                    int dmgtimediff = ObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS();
                    if (dmgtimediff - mons.LastActionTimestamp > 100)
                    {
                        mons.LastActionTimestamp = dmgtimediff;

                        KampfInfoData kampf = new KampfInfoData(mons.GetCollisionLifeDrainKampfValue());
                        if (kampf.mKampfValue > 0)
                        {
                            // The drain is scaled to a tenth before the attack command is queued,
                            // so 50 becomes 5000 / 1000 = 5; a value that is not positive queues
                            // nothing.
                            kampf.mKampfValue = (kampf.mKampfValue*100)/1000;
                            AdvSysComExecObjectObjectattack oa = new AdvSysComExecObjectObjectattack(this, null, mons, kampf);
                            mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(oa);
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Clears the slow-down set by monster collisions, and throws if the manager has no world
    /// reference.
    /// </summary>
    public override void CollisionReset()
    {
        mMoveSlowDownDelta = 0.0f;

        if (mObjectMgrReference.AdvWorldRef == null)
            throw new System.ArgumentNullException("mObjectMgrReference.AdvWorldRef");
    }
    /// <summary>
    /// Leaving any object clears the cached PossibleActions. Leaving a search box that is Searching
    /// queues an interrupt for the current player.
    /// </summary>
    public override void CollisionEnd(AdvObject _obj)
	{
		if (_obj == null)
            return;

	    PossibleActions = null;

        switch (_obj.ObjectType)
        {
            case AdvObjectManager.AdvObjectType.SearchBox:
                AdvObjectSearchBox sb = (AdvObjectSearchBox) _obj;
                if (sb.SearchBoxValue.mSearchState == SearchBox.SearchState.Searching)
                {
                    AdvSysComExecObjectSearchBoxInterrupt inter = new AdvSysComExecObjectSearchBoxInterrupt(mObjectMgrReference.AdvWorldRef.ActualPlayer, sb);
                    mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(inter);
                }
                break;
        }
	}

    /// <summary>
    /// Returns -1 when the slot has no skill, 0 once the cooldown end lies in the past, and
    /// otherwise the milliseconds left. Started at 1000 with a cooldown of 3000, at 2500 it returns
    /// |2500 - 4000| = 1500; at exactly the end time it also returns 0.
    /// </summary>
    public int SkillGetCooldownTimeLeft(AdvEquipment.SkillAccess _slot, int _acutaltimems)
    {
        AdvObjectItemSkillDevice skdev = mEquipment.GetEquippedSKill(_slot);
        if (skdev == null)
            return -1;

        if (skdev.CoolDownTimeStarted + skdev.SkillData.CoolDownTime < _acutaltimems)
            return 0;

        return Math.Abs(_acutaltimems - (skdev.CoolDownTimeStarted + skdev.SkillData.CoolDownTime));
    }
    /// <summary>
    /// Returns -1 when there is no skill or the cooldown is over. Otherwise it divides the elapsed
    /// time by one eighth of the cooldown plus one, in integer steps: a cooldown of 3000 gives a
    /// divisor of 376, so 1500 ms elapsed yields 3 and the full 3000 yields 7.
    /// </summary>
    public int SkillGetCoolDownCircleValue(AdvEquipment.SkillAccess _slot, int _acutaltimems)
    {
        AdvObjectItemSkillDevice skdev = mEquipment.GetEquippedSKill(_slot);
        if (skdev == null)
            return -1;

        if (skdev.CoolDownTimeStarted + skdev.SkillData.CoolDownTime < _acutaltimems)
            return -1;

        int edval = _acutaltimems - skdev.CoolDownTimeStarted;
        edval /= 1 + (skdev.SkillData.CoolDownTime/8);

        return edval;
    }

    public override void DEBUG_AddReferences(AdvReferenceList _reflist)
    {
        base.DEBUG_AddReferences(_reflist);
    }


    /// <summary>
    /// Creates a figure data object and fills it through WriteDataObject, which also runs the base
    /// write.
    /// </summary>
    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
    {
        AdvObjectFigurData storeinf = new AdvObjectFigurData();
        WriteDataObject(_advsyscontext, storeinf);

        return storeinf;
    }
    /// <summary>
    /// Throws an exception for any other data type. The figure fields are written before the base
    /// writes its own; the journal, skill runtime data, interaction flags and possible actions are
    /// not written here.
    /// </summary>
    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
        if (!(_dataobj is AdvObjectFigurData))
            throw new System.Exception("Wrong parameter type");

        AdvObjectFigurData item = (AdvObjectFigurData)_dataobj;

    
        item.mHeadingX = mHeadingX;
        item.mHeadingY = mHeadingY;
        item.mFangerLastActivated = mFangerLastActivated;
        item.mMoveSlowDownDelta = mMoveSlowDownDelta;
        item.mMoneyValue = mMoneyValue;
        item.mExperienceValue = mExperienceValue;


        base.WriteDataObject(_advsyscontext, _dataobj);
    }
    /// <summary>
    /// The base restores first and the type check runs after it, so a wrong data type throws only
    /// once the base has applied its part. The six figure fields mirror WriteDataObject.
    /// </summary>
    public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
        base.RelocateFromDataObject(_advsyscontext, _dataobj);

        if (!(_dataobj is AdvObjectFigurData))
            throw new System.Exception("Wrong parameter type");

        AdvObjectFigurData item = (AdvObjectFigurData)_dataobj;

        mHeadingX = item.mHeadingX;
        mHeadingY = item.mHeadingY;
        mFangerLastActivated = item.mFangerLastActivated;
        mMoveSlowDownDelta = item.mMoveSlowDownDelta;
        mMoneyValue = item.mMoneyValue;
        mExperienceValue = item.mExperienceValue;
    }
}
}
