using VisualSystemXNA2D.Core;

namespace VisualSystemXNA2D.Visual
{
    using System;
    using System.Collections.Generic;

    using Phase.NET.Base;
    using Phase.NET.GfxBase;
    using Phase.NET.GUI;
    using Phase.NET.GUI.Helper;
    using Phase.NET.Modules;

    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;
    using ObneZa.AdvType;
    using ObneZa.comexec;
    using ObneZa.FxSystem;
    using ObneZa.Input;
    using ObneZa.Visual;
    using ObneZa.Visual2D;
    using ObneZa.Defines;
    using ObneZa.libfunc;
    using ObneZa.res;

    using ContainerFilterInventoryTab = ObneZa.AdvSys.AdvObjectContainer.ContainerFilterInventoryTab;

    /// <summary>
    /// This class implementes the visual representation of FigurInventoryScreen-Typeobjects for the 2D visual system.
    /// </summary>
    public class VisualTypeObjectFigurInventoryScreen2D : VisualTypeDynamic
    {
        #region Enumerations

        /// <summary>
        /// Enumeration of probable inventory states. 
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Normal inventory state.
            /// </summary>
            Normal, 

            /// <summary>
            /// The player is combining an item with another item (or player does combining).
            /// </summary>
            InCombine, 

            /// <summary>
            /// The player is combining an item with the world (so no selection processing).
            /// </summary>
            InWorldCombine, 

            /// <summary>
            /// The player is selecting a item slot for equip (drag&drop equip with GUI only).
            /// </summary>
            InWeaponEquip, 
        }

        /// <summary>
        /// Enumeration of the weapon slots.
        /// </summary>
        private enum WeaponSlot
        {
            /// <summary>
            /// Invalid/ no slot at all.
            /// </summary>
            Invalid, 

            /// <summary>
            /// Primary slot.
            /// </summary>
            Primary, 

            /// <summary>
            /// Secondary slot.
            /// </summary>
            Secondary, 
        }

        /// <summary>
        /// Enumeration of the widget names/ gui element ids.
        /// </summary>
        private enum WidgetNames
        {
            /// <summary>
            /// The inventory root/ main window.
            /// </summary>
            _Inventory, 

            /// <summary>
            /// The inventory ok button.
            /// </summary>
            _InvOk, 

            /// <summary>
            /// The list of inventory items.
            /// </summary>
            _InvList, 

            /// <summary>
            /// The widget to display the left hand equipped weapon.
            /// </summary>
            _InvEquipL, 

            /// <summary>
            /// The widget to display the right hand equipped weapon.
            /// </summary>
            _InvEquipR, 

            /// <summary>
            /// The widget to display the left hand equipped device.
            /// </summary>
            _InvEquipDevL, 

            /// <summary>
            /// The widget to display the right hand equipped device.
            /// </summary>
            _InvEquipDevR, 

            /// <summary>
            /// The widget to display the currently worn armor.
            /// </summary>
            _InvArmor, 

            /// <summary>
            /// The gfx under the player right and left item (the "player-pose" gfx).
            /// </summary>
            _InvEquipImage, 

            /// <summary>
            /// The hint below left weapon (hint for using the mouse to equip).
            /// </summary>
            _InvEquipPrimaryHint, 

            /// <summary>
            /// The hint below right weapon (hint for using the mouse to equip a secondary weapon).
            /// </summary>
            _InvEquipSecondaryHint, 

            /// <summary>
            /// The arrow of the left weapon (hint for using the mouse to equip).
            /// </summary>
            _InvEquipPrimaryArrow, 

            /// <summary>
            /// The arrow of the right weapon (hint for using the mouse to equip a secondary weapon).
            /// </summary>
            _InvEquipSecondaryArrow, 

            /// <summary>
            /// The combine ok button.
            /// </summary>
            _InvCombineOk, 

            /// <summary>
            /// The combine clear button (abort combining)..
            /// </summary>
            _InvCombineClear, 

            /// <summary>
            /// The combine 1 icon.
            /// </summary>
            _InvCombine1, 

            /// <summary>
            /// The combine 1 red x.
            /// </summary>
            _InvCombine1RedX, 

            /// <summary>
            /// The combine 2 icon.
            /// </summary>
            _InvCombine2, 

            /// <summary>
            /// The combine 2 red x.
            /// </summary>
            _InvCombine2RedX, 

            /// <summary>
            /// The use action button.
            /// </summary>
            _InvUse, 

            /// <summary>
            /// The equip action button.
            /// </summary>
            _InvEquip,

            /// <summary>
            /// The inspect action button.
            /// </summary>
            _InvInspect,

            /// <summary>
            /// The item info image widget.
            /// </summary>
            _InvObjInfo,

            /// <summary>
            /// The weapon switching button.
            /// </summary>
            _InvSwitch,

            /// <summary>
            /// The device switching button.
            /// </summary>
            _InvSwitchDev,

            /// <summary>
            /// The filter selection left button.
            /// </summary>
            _InvFilterLeft,

            /// <summary>
            /// The filter selection right button.
            /// </summary>
            _InvFilterRight,

            /// <summary>
            /// The filter selection text label.
            /// </summary>
            _InvFilterText,

            /// <summary>
            /// The money text label.
            /// </summary>
            _InvMoneyText,

            /// <summary>
            /// The xp text label.
            /// </summary>
            _InvXPText,
        }

        #endregion

        #region Constants and Fields

        /// <summary>
        /// The id of the inventory screen layout.
        /// </summary>
        private const string mInventoryLayoutToken = "RES_LAYOUT_INVENTORY";

        /// <summary>
        /// The redx image.
        /// </summary>
        private const string mRedXResourceToken = "RES_BITMAP2D_REDX";

        /// <summary>
        /// The mFilterString.
        /// </summary>
        private const string mFilterString = "TXTSYSTEM_INV_FILTER_";

        /// <summary>
        /// The gui manager.
        /// </summary>
        private Phase.NET.GUI.GUIManager mGuiManagerReference;

        /// <summary>
        /// The figur reference.
        /// </summary>
        private AdvObjectFigur mFigurReference;

        /// <summary>
        /// The widgets.
        /// </summary>
        private readonly Dictionary<WidgetNames, Widget> mWidgets = new Dictionary<WidgetNames, Widget>();

        /// <summary>
        /// The is active.
        /// </summary>
        private bool mIsActive;

        /// <summary>
        /// The input state.
        /// </summary>
        private State mState;

        /// <summary>
        /// The filter mode.
        /// </summary>
        private ContainerFilterInventoryTab mFilterMode;

        /// <summary>
        /// The combine index.
        /// </summary>
        private int mCombineIndex = -1;

        /// <summary>
        /// The combine world item.
        /// </summary>
        private AdvObjectItem mCombineWorldItem;

        /// <summary>
        /// The active mouse widget equip selectino.
        /// </summary>
        private WidgetNames mActiveMouseEquipSelection;

        /// <summary>
        /// The gui equip hovering alpha animation.
        /// </summary>
        private AnimatableFloatProperty mGuiAlphaAnimatableFloat;

        /// <summary>
        /// The mar animation sequence.
        /// </summary>
        private EffectSequence mGuiAlphaAnimationSequence;

        /// <summary>
        /// The mar item list x pos animation.
        /// </summary>
        private AnimatableFloatProperty mGuiXPosAnimatableFloat;

        /// <summary>
        /// The mar combine fail animation.
        /// </summary>
        private AnimatableFloatProperty mCombineFailAlphaAnimatableFloat;

        /// <summary>
        /// The mar combine fail sequence.
        /// </summary>
        private EffectSequence mCombineFailSequence;

        /// <summary>
        /// The mar combine selection animation.
        /// </summary>
        private AnimatableFloat mCombineSelectionAlphaAnimatableFloat;

        /// <summary>
        /// The mar combine selection sequence.
        /// </summary>
        private EffectSequence mCombineSelectionSequence;

        /// <summary>
        /// The mar combine success animation.
        /// </summary>
        private AnimatableFloatProperty mCombineSuccessAlphaAnimatableFloat;

        /// <summary>
        /// The mar combine success sequence.
        /// </summary>
        private EffectSequence mCombineSuccessSequence;

        /// <summary>
        /// The mar combine action.
        /// </summary>
        private AdvSysComExecCombineActionCombine mCombineAction;

        /// <summary>
        /// The mar current show item.
        /// </summary>
        private AdvObjectItem mCurrentShowItem;

        /// <summary>
        /// The mar current show bitmap.
        /// </summary>
        private IDrawableBitmap2D mCurrentShowBitmap;

		/// <summary>
		/// The mar current show fx.
		/// </summary>
		private Effect mCurrentShowFX;

        #endregion

        #region Properties

        /// <summary>
        /// Gets VisualContext.
        /// </summary>
        public VisualManagerContextXNA2D VisualContext
        {
            get
            {
                return (VisualManagerContextXNA2D)base.VisualContext;
            }
        }

        /// <summary>
        /// Gets the inventory list.
        /// </summary>
        private ListBox InventoryList
        {
            get
            {
                // Throws KeyNotFoundException if the layout had no _InvList widget, and yields
                // null if that widget is not a ListBox.
                return mWidgets[WidgetNames._InvList] as ListBox;
            }
        }

        /// <summary>
        /// Gets or sets the command xpos.
        /// </summary>
        public float XPos
        {
            // Referenced by the name "XPos" in mGuiXPosAnimatableFloat, which the combine-fail
            // shake animates. Renaming this property breaks that binding.
            get
            {
                Widget w = mWidgets[WidgetNames._Inventory];
                if (w != null)
                {
                    return w.X;
                }
                return 0;
            }
            set
            {
                var w = mWidgets[WidgetNames._Inventory];
                if (w != null)
                {
                    w.X = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the combine icon alpha.
        /// </summary>
        public float CombineIconAlpha
        {
            get
            {
                // Referenced by the name "CombineIconAlpha". The setter drives both combine icons,
                // and the getter reads only the first. The success effect fades it to 0, and
                // ComboEffect_DoneEvent sets it back to 1.
                return mWidgets[WidgetNames._InvCombine1].Alpha;
            }
            set
            {
                mWidgets[WidgetNames._InvCombine1].Alpha = value;
                mWidgets[WidgetNames._InvCombine2].Alpha = value;
            }
        }

        /// <summary>
        /// Gets or sets the combine fail gfx alpha.
        /// </summary>
        public float CombineFailGfxAlpha
        {
            get
            {
                // Referenced by the name "CombineFailGfxAlpha". Both red X images always share one
                // alpha.
                return mWidgets[WidgetNames._InvCombine2RedX].Alpha;
            }
            set
            {
                mWidgets[WidgetNames._InvCombine1RedX].Alpha = value;
                mWidgets[WidgetNames._InvCombine2RedX].Alpha = value;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Reflects Show and Hide, not the current visibility of any single widget.
                return mIsActive;
            }
        }

        /// <summary>
        /// Gets or sets the equip hint alpha.
        /// </summary>
        public float EquipWeaponAlpha
        {
            get
            {
                // Referenced by the name "EquipWeaponAlpha". All four hint and arrow widgets share
                // one alpha, which is read from the primary arrow.
                if (mWidgets[WidgetNames._InvEquipPrimaryArrow] != null)
                {
                    return mWidgets[WidgetNames._InvEquipPrimaryArrow].Alpha;
                }

                return 0;
            }
            set
            {
                if (mWidgets[WidgetNames._InvEquipPrimaryArrow] != null)
                {
                    mWidgets[WidgetNames._InvEquipPrimaryHint].Alpha = value;
                    mWidgets[WidgetNames._InvEquipSecondaryHint].Alpha = value;
                    mWidgets[WidgetNames._InvEquipSecondaryArrow].Alpha = value;
                    mWidgets[WidgetNames._InvEquipPrimaryArrow].Alpha = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the input state.
        /// </summary>
        private State InputState
        {
            get
            {
                return mState;
            }
            set
            {
                // Setting the current state does nothing. Otherwise the leaving step for the old
                // state runs first, then the entering step for the new one.
                if (mState == value)
                {
                    return;
                }

                // Do leaving operations.
                switch (mState)
                {
                    case State.InWeaponEquip:
                        ItemList_EndEquipWeapon();
                        break;
                    case State.InCombine:
                    case State.InWorldCombine:
                        // Leaving a combine drops the first item, the world item and both combine
                        // icons. The filter arrows disabled on entry are enabled again.
                        CombineClear();
                        mWidgets[WidgetNames._InvFilterLeft].Enabled = true;
                        mWidgets[WidgetNames._InvFilterRight].Enabled = true;
                        break;
                }

                // Now use it :D
                mState = value;

                if (mWidgets[WidgetNames._Inventory] != null)
                {
                    switch (mState)
                    {
                        case State.InCombine:
                        case State.InWorldCombine:
                            mWidgets[WidgetNames._Inventory].Text =
                                mFigurReference.ObjectMgrReference.AdvWorldRef.VisDefaultContextRef.TexidMgr.GetTextForToken("MENU_INVENTORY_COMBINING");
                            ItemList_UpdateItemStatus();
                            mWidgets[WidgetNames._InvFilterLeft].Enabled = false;
                            mWidgets[WidgetNames._InvFilterRight].Enabled = false;
                            // Combining always works on the unfiltered list, so the filter is
                            // forced to All and its arrows stay disabled until the state is left.
                            // Setting the filter rebuilds a visible list, so mCombineIndex must be
                            // a position in the All list.
                            FilterMode = ContainerFilterInventoryTab.All;
                            break;
                        case State.InWeaponEquip:
                            mWidgets[WidgetNames._Inventory].Text =
                                mFigurReference.ObjectMgrReference.AdvWorldRef.VisDefaultContextRef.TexidMgr.GetTextForToken("MENU_INVENTORY_EQUIPPING");
                            break;
                        case State.Normal:
                            mWidgets[WidgetNames._Inventory].Text =
                                mFigurReference.ObjectMgrReference.AdvWorldRef.VisDefaultContextRef.TexidMgr.GetTextForToken("MENU_INVENTORY_NORMAL");
                            break;
                    }
                }

                (mWidgets[WidgetNames._InvList] as ListBox).NeedRedraw = true;
                // Runs after mState has changed. The calls made during the leaving step still saw
                // the old state, and this pass brings the buttons and item states in line.
                UpdateButtonStates();
                ItemList_UpdateItemStatus();
            }
        }

        /// <summary>
        /// Gets or sets the filter mode.
        /// </summary>
        private ContainerFilterInventoryTab FilterMode
		{
			get
			{
			    return mFilterMode;
			}
		    set
			{
			    // The text token is built from the upper-cased enum name. For example, Key gives
			    // "TXTSYSTEM_INV_FILTER_KEY", so renaming a filter member changes the token it
			    // needs.
			    mFilterMode = value;

			    // Update text translation
                string filterTextToken = mFilterString + value.ToString().ToUpper();

			    (mWidgets[WidgetNames._InvFilterText] as Label).Text =
			        VisualContext.TexidMgr.GetTextForToken(filterTextToken);

                // Rebuilds the list even when the value is unchanged. While the screen is hidden,
                // the rebuild returns at once.
                NotifyInventoryItemAddedOrRemoved(false, null);
            }
		}

        #endregion

        #region Ctors and Dtors
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObjectFigurInventoryScreen2D"/> class.
        /// </summary>
        /// <param name="_visualcontext">
        /// The _visual context.
        /// </param>
        /// <param name="_objmgrref">
        /// The _objmgr ref.
        /// </param>
        public VisualTypeObjectFigurInventoryScreen2D(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            // Init member vars.
            mObjectType = TypeObjectType.VisualFigurInventoryScreen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObjectFigurInventoryScreen2D"/> class.
        /// </summary>
        /// <param name="_obj">
        /// The _obj.
        /// </param>
        public VisualTypeObjectFigurInventoryScreen2D(VisualTypeObjectFigurInventoryScreen2D _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurInventoryScreen;
        }

        /// <summary>
        /// The copy me.
        /// </summary>
        /// <returns>
        /// The ObneZa.AdvSys.ObjectBase.
        /// </returns>
        public override ObjectBase CopyMe()
        {
            var r = new VisualTypeObjectFigurInventoryScreen2D(this);
            return r;
        }
        #endregion

        /// <summary>
        /// The initialize.
        /// </summary>
        /// <param name="_refobj">
        /// The _refobj.
        /// </param>
        /// <param name="_referencetoken">
        /// The _referencetoken.
        /// </param>
        /// <exception cref="Exception">
        /// </exception>
        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // A second Initialize only logs and changes nothing.
            if (this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurInventoryScreen.Initialize(): already initialized. ");
                return;
            }

            // Only figures own an inventory; any other reference object is rejected before
            // anything is registered.
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }

            // Assing parameters.
            mFigurReference = (AdvObjectFigur)_refobj;

            // Register for object events
            mFigurReference.ToggleInventoryEvent += mFigurReference_ToggleInventoryEvent;
            mFigurReference.StartWorldCombineEvent += mFigurReference_StartWorldCombineEvent;
            // Remove unsubscribes each of these handlers, so the two lists must stay in step.
            mFigurReference.Container.InventoryChangedEvent += Container_ContainerChangedEvent;
            mFigurReference.mEquipment.SwitchedWeaponEvent += Player_SwitchedWeaponEvent;
            mFigurReference.mEquipment.SwitchedArmorEvent += Player_SwitchedArmorEvent;
            mFigurReference.mEquipment.SwitchedSkillEvent += Player_SwitchedSkillEvent;
            mFigurReference.GotExperienceEvent += mFigurReference_GotExperienceEvent;
            mFigurReference.GotMoneyEvent += mFigurReference_GotMoneyEvent;

            // Initialize values                    
            mGuiManagerReference = VisualContext.GuiManager;
            
			// Init the Vis-Obj
			base.Initialize(_refobj, _referencetoken);

			// Load the gui.
			Widget widgetTmp = mGuiManagerReference.LoadMyGUILayout(VisualContext.ResMan.ModifyPath(VisualContext.ResMan.GetResourceFilepath(mInventoryLayoutToken)));
			// If the layout fails to load, Remove undoes the subscriptions made above and the
			// object is marked for deletion. mInitialized stays false, so RenderGfx does nothing.
			if (widgetTmp == null)
			{
			    Remove();
			    mDeleteme = true;
			    return;
			}

            // Widgets missing from the layout are reported and skipped. Any later mWidgets lookup
            // of such a name throws KeyNotFoundException.
            foreach (WidgetNames id in Enum.GetValues(typeof(WidgetNames)))
            {
                // Looks up each widget by its enum member name, for example "_InvOk", so the enum
                // and the layout must use the same names.
                var w = widgetTmp.FindWidget(id.ToString());

                if (w == null)
                {
                    System.Windows.Forms.MessageBox.Show("GUI data out of date. Update enumdata and copy stuff.");
                    continue;
                }

                mWidgets[id] = w;
            }

			// Register for widget events.
            mWidgets[WidgetNames._InvOk].Activated += OkButton_EventMouseButtonClick;
            mWidgets[WidgetNames._InvCombineOk].Activated += CombineOkButton_EventMouseButtonClick;
            mWidgets[WidgetNames._InvCombineClear].Activated += CombineClearButton_EventMouseButtonClick;
			mWidgets[WidgetNames._InvUse].Activated += UseButton_EventMouseButtonClick;
			mWidgets[WidgetNames._InvEquip].Activated += EquipButton_EventMouseButtonClick;
			mWidgets[WidgetNames._InvInspect].Activated += InspectButton_EventMouseButtonClick;
		    mWidgets[WidgetNames._InvSwitch].Activated += SwitchWeaponButton_Click;
		    mWidgets[WidgetNames._InvSwitchDev].Activated += SwitchDeviceButton_Click;
		    mWidgets[WidgetNames._InvFilterLeft].Activated += FilterLeftButton_Click;
		    mWidgets[WidgetNames._InvFilterRight].Activated += FilterRightButton_Click;

		    // All five equipment slots share one handler, which tells them apart by the sender.
		    mWidgets[WidgetNames._InvEquipL].Activated += EquippedItem_Click;
			mWidgets[WidgetNames._InvEquipDevR].Activated += EquippedItem_Click;
		    mWidgets[WidgetNames._InvEquipDevL].Activated += EquippedItem_Click;
		    mWidgets[WidgetNames._InvEquipR].Activated += EquippedItem_Click;
		    mWidgets[WidgetNames._InvArmor].Activated += EquippedItem_Click;

            (mWidgets[WidgetNames._InvEquipImage] as StaticImage).Image = VisualContext.ResMan.GetBitmap2D("RES_GUI_INVENTORY_FIGUR");
            // The info image stays transparent until RenderGfx shows a weapon or armor info
            // bitmap.
            mWidgets[WidgetNames._InvObjInfo].Alpha = 0f;

            (mWidgets[WidgetNames._InvFilterText] as Label).Align = FontAlign.Center;

            // Init item list.
            ListBox inventoryList = (ListBox)mWidgets[WidgetNames._InvList];
            inventoryList.ItemSelected += inventoryList_EventMouseItemActivate;

            // Set button fixed text.
		    mWidgets[WidgetNames._InvUse].Text = VisualContext.TexidMgr.GetTextForToken("TXTSYSTEM_INV_BUTTON_USE");
		    mWidgets[WidgetNames._InvEquip].Text = VisualContext.TexidMgr.GetTextForToken("TXTSYSTEM_INV_BUTTON_EQUIP");
		    mWidgets[WidgetNames._InvCombineOk].Text = VisualContext.TexidMgr.GetTextForToken("TXTSYSTEM_INV_BUTTON_COMBINE");
		    mWidgets[WidgetNames._InvInspect].Text = VisualContext.TexidMgr.GetTextForToken("TXTSYSTEM_INV_BUTTON_INSPECT");

            // Init xp & money stuff.
            mWidgets[WidgetNames._InvXPText].Text = VisualContext.TexidMgr.GetTextForToken("TXTREF_TITLE_SYRATRON") + ": " +
                                                    mFigurReference.mExperienceValue.ToString();
            mWidgets[WidgetNames._InvXPText].Font = VisualContext.TextMgr.GetFont(TextManager.FontType.GUI);
            mWidgets[WidgetNames._InvMoneyText].Text = VisualContext.TexidMgr.GetTextForToken("TXTREF_TITLE_MONEY") + ": " + 
                                                       mFigurReference.mMoneyValue.ToString();
            mWidgets[WidgetNames._InvMoneyText].Font = VisualContext.TextMgr.GetFont(TextManager.FontType.GUI);

			// Init indentificiation red x
			var redx = VisualContext.ResMan.GetBitmap2D(VisualTypeObjectFigurInventoryScreen2D.mRedXResourceToken);
			var xTmp = mWidgets[WidgetNames._InvCombine2RedX] as StaticImage;
			xTmp.Alpha = 0;
            xTmp.Image = redx;
			xTmp = mWidgets[WidgetNames._InvCombine1RedX] as StaticImage;
			xTmp.Alpha = 0;
			xTmp.Image = redx;

            // Init weapon equip highlight stuff.
            this.EquipWeaponAlpha = 0f;

            // Create animatables.
            this.mGuiAlphaAnimatableFloat = new AnimatableFloatProperty(this, "EquipWeaponAlpha");
            this.mGuiXPosAnimatableFloat = new AnimatableFloatProperty(this, "XPos");
            this.mCombineFailAlphaAnimatableFloat = new AnimatableFloatProperty(this, "CombineFailGfxAlpha");
            this.mCombineSuccessAlphaAnimatableFloat = new AnimatableFloatProperty(this, "CombineIconAlpha");
            // A plain value not bound to any widget property. Its oscillating sequence is queued
            // here and stopped only in Remove.
            this.mCombineSelectionAlphaAnimatableFloat = new AnimatableFloat(0f);

            // Create the combination selection effect.
            FloatOscillatorAnim combinationSeleOsc = new FloatOscillatorAnim(0f, 0f, 0.5f, 0.2f, 0.7f, eFloatOscillator.Triangle);
            combinationSeleOsc.Target = mCombineSelectionAlphaAnimatableFloat;
            mCombineSelectionSequence = new EffectSequence();
            mCombineSelectionSequence.IsGuiEffect = true;
            mCombineSelectionSequence.AddEffect(combinationSeleOsc);
            VisualContext.Director.QueueEffect(mCombineSelectionSequence, "CombineSelectionSequence");
            
			// Set Gamestate and stuff.
			InputState = State.Normal;

            // Equip initial weapon/ skill.
            Player_SwitchedWeaponEvent(null, mFigurReference.mEquipment.GetEquippedWaffePrimary(), ObneZa.AdvSys.AdvEquipment.WaffeAccess.Primary);
            // The switch handlers are called directly, with a null old item, to fill the slot
            // widgets with the current equipment. Their list rebuild returns early because the
            // screen is still hidden.
            Player_SwitchedWeaponEvent(null, mFigurReference.mEquipment.GetEquippedWaffeSecondary(), ObneZa.AdvSys.AdvEquipment.WaffeAccess.Secondary);

            Player_SwitchedSkillEvent(null, mFigurReference.mEquipment.GetEquippedSKill(ObneZa.AdvSys.AdvEquipment.SkillAccess.Primary), ObneZa.AdvSys.AdvEquipment.SkillAccess.Primary);
            Player_SwitchedSkillEvent(null, mFigurReference.mEquipment.GetEquippedSKill(ObneZa.AdvSys.AdvEquipment.SkillAccess.Secondary), ObneZa.AdvSys.AdvEquipment.SkillAccess.Secondary);

            Player_SwitchedArmorEvent(mFigurReference.mEquipment.GetEquippedRustung());

            // Init the screen state.
            Show();
            // Show followed by Hide leaves every widget built, hidden and disabled, with the root
            // removed from the GUI manager. It also ends with interactions allowed and the screen
            // pause off, whatever they were before.
            Hide();

            // Set initialized state.
			mInitialized = true;
		}

		/// <summary>
        /// The remove.
        /// </summary>
        public override void Remove()
		{
            // Hide us first.
		    Hide();

            // The effects
            if (mGuiAlphaAnimationSequence != null)
            {
                // Hide has already run above while the widgets still existed, since it needs them.
                mGuiAlphaAnimationSequence.StopAndRemove();
            }

            if (mCombineFailSequence != null)
            {
                mCombineFailSequence.StopAndRemove();
            }

            if (mCombineSuccessSequence != null)
            {
                mCombineSuccessSequence.StopAndRemove();
            }

            if (mCombineSelectionSequence != null)
            {
                mCombineSelectionSequence.StopAndRemove();
            }

            // All four sequences are stopped and forgotten together, so later restarts never stop
            // a removed effect.
            mCombineSelectionSequence = mCombineSuccessSequence = mCombineFailSequence = mGuiAlphaAnimationSequence = null;

            // Remove the gui stuff.
            if (mWidgets.ContainsKey(WidgetNames._Inventory))
            {
                // After a failed layout load no root widget was stored, so there is nothing to
                // remove.
                mGuiManagerReference.Remove(mWidgets[WidgetNames._Inventory]);
            }

            // From here on every widget lookup throws KeyNotFoundException until Initialize runs
            // again.
            mWidgets.Clear();
            
            // Unregister for events.
			mFigurReference.Container.InventoryChangedEvent -= Container_ContainerChangedEvent;
			mFigurReference.ToggleInventoryEvent -= mFigurReference_ToggleInventoryEvent;
            mFigurReference.StartWorldCombineEvent -= mFigurReference_StartWorldCombineEvent; 
            mFigurReference.mEquipment.SwitchedArmorEvent -= Player_SwitchedArmorEvent;
            mFigurReference.mEquipment.SwitchedWeaponEvent -= Player_SwitchedWeaponEvent;
            mFigurReference.mEquipment.SwitchedSkillEvent -= Player_SwitchedSkillEvent;
            mFigurReference.GotExperienceEvent -= mFigurReference_GotExperienceEvent;
            mFigurReference.GotMoneyEvent -= mFigurReference_GotMoneyEvent;

            // Only remove shared/ root part.
            base.Remove();

            // Set our work done.
            mInitialized = false;
        }

        /// <summary>
        /// The show.
        /// </summary>
        public void Show()
        {
            // The journal, quest log and map are closed first, so this is the only open screen.
            mFigurReference.ToggleJournal(false);
            mFigurReference.ToggleQuestLog(false);
            mFigurReference.ToggleUMap(false);

            // Reset filter mode.
            FilterMode = ContainerFilterInventoryTab.All;

			// Activate all widgets
			foreach (var it in mWidgets.Values)
			{
				// The combine icons are left out; SetWidgetToItemTexture shows them only while
				// they hold an item.
				if (it != mWidgets[WidgetNames._InvCombine1] && 
                    it != mWidgets[WidgetNames._InvCombine2])
				{
					it.Visible = true;
					it.Enabled = true;
				}
			}
			// Must be set before the list rebuild below, which returns early while inactive. For
			// the same reason, the filter reset above does not rebuild when the screen was hidden.
			mIsActive = true;

            // Add to manager.
            VisualContext.GuiManager.Add(mWidgets[WidgetNames._Inventory]);

            // Update in appropriate form.
			NotifyInventoryItemAddedOrRemoved(true, null);
			UpdateButtonStates();

		    // Undone by Hide: interactions are allowed again there and the screen pause is
		    // switched off.
		    mFigurReference.InteractionsAllowed = false;

		    ReferenceObject.ObjectMgrReference.AdvWorldRef.GUIScreenPause = true;
		}

        /// <summary>
        /// The hide.
        /// </summary>
        public void Hide()
        {
            // Hiding an already hidden screen does nothing, including leaving the interaction and
            // pause flags alone.
            if (!mIsActive)
            {
                return;
            }
            
			// Deactivate all widgets
            foreach (var it in mWidgets.Values)
			{
                it.Visible = false;
				it.Enabled = false;
			}
			mIsActive = false;
            VisualContext.GuiManager.Remove(mWidgets[WidgetNames._Inventory]);

            // Reset current show data.
            FadeOutItemDescription(true);
            // Cleared so that RenderGfx builds the info image again after the next Show.
            mCurrentShowItem = null;
            
            // Potential effects.
            if (mCombineSuccessSequence != null)
            {
                mCombineSuccessSequence.StopAndRemove();
                mCombineSuccessSequence = null;
            }

			// Leaves any combine or equip state, which also clears the combine selection.
			InputState = State.Normal;

            mFigurReference.InteractionsAllowed = true;

            ReferenceObject.ObjectMgrReference.AdvWorldRef.GUIScreenPause = false;
        }

        /// <summary>
        /// The figur reference_ toggle inventory event.
        /// </summary>
        /// <param name="_show">
        /// The _show.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool mFigurReference_ToggleInventoryEvent(bool? _show)
        {
            // A null argument toggles. The return value is the visibility before the call.
            bool oldState = mIsActive;

            if (_show == null)
            {
                this.Toggle();
            }
            else if (_show.Value)
            {
                this.Show();
            }
            else
            {
                this.Hide();
            }

            return oldState;
        }

        /// <summary>
        /// The figur reference_ start world combine event.
        /// </summary>
        /// <param name="_obj">
        /// The _obj.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool mFigurReference_StartWorldCombineEvent(AdvObject _obj)
        {
            this.StartCombineWithWorldObject(_obj);

            // Always reports false to the figure.
            return false;
        }

        /// <summary>
        /// The toggle.
        /// </summary>
        public void Toggle()
        {
            if (mIsActive)
            {
                Hide();
                return;
            }

            Show();
        }

        /// <summary>
        /// Gets whether an action is in progress that can be canceled.
        /// </summary>
        public bool HasCancelableAction()
        {
            return !(InputState == State.Normal);
        }

        /// <summary>
        /// Cancels the combine operation.
        /// </summary>
        public void CancelCurrentAction()
        {
            // A world combine opened the screen only for that combine, so cancelling it closes the
            // screen. Hide already resets the state, which makes the next line a no-op in that
            // case.
            if (InputState == State.InWorldCombine)
            {
                this.Hide();
            }

            InputState = State.Normal;
        }

        /// <summary>
        /// The notify that the player has picked up or missplaced an inventory item.
        /// </summary>
        /// <param name="_added">
        /// Indicates that an item has been added to our inventory.
        /// </param>
        /// <param name="_obj">
        /// The item that has been added to our inventory.
        /// </param>
        public void NotifyInventoryItemAddedOrRemoved(bool _added, ObjectBase _obj)
		{
			// ignore add command, if not yet rendered
			if (!IsVisible)
			{
				// Both parameters are ignored; the list is always rebuilt completely from the
				// container.
				return;
			}

			// Remove the list box items.
            ListBox inventoryList = (ListBox)mWidgets[WidgetNames._InvList];

			// Save list item data before clearing.
            object listItemData = null;
            // The selection is remembered by its Tag object because the rebuild creates new list
            // items. It is restored later by reference identity.
            if (inventoryList.SelectedItem != null)
            {
                listItemData = ((ListBoxItem)inventoryList.SelectedItem).Tag;
		    }

			// Update objects
			ListBoxItem itemToSelect = null;
			inventoryList.RemoveAllItems();

		    // The manager must be an AdvObjectManager. The container query already filters by tab,
		    // and checkItemMatchFilter applies the tab rules again to each entry.
		    foreach (AdvObject it in (mFigurReference.ObjectMgrReference as AdvObjectManager).GetFilteredObjectListFromContainerInvTab(mFigurReference.Container, FilterMode))
			{
				if (it is AdvObjectItem)
				{
					var item = (AdvObjectItem)it;

					// Evaluate filter mode.
				    if (!checkItemMatchFilter(item))
				    {
				        continue;
				    }

                    // Create a new list item.
                    var listItem = new ListBoxItem
					{
						Tag = it, 
                        GfxIcon = VisualContext.ResMan.GetBitmap2D(ResolveItemIconResource(it as AdvObjectItem))
					};

					// Reference comparison with the item that was selected before the rebuild.
					if (it == listItemData)
					{
						itemToSelect = listItem;
					}

                    // Check if item is currently equipped.
                    // Create item text.
                    if (it == mFigurReference.mEquipment.GetEquippedWaffePrimary() || 
                        it == mFigurReference.mEquipment.GetEquippedWaffeSecondary() || 
                        it == mFigurReference.mEquipment.GetEquippedRustung())
                    {
                        // Marks an equipped primary weapon, secondary weapon or armor. Equipped
                        // skill devices get no marker. Example: an equipped stack of three reads "
                        // -> " + description + " x3".
                        listItem.Text = " -> ";
                    }
                    else
                    {
                        listItem.Text = "";
                    }

			        listItem.Text += VisualContext.TexidMgr.GetTextForToken(item.GetShortDescription());

			        // The count is shown only for stackable items with more than one in the stack.
			        if (item.GetStack().CheckIsStackable() && item.GetStack().StackCount > 1)
                    {
				        listItem.Text += " x" + item.GetStack().StackCount;
                    }

					inventoryList.AddItem(listItem);
				}
			}

			// Select last selected Item.
			if (inventoryList.Items.Count > 0)
			{
				// The first entry is the default. It is replaced by the previously selected item
				// when that item is still listed.
				inventoryList.SelectedIndex = 0;
			}

			if (itemToSelect != null)
			{
				inventoryList.SelectedItem = itemToSelect;
			}

			UpdateButtonStates();
			ItemList_UpdateItemStatus();
		}

		/// <summary>
		/// Checks if the filter mode permits display of this item.
		/// </summary>
		/// <param name="_item">The item to check.</param>
		/// <returns>TRUE if the item should be displayed, FALSE if not.</returns>
		private bool checkItemMatchFilter(AdvObjectItem _item)
		{
			// An item can match several tabs; for example, an item that is both equipable and
			// usable shows under WeaponArmorAmmo and under Health.
			switch (FilterMode)
			{
				case ContainerFilterInventoryTab.All: return true;
				case ContainerFilterInventoryTab.Key: return _item is AdvObjectItemKey;
				case ContainerFilterInventoryTab.WeaponArmorAmmo: return _item.IsEquipable() || (_item is AdvObjectItemAmmunition);
				case ContainerFilterInventoryTab.Health: return _item.IsUsable();
				// Other is exactly what none of the Key, WeaponArmorAmmo and Health tabs shows.
				case ContainerFilterInventoryTab.Other:
					return !(_item is AdvObjectItemKey || _item.IsEquipable() || _item.IsUsable() || (_item is AdvObjectItemAmmunition));
				// A filter value without a case here shows no items.
				default: return false;
			}
		}

        /// <summary>
        /// The _ ok button_ event mouse button click.
        /// </summary>
        /// <param name="_data">
        /// The _data.
        /// </param>
        private void OkButton_EventMouseButtonClick(ActivatedEventData _data)
        {
            this.Hide();
        }

		/// <summary>
		/// Use button click handler.
		/// </summary>
		/// <param name="_data">
		/// The _data.
		/// </param>
		private void UseButton_EventMouseButtonClick(ActivatedEventData _data)
		{
			this.ItemList_ItemAction();
		}

        /// <summary>
        /// Equip button click handler.
        /// </summary>
        /// <param name="_data">
        /// The _data.
        /// </param>
        private void EquipButton_EventMouseButtonClick(ActivatedEventData _data)
        {
            this.ItemList_HandleEquip();
        }

        /// <summary>
        /// Inspect button click handler.
        /// </summary>
        /// <param name="_data">
        /// The _data.
        /// </param>
        private void InspectButton_EventMouseButtonClick(ActivatedEventData _data)
        {
            this.ShowItemInformation();
        }

        /// <summary>
        /// Switch weapon button click handler.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void SwitchWeaponButton_Click(ActivatedEventData _args)
        {
            // Queue a combat action to switch weapon.
            AdvSysComExecSwitchEquippedWeapon ce = new AdvSysComExecSwitchEquippedWeapon(mFigurReference);
            mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(ce);
        }

        /// <summary>
        /// Switch device button click handler.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void SwitchDeviceButton_Click(ActivatedEventData _args)
        {
            // Queue a combat action to switch device.
            AdvSysComExecSwitchEquippedSkill ce = new AdvSysComExecSwitchEquippedSkill(mFigurReference);
            mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(ce);
        }

        /// <summary>
        /// The filter left button_ click.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void FilterLeftButton_Click(ActivatedEventData _args)
        {
            // Decerement filter.
            int filterIndex = (int)FilterMode;
            // Steps left with wraparound, assuming the filter values run from 0 to count - 1. With
            // five values, going left from 0 gives 4, and going right from 4 gives 0.
            filterIndex--;
            if (filterIndex < 0)
            {
                filterIndex = Enum.GetValues(typeof(ContainerFilterInventoryTab)).Length - 1;
            }
            this.FilterMode = (ContainerFilterInventoryTab)filterIndex;
        }

        /// <summary>
        /// The filter right button_ click.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void FilterRightButton_Click(ActivatedEventData _args)
        {
            int filterIndex = (int)FilterMode;
            filterIndex++;
            if (filterIndex > Enum.GetValues(typeof(ContainerFilterInventoryTab)).Length - 1)
            {
                filterIndex = 0;
            }
            this.FilterMode = (ContainerFilterInventoryTab)filterIndex;
        }

        /// <summary>
        /// The equipped item_ click.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void EquippedItem_Click(ActivatedEventData _args)
        {
            AdvObjectItem equItem = null;

            // The clicked slot is recorded even when it is empty. The weapon and skill switch
            // handlers use it to move the selection to a newly equipped item.
            if (_args.Self == mWidgets[WidgetNames._InvEquipL])
            {
                equItem = mFigurReference.mEquipment.GetEquippedWaffePrimary();
                this.mActiveMouseEquipSelection = WidgetNames._InvEquipL;
            }
            else if (_args.Self == mWidgets[WidgetNames._InvEquipR])
            {
                equItem = mFigurReference.mEquipment.GetEquippedWaffeSecondary();
                this.mActiveMouseEquipSelection = WidgetNames._InvEquipR;
            }
            else if (_args.Self == mWidgets[WidgetNames._InvEquipDevR])
            {
                // The right device slot is the secondary skill and the left one the primary. For
                // weapons, left is primary and right is secondary.
                equItem = mFigurReference.mEquipment.GetEquippedSKill(ObneZa.AdvSys.AdvEquipment.SkillAccess.Secondary);
                this.mActiveMouseEquipSelection = WidgetNames._InvEquipDevR;
            }
            else if (_args.Self == mWidgets[WidgetNames._InvEquipDevL])
            {
                equItem = mFigurReference.mEquipment.GetEquippedSKill(ObneZa.AdvSys.AdvEquipment.SkillAccess.Primary);
                this.mActiveMouseEquipSelection = WidgetNames._InvEquipDevL;
            }
            else if (_args.Self == mWidgets[WidgetNames._InvArmor])
            {
                equItem = mFigurReference.mEquipment.GetEquippedRustung();
                this.mActiveMouseEquipSelection = WidgetNames._InvArmor;
            }

            // An empty slot changes nothing in the list.
            if (equItem == null)
            {
                return;
            }

            ItemList_SelectSpecificItem(equItem);
        }

        /// <summary>
        /// The item list_ select specific item.
        /// </summary>
        /// <param name="_item">
        /// The _item.
        /// </param>
        private void ItemList_SelectSpecificItem(AdvObjectItem _item)
        {
            int previousSel = InventoryList.SelectedIndex;

            // Found by reference to the item. An item that the current filter hides is not in the
            // list, and the selection then stays as it is.
            int entryPos = InventoryList.Items.FindIndex(
                item => item.Tag == _item);

            if (entryPos < 0)
            {
                return;
            }

            InventoryList.SelectedIndex = entryPos;
            // The old index is passed so that a selection not allowed while combining can be
            // rolled back.
            this.ItemList_SelectionChanged(previousSel);
        }

		/// <summary>
		/// The combine ok button_ event mouse button click.
		/// </summary>
		/// <param name="_data">
		/// The _data.
		/// </param>
		private void CombineOkButton_EventMouseButtonClick(ActivatedEventData _data)
		{
            // The same button starts a combine with the selected item in Normal state and carries
            // it out while combining. It does nothing in InWeaponEquip.
            switch (mState)
            {
                case State.InCombine:
                case State.InWorldCombine:
                    CombineExecute();
                    break;

		        case State.Normal:
		            CombineSelectFirst();
		            break;
            }
        }

        /// <summary>
        /// The combine clear button_ event mouse button click.
        /// </summary>
        /// <param name="_args">
        /// The _args.
        /// </param>
        private void CombineClearButton_EventMouseButtonClick(ActivatedEventData _args)
		{
			if (InputState == State.InCombine || InputState == State.InWorldCombine)
			{
				InputState = State.Normal;
			}
		}

        /// <summary>
        /// The handle input event.
        /// </summary>
        /// <param name="_action">
        /// The _action.
        /// </param>
        /// <param name="_subaction">
        /// The _subaction.
        /// </param>
        /// <param name="_event">
        /// The _event.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public bool HandleInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
        {
            // Retrieve inventory listbox.
            ListBox inventoryList = (ListBox)mWidgets[WidgetNames._InvList];

		    // While the screen is closed the list is hidden, and input passes through unconsumed.
		    if (!inventoryList.Visible)
		    {
		        return false;
		    }

		    // We're not interested in up events.
		    if (_subaction == InputSubAction.Released)
		    {
		        // Release events are swallowed without action so that they do not reach the game
		        // while the screen is open.
		        return true;
		    }

            // Stays true unless a state handler gets an action it does not know.
            bool consumedEvent = true;

			switch (InputState)
			{
                case State.Normal:
                    consumedEvent = this.HandleInputEvent_StateNormal(_action, _subaction, inventoryList, consumedEvent);
                    break;
                case State.InWeaponEquip:
                    consumedEvent = this.HandleInputEvent_StateInWeaponEquip(_action, _subaction, inventoryList, consumedEvent);
                    break;
                case State.InCombine:
                case State.InWorldCombine:
                    consumedEvent = this.HandleInputEvent_StateInCombine(_action, _subaction, inventoryList, consumedEvent);
                    break;
			}

            return consumedEvent;
        }

        /// <summary>
        /// The handle input event_ state normal.
        /// </summary>
        /// <param name="_action">
        /// The _action.
        /// </param>
        /// <param name="_subaction">
        /// The _subaction.
        /// </param>
        /// <param name="inventoryList">
        /// The inventory list.
        /// </param>
        /// <param name="consumedEvent">
        /// The consumed event.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool HandleInputEvent_StateNormal(InputAction _action, InputSubAction _subaction, ListBox inventoryList, bool consumedEvent)
        {
            switch (_action)
            {
                case InputAction.MenuUp:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ItemList_SelectPrevious();
                    }
                    break;
                case InputAction.MenuDown:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ItemList_SelectNext();
                    }
                    break;
                case InputAction.MenuSelect:
                    if (_subaction != InputSubAction.Triggered)
                    {
                        break;
                    }
                    // Unlocking comes first. Otherwise the item is used if it can be, and equipped
                    // if it cannot.
                    if (this.ItemList_TryUnlockItem())
                    {
                        break;
                    }
                    if (this.ItemList_CanUseItem())
                    {
                        this.ItemList_UseItem();
                    }
                    else
                    {
                        this.ItemList_HandleEquip();
                    }
                    break;
                // In Normal state, cancel starts a combine with the selected item rather than
                // closing the screen.
                case InputAction.MenuCancel:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.CombineSelectFirst();
                    }
                    break;
                case InputAction.MenuSecondary:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ItemList_HandleEquip();
                    }
                    break;
                // These actions are consumed without effect, so they do not leak to the game.
                case InputAction.MenuAltLeft:
                case InputAction.MenuAltUp:
                case InputAction.MenuAltRight:
                case InputAction.MenuAltDown:
                    break;
                case InputAction.MenuInspect:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ShowItemInformation();
                    }
                    break;
                default:
                    consumedEvent = false;
                    break;
            }

            return consumedEvent;
        }

        /// <summary>
        /// The handle input event_ state in weapon equip.
        /// </summary>
        /// <param name="_action">
        /// The _action.
        /// </param>
        /// <param name="_subaction">
        /// The _subaction.
        /// </param>
        /// <param name="inventoryList">
        /// The inventory list.
        /// </param>
        /// <param name="consumedEvent">
        /// The consumed event.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
		private bool HandleInputEvent_StateInWeaponEquip(InputAction _action, InputSubAction _subaction, ListBox inventoryList, bool consumedEvent)
        {
            switch (_action)
            {
                // Any non-release event leaves the equip state.
                case InputAction.MenuSelect:
                case InputAction.MenuCancel:
                    this.InputState = State.Normal;
                    break;
                // Secondary equips into the primary slot, and Inspect equips into the secondary
                // slot.
                case InputAction.MenuSecondary:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ItemList_ExecuteEquipWeapon(WeaponSlot.Primary);
                    }
                    break;
                case InputAction.MenuInspect:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ItemList_ExecuteEquipWeapon(WeaponSlot.Secondary);
                    }
                    break;
                case InputAction.MenuUp:
                case InputAction.MenuDown:
                case InputAction.MenuAltLeft:
                case InputAction.MenuAltUp:
                case InputAction.MenuAltRight:
                case InputAction.MenuAltDown:
                    break;
                default:
                    consumedEvent = false;
                    break;
            }

            return consumedEvent;
        }

        /// <summary>
        /// The handle input event_ state in combine.
        /// </summary>
        /// <param name="_action">
        /// The _action.
        /// </param>
        /// <param name="_subaction">
        /// The _subaction.
        /// </param>
        /// <param name="inventoryList">
        /// The inventory list.
        /// </param>
        /// <param name="consumedEvent">
        /// The consumed event.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool HandleInputEvent_StateInCombine(InputAction _action, InputSubAction _subaction, ListBox inventoryList, bool consumedEvent)
        {
            switch (_action)
            {
                case InputAction.MenuUp:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        int pos = inventoryList.SelectedIndex;
                        this.ItemList_SelectPrevious();
                        // Keeps stepping until the selection reaches a combinable item other than
                        // the first one, or comes back to where it started. It also stops when no
                        // further step is possible.
                        while (pos != inventoryList.SelectedIndex && (!this.CombineIsSelectedItemCombinable() || this.mCombineIndex == inventoryList.SelectedIndex))
                        {
                            if (!this.ItemList_SelectPrevious())
                            {
                                break;
                            }
                        }

                        this.CombineSelectSecond();
                    }
                    break;
                case InputAction.MenuDown:
                    if (_subaction == InputSubAction.Triggered)
                    {
                        int pos = inventoryList.SelectedIndex;
                        this.ItemList_SelectNext();
                        while (pos != inventoryList.SelectedIndex && (!this.CombineIsSelectedItemCombinable() || this.mCombineIndex == inventoryList.SelectedIndex))
                        {
                            if (!this.ItemList_SelectNext())
                            {
                                break;
                            }
                        }

                        this.CombineSelectSecond();
                    }
                    break;
                // These run on any non-release subaction. A repeated call while the success effect
                // plays is stopped in CombineExecute by the pending mCombineAction.
                case InputAction.MenuPrimary:
                    this.CombineExecute();
                    break;
                case InputAction.MenuSelect:
                case InputAction.MenuCancel:
                    this.CombineExecute();
                    break;
                case InputAction.MenuInspect:

                    // Check triggered state otherwise it becomes triggered 2 times and combination fails.
                    if (_subaction == InputSubAction.Triggered)
                    {
                        this.ShowItemInformation();
                    }
                    break;
                case InputAction.MenuAltLeft:
                case InputAction.MenuAltUp:
                case InputAction.MenuAltRight:
                case InputAction.MenuAltDown:
                case InputAction.MenuSecondary:
                    break;
                default:
                    consumedEvent = false;
                    break;
            }

            return consumedEvent;
        }

        /// <summary>
        /// The combine is selected item combinable.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool CombineIsSelectedItemCombinable()
        {
            var inventoryList = this.InventoryList;

		    if (inventoryList.SelectedIndex != -1)
            {
                var f = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
                if (f != null && f.IsCombinable())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The combine select first.
        /// </summary>
        private void CombineSelectFirst()
        {
            var inventoryList = this.InventoryList;

		    if (inventoryList.SelectedIndex != -1)
            {
                AdvObjectItem obj = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;

                if (obj != null && obj.IsCombinable())
                {
                    // Switching to All rebuilds the list and keeps the same item selected. The
                    // index is then searched in the rebuilt list, so mCombineIndex is a position
                    // in the All list.
                    FilterMode = ContainerFilterInventoryTab.All;

                    foreach (ListBoxItem item in inventoryList.Items)
                    {
                        if (item.Tag == obj)
                        {
                            // mCombineIndex stays valid only while the list is not rebuilt in a
                            // different order.
                            this.mCombineIndex = inventoryList.Items.IndexOf(item);
                            this.InventoryList.SelectedIndex = this.mCombineIndex;
                            break;
                        }
                    }

                    this.SetWidgetToItemTexture(WidgetNames._InvCombine1, obj);
                    InputState = State.InCombine;
                    this.UpdateButtonStates();
                }
                else
                { 
                    // A selected item that cannot be combined plays the fail effect. With nothing
                    // selected, nothing happens.
                    PlayCombineFailEffect();
                }
            }
        }

        /// <summary>
        /// The combine select second.
        /// </summary>
        private void CombineSelectSecond()
        {
            var inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex != -1)
            {
                // Selecting the first item again clears the second icon instead of showing the
                // same item twice.
                if (this.mCombineIndex != inventoryList.SelectedIndex)
                {
                    AdvObjectItem obj = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
                    this.SetWidgetToItemTexture(WidgetNames._InvCombine2, obj);
                }
            else
                {
                    this.SetWidgetToItemTexture(WidgetNames._InvCombine2, null);
                }
            }
        }

        /// <summary>
        /// The combine execute.
        /// </summary>
        private void CombineExecute()
        {
            var inventoryList = this.InventoryList;

		    // The selected entry is always used as the second item.
		    if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            // An inventory combine needs a first item; a world combine takes its first item from
            // mCombineWorldItem instead.
            if (InputState == State.InCombine && this.mCombineIndex == -1)
            {
                return;
            }

            // While a combine waits for its success effect, further calls do nothing, so repeated
            // input cannot queue a second action.
            if (this.mCombineAction != null)
            {
                return;
            }

            AdvObjectItem firstItem;

            if (InputState == State.InCombine)
            {
                firstItem = inventoryList.GetItemDataAt(this.mCombineIndex) as AdvObjectItem;
            }
            else
            {
                firstItem = this.mCombineWorldItem;
            }

            AdvObjectItem secondItem = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            AdvWorld currentWorld = mFigurReference.ObjectMgrReference.AdvWorldRef;

            if (secondItem != null && !secondItem.IsCombinable())
            {
                this.PlayCombineFailEffect();
                currentWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(currentWorld.ComExec,
                    ObneZa.effect.EffectManager.EffectSpecification.CombineTryFailed);
                return;
            }

            // Picking the first item as the second one ends the combine without executing it.
            if (firstItem == secondItem)
            {
                InputState = State.Normal;
                return;
            }

            if (firstItem != null && secondItem != null)
            {
                var cm = currentWorld.CombineMgr;
                var ca = new ObneZa.combineengine.CombineAction(firstItem, secondItem);
                if (!cm.IsPossible(ca))
                {
                    this.PlayCombineFailEffect();
                    currentWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(currentWorld.ComExec, ObneZa.effect.EffectManager.EffectSpecification.CombineTryFailed);
                    return;
                }

                if (cm.IsPossible(ca))
                {
                    // The action is only stored here. It is queued in ComboEffect_DoneEvent once
                    // the success effect has finished.
                    this.mCombineAction = new AdvSysComExecCombineActionCombine(firstItem, secondItem);
                    this.PlayCombineSuccessEffectAndExecute();
                }
            }
        }

        /// <summary>
        /// The combine clear.
        /// </summary>
        private void CombineClear()
        {
            mCombineIndex = -1;
            mCombineWorldItem = null;
            this.SetWidgetToItemTexture(WidgetNames._InvCombine1, null);
            this.SetWidgetToItemTexture(WidgetNames._InvCombine2, null);
            this.UpdateButtonStates();
            this.ItemList_UpdateItemStatus();
        }

        /// <summary>
        /// The update button states.
        /// </summary>
        private void UpdateButtonStates()
        {
            // While combining, the combine button is left as it is so that it can execute, and
            // only clearing is offered besides it.
            if (InputState == State.InCombine || InputState == State.InWorldCombine)
            {
                // Disable all buttons except for "Reset".
                mWidgets[WidgetNames._InvEquip].Enabled = false;
                mWidgets[WidgetNames._InvUse].Enabled = false;
                mWidgets[WidgetNames._InvCombineClear].Enabled = true;
            }
            else
            {
                mWidgets[WidgetNames._InvCombineClear].Enabled = false;
                
                if (this.CombineIsSelectedItemCombinable())
                {
                    mWidgets[WidgetNames._InvCombineOk].Enabled = true;
                }
                else 
                {
                    mWidgets[WidgetNames._InvCombineOk].Enabled = false;
                }

                if (this.ItemList_CanUseItem())
                {
                    mWidgets[WidgetNames._InvUse].Enabled = true;
                }
                else
                {
                    mWidgets[WidgetNames._InvUse].Enabled = false;
                }

                if (this.ItemList_CanEquipItem())
                {
                    mWidgets[WidgetNames._InvEquip].Enabled = true;
                }
                else
                {
                    mWidgets[WidgetNames._InvEquip].Enabled = false;
                }
            }

            // The inspect button follows the selected item in every state.
            if (this.ItemList_CanInspectItem())
            {
                mWidgets[WidgetNames._InvInspect].Enabled = true;
            }
            else
            {
                mWidgets[WidgetNames._InvInspect].Enabled = false;
            }
        }

        /// <summary>
        /// The show item information.
        /// </summary>
        private void ShowItemInformation()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item == null)
            {
                return;
            }

            // The command is issued for the world's current player, not for mFigurReference.
            AdvSysComExecObjectShowObjectInformation ci =
                new AdvSysComExecObjectShowObjectInformation(item.ObjectMgrReference.AdvWorldRef.ActualPlayer, item);

            mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(ci);
        }

        private void ItemList_HandleEquip()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item == null)
            {
                return;
            }

            // From here a weapon always goes to the primary slot. Skill devices also go to the
            // primary slot.
            if (item.ObjectType == AdvObjectManager.AdvObjectType.ItemWaffe)
            {
                this.ItemList_ExecuteEquipWeapon(WeaponSlot.Primary);
            }
            if (item.ObjectType == AdvObjectManager.AdvObjectType.ItemSKillDevice)
            {
                this.ItemList_ExecuteEquipSkill(WeaponSlot.Primary);
            }
            else if (item.ObjectType == AdvObjectManager.AdvObjectType.ItemRustung)
            {
                // Armor has no slot choice and goes straight into the command queue.
                AdvSysComExecObjectEquipRustung aicObj =
                    new AdvSysComExecObjectEquipRustung(
                        mFigurReference.ObjectMgrReference.AdvWorldRef.ActualPlayer, (AdvObjectItemRustung)item);

                mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(aicObj);
            }
        }

        /// <summary>
        /// The item list_ execute equip weapon.
        /// </summary>
        /// <param name="_slot">
        /// The _slot.
        /// </param>
        private void ItemList_ExecuteEquipWeapon(WeaponSlot _slot)
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            // A selected item that is not a weapon queues nothing, but the state is still reset
            // below.
            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItemWaffe;
            if (item != null)
            {
                AdvSysComExecObjectEquipWaffe aicObj = new AdvSysComExecObjectEquipWaffe(
                    mFigurReference.ObjectMgrReference.AdvWorldRef.ActualPlayer,
                    (AdvObjectItemWaffe)item,
                    _slot == WeaponSlot.Primary ? ObneZa.AdvSys.AdvEquipment.WaffeAccess.Primary : ObneZa.AdvSys.AdvEquipment.WaffeAccess.Secondary);

                mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(aicObj);
            }

            // Ends InWeaponEquip, which fades the equip hints out.
            InputState = State.Normal;
        }

        /// <summary>
        /// The item list_ execute equip skill.
        /// </summary>
        /// <param name="_slot">
        /// The _slot.
        /// </param>
        private void ItemList_ExecuteEquipSkill(WeaponSlot _slot)
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItemSkillDevice;
            if (item != null)
            {
                AdvSysComExecObjectEquipSkill aicObj = new AdvSysComExecObjectEquipSkill(
                    mFigurReference.ObjectMgrReference.AdvWorldRef.ActualPlayer,
                    (AdvObjectItemSkillDevice)item,
                    _slot == WeaponSlot.Primary ? ObneZa.AdvSys.AdvEquipment.SkillAccess.Primary : ObneZa.AdvSys.AdvEquipment.SkillAccess.Secondary);

                mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(aicObj);
            }

            InputState = State.Normal;
        }

		/// <summary>
		/// Finishes de equip hint fade.
		/// </summary>
		private void ItemList_EndEquipWeapon()
		{
		    // Called when InWeaponEquip is left; the hint alpha fades to 0.
		    this.FadeWeaponEquipHints(0f);
        }

        /// <summary>
        /// The item_ use item/ unlock item.
        /// </summary>
        private void ItemList_ItemAction()
        {
            // The use button only unlocks or uses. Unlike MenuSelect, it never falls back to
            // equipping.
            if (this.ItemList_TryUnlockItem())
            {
                return;
            }

            if (this.ItemList_CanUseItem())
            {
                this.ItemList_UseItem();
            }
        }

        /// <summary>
        /// The item list_ try unlock item.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool ItemList_TryUnlockItem()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return false;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item != null)
            {
                // Only an item that is locked and whose key the figure has is unlocked. A true
                // return makes the callers skip using the item.
                AdvObjectManager.ObjectLockResult ret = ((AdvObjectManager)this.mFigurReference.ObjectMgrReference).ObjectCheckLockStatus(this.mFigurReference, item);

                if (ret.mStatus == AdvObjectManager.ObjectLockStatus.LockedHaveKey)
                {
                    AdvPlayer player = mFigurReference.ObjectMgrReference.AdvWorldRef.ActualPlayer;
                    AdvSysComExecObjectPlayerUnlockItem aicObj = new AdvSysComExecObjectPlayerUnlockItem(
                        player, item, ret.mLockObject, ret.mKeyObject);
                    this.mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(aicObj);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The item list_ can use item.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool ItemList_CanUseItem()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return false;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item != null && item.IsUsable())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The item list_ can equip item.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool ItemList_CanEquipItem()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return false;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item != null && item.IsEquipable())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The item list_ can inspect item.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        private bool ItemList_CanInspectItem()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return false;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            // Requires an information object with the big window turned on and a description that
            // is neither empty nor "not-set".
            if (item != null && item.GetObjectInformation() != null && item.GetObjectInformation().mDescriptionBigWindowActive && !string.IsNullOrEmpty(item.GetObjectInformation().DescriptionBigWindow) && item.GetObjectInformation().DescriptionBigWindow != "not-set")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The item list_ use item.
        /// </summary>
        private void ItemList_UseItem()
        {
            ListBox inventoryList = this.InventoryList;

            if (inventoryList.SelectedIndex == -1)
            {
                return;
            }

            AdvObjectItem item = inventoryList.GetItemDataAt(inventoryList.SelectedIndex) as AdvObjectItem;
            if (item != null && item.IsUsable())
            {
                AdvSysComExecObjectPlayerUseObject uc =
                    new AdvSysComExecObjectPlayerUseObject(
                        mFigurReference.ObjectMgrReference.AdvWorldRef.ActualPlayer, item);

                mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(uc);
            }
        }

        /// <summary>
        /// The ItemList_UpdateItemList.
        /// </summary>
        private void ItemList_UpdateItemStatus()
        {
            ListBox inventoryList = (ListBox)mWidgets[WidgetNames._InvList];

            // While combining, the first item and every item that cannot be combined are shown
            // disabled.
            if (InputState == State.InCombine || InputState == State.InWorldCombine)
            {
                foreach (ListBoxItem item in inventoryList.Items)
                {

                    if (item.Tag == inventoryList.GetItemDataAt(mCombineIndex) || !(item.Tag as AdvObject).IsCombinable())
                    {
                        item.Enabled = false;
                    }
                    else
                    {
                        item.Enabled = true;
                    }
                }
            }
            else
            {
                foreach (ListBoxItem item in inventoryList.Items)
                {
                    item.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The item list_ select next.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
		private bool ItemList_SelectNext()
        {
            ListBox inventoryList = this.InventoryList;

		    int previousSel = inventoryList.SelectedIndex;

            if (inventoryList.Items.Count > 0)
            {
                // Outside a combine only one step is taken. While combining, steps repeat until
                // the entry is combinable and is not the first item, or the selection is back
                // where it started.
                do
                {
                    if (inventoryList.SelectedIndex == -1)
                    {
                        inventoryList.SelectedIndex = 0;
                        previousSel = 0;
                    }
                    else if (inventoryList.SelectedIndex == inventoryList.Items.Count - 1 && inventoryList.Items.Count > 2)
                    {
                        // Wraps to the top only with more than two items. Example: with two items,
                        // Next on index 1 stays on 1 and returns false, while with three items
                        // index 2 goes to 0.
                        inventoryList.SelectedIndex = 0;
                    }
                    else if (inventoryList.SelectedIndex < inventoryList.Items.Count - 1)
                    {
                        inventoryList.SelectedIndex += 1;
                    }

                    // Starting from no selection counts the newly chosen first entry as the
                    // previous one. That first step therefore returns false and does not call
                    // ItemList_SelectionChanged.
                    if (!(this.InputState == State.InCombine || this.InputState == State.InWorldCombine))
                    {
                        break;
                    }
				} while (inventoryList.SelectedIndex != previousSel && (!this.CombineIsSelectedItemCombinable() || inventoryList.SelectedIndex == this.mCombineIndex));
            }

            // False means the selection ended where it started.
            if (previousSel == inventoryList.SelectedIndex)
            {
                return false;
            }

			this.ItemList_SelectionChanged(previousSel);

            return true;
        }

        /// <summary>
        /// The item list_ select previous.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
		private bool ItemList_SelectPrevious()
		{
            ListBox inventoryList = this.InventoryList;
            int previousSel = inventoryList.SelectedIndex;

			if (inventoryList.Items.Count > 0)
			{
			    do
			    {
			        // Starting from no selection jumps to the last entry, which again counts as no
			        // change.
			        if (inventoryList.SelectedIndex == -1)
			        {
                        inventoryList.SelectedIndex = inventoryList.Items.Count - 1;
			            previousSel = inventoryList.SelectedIndex;
			        }
			        else if (inventoryList.SelectedIndex == 0 && inventoryList.Items.Count > 2)
			        {
			            // Wraps to the bottom only with more than two items, mirroring
			            // ItemList_SelectNext.
			            inventoryList.SelectedIndex = inventoryList.Items.Count - 1;
			        }
			        else if (inventoryList.SelectedIndex > 0)
			        {
			            inventoryList.SelectedIndex -= 1;
			        }

			        if (!(this.InputState == State.InCombine || this.InputState == State.InWorldCombine))
			        {
			            break;
			        }
				} while (inventoryList.SelectedIndex != previousSel && (!this.CombineIsSelectedItemCombinable() || inventoryList.SelectedIndex == this.mCombineIndex));
            }

            if (previousSel == inventoryList.SelectedIndex)
            {
                return false;
            }

			this.ItemList_SelectionChanged(previousSel);

            return true;
        }

		/// <summary>
		/// Reacts on changed selection index.
		/// </summary>
		/// <param name="_previousSelection">The previousily selected index.</param>
		/// <returns>FALSE if selection was restored to previous selection.</returns>
		private bool ItemList_SelectionChanged(int _previousSelection)
		{
            var inventoryList = this.InventoryList;

			// While combining, a selection of an item that cannot be combined, or of the first
			// item, is put back to the previous index and reported as false.
			if (this.mState == State.InCombine || this.mState == State.InWorldCombine)
            {
				if (!this.CombineIsSelectedItemCombinable() || inventoryList.SelectedIndex == this.mCombineIndex)
                {
				    inventoryList.SelectedIndex = _previousSelection;
                    return false;
                }
            }

			UpdateButtonStates();

			if (this.mState == State.InCombine || this.mState == State.InWorldCombine)
            {
                CombineSelectSecond();
            }

            return true;
        }

        private void Container_ContainerChangedEvent(bool _added, ObjectBase _obj)
        {
            this.NotifyInventoryItemAddedOrRemoved(_added, _obj);
        }

        /// <summary>
        /// The inventory list_ event mouse item activate.
        /// </summary>
        /// <param name="_data">
        /// The _data.
        /// </param>
        private void inventoryList_EventMouseItemActivate(SelectionChangedEventData _data)
        {
            // Mouse selection goes through the same combine rules as keyboard selection.
            this.ItemList_SelectionChanged(_data.OldSelection);
        }

        /// <summary>
        /// The listitem_ event mouse wheel.
        /// </summary>
        /// <param name="_sender">
        /// The _sender.
        /// </param>
        /// <param name="_rel">
        /// The _rel.
        /// </param>
        private void listitem_EventMouseWheel(Widget _sender, int _rel)
        {
            if (_rel < 0)
            {
                this.ItemList_SelectNext();
            }
            else if (_rel > 0)
            {
                this.ItemList_SelectPrevious();
            }
        }

        /// <summary>
        /// The fade weapon equip hints.
        /// </summary>
        /// <param name="_targetValue">
        /// The _target value.
        /// </param>
        private void FadeWeaponEquipHints(float _targetValue)
        {
            // The previous fade is stopped so that two sequences never animate the same alpha at
            // once.
            if (this.mGuiAlphaAnimationSequence != null)
            {
                this.mGuiAlphaAnimationSequence.StopAndRemove();
            }

            this.mGuiAlphaAnimationSequence = new EffectSequence();
            this.mGuiAlphaAnimationSequence.IsGuiEffect = true;
            VisualContext.Director.QueueEffect(this.mGuiAlphaAnimationSequence, "WeaponEquipHints");

            if (_targetValue == 1f)
            {
                FloatAnimLinear fadeIn = new FloatAnimLinear(0.0f, 1f, _targetValue / 2f);
                fadeIn.Target = this.mGuiAlphaAnimatableFloat;

                FloatOscillatorAnim blendy = new FloatOscillatorAnim(0f, 1.8f, 1f, 0.5f, _targetValue / 2f, eFloatOscillator.Triangle);
                blendy.Target = this.mGuiAlphaAnimatableFloat;
                this.mGuiAlphaAnimationSequence.AddEffect(blendy);

                fadeIn = new FloatAnimLinear(0f, 0.001f, _targetValue);
                fadeIn.Target = this.mGuiAlphaAnimatableFloat;
                this.mGuiAlphaAnimationSequence.AddEffect(fadeIn);
            }
            else
            {
                FloatAnimLinear fadeOut = new FloatAnimLinear(0f, 0.3f, _targetValue);
                fadeOut.Target = this.mGuiAlphaAnimatableFloat;
                this.mGuiAlphaAnimationSequence.AddEffect(fadeOut);
            }
        }

        /// <summary>
        /// Sets the given widget to the texture of a given item.
        /// </summary>
        /// <param name="_widget">
        /// The widget which icon should be set.
        /// </param>
        /// <param name="_item">
        /// The item whichs icon should be rendered into the given widget.
        /// </param>
        private void SetWidgetToItemTexture(WidgetNames _widget, AdvObjectItem _item)
        {
            Widget widget = this.mWidgets[_widget];
            // Handles ImageButton through NormalGfx and StaticImage through Image; any other
            // widget type is left unchanged. A null item hides the widget.
            if (widget is ImageButton)
            {
                ImageButton avaImg = widget as ImageButton;
                if (avaImg == null)
                {
                    return;
                }

                if (_item == null)
                {
                    avaImg.NormalGfx = null;
                    avaImg.Visible = false;
                    return;
                }

                // Lookup item icon.
                avaImg.NormalGfx = VisualContext.ResMan.GetBitmap2D(ResolveItemIconResource(_item));
                avaImg.Visible = true;
                // Alpha is set back to 1 because the combine success effect fades the icons to 0.
                avaImg.Alpha = 1f;
            }
            else
            {
                StaticImage avaImg = widget as StaticImage;
                if (avaImg == null)
                {
                    return;
                }

                if (_item == null)
                {
                    avaImg.Image = null;
                    avaImg.Visible = false;
                    return;
                }

                // Lookup item icon.
                avaImg.Image = VisualContext.ResMan.GetBitmap2D(ResolveItemIconResource(_item));
                avaImg.Visible = true;
                avaImg.Alpha = 1f;
            }
        }

        /// <summary>
        /// The resolve item icon resource.
        /// </summary>
        /// <param name="_item">
        /// The _item.
        /// </param>
        /// <returns>
        /// The System.String.
        /// </returns>
        private static string ResolveItemIconResource(AdvObjectItem _item)
        {
            if (_item == null)
            {
                return null;
            }

            // The icon resource token is the fallback. A sprite main visual's graphics token takes
            // priority. A null item gives a null token.
            string spriteToken = _item.mIconResourceToken;
            bool wasNullVisual = false;

            var visObj = _item.GetMainVisual();
            if (visObj == null)
            {
                // Visuals created only to read the token are destroyed again below, so the item's
                // visual state stays as it was.
                _item.CreateVisuals();
                visObj = _item.GetMainVisual();
                wasNullVisual = true;
            }

            if (visObj != null && visObj is VisualTypeObjectSprite)
            {
                VisualTypeObjectSprite visSprite = visObj as VisualTypeObjectSprite;
                spriteToken = visSprite.mGfxToken;
            }

            if (wasNullVisual)
            {
                _item.DestroyVisuals();
            }

            return spriteToken;
        }

        /// <summary>
        /// The render gfx.
        /// </summary>
        public override void RenderGfx()
		{
			// Does nothing before Initialize or after Remove.
			if (!mInitialized)
			{
				return;
			}

			base.RenderGfx();

            ListBox inventoryList = (ListBox)mWidgets[WidgetNames._InvList];

		    if (!inventoryList.Visible)
		    {
			    return;
		    }

		    if (mCombineIndex != -1)
		    {
			    // The first combine item is redrawn every frame.
			    inventoryList.Items[mCombineIndex].NeedRedraw = true;
		    }

            ListBox invList = (ListBox)mWidgets[WidgetNames._InvList];
            if (invList.SelectedIndex == -1)
            {
                return;
            }

            var showItem = invList.GetItemDataAt(invList.SelectedIndex) as AdvObjectItem;
            // The info image is rebuilt only when the selected item changes. Only weapons and
            // armor get one.
            if (showItem == mCurrentShowItem)
            {
                return;
            }

            // Stops the previous item's info effect. The bitmap of that item is released in the
            // effect's DoneEvent handler.
            this.FadeOutItemDescription(false);

            mCurrentShowItem = showItem;
            mCurrentShowBitmap = null;

            if (showItem is AdvObjectItemWaffe)
            {
                // A temporary info visual renders the bitmap and is removed at once.
                var bmp = showItem.ObjectMgrReference.AdvWorldRef.AdvSystem.TypeMgr.CreateNewVisualTypeObject(TypeObjectType.VisualWeaponInfo) as VisualTypeObjectWeaponInfo;
                bmp.Initialize(showItem, showItem.Token);
                bmp.RenderGfx();

                mCurrentShowBitmap = bmp.WeaponInfoBitmap;
                // The bitmap is detached from the temporary visual before Remove. From here this
                // screen owns it, and it is disposed in the DoneEvent of mCurrentShowFX.
                bmp.WeaponInfoBitmap = null;
                bmp.Remove();
            }
            else if (showItem is AdvObjectItemRustung)
            {
                var bmp = showItem.ObjectMgrReference.AdvWorldRef.AdvSystem.TypeMgr.CreateNewVisualTypeObject(TypeObjectType.VisualArmorInfo) as VisualTypeObjectArmorInfo;
                bmp.Initialize(showItem, showItem.Token);
                bmp.RenderGfx();

                mCurrentShowBitmap = bmp.ArmorInfoBitmap;
                bmp.ArmorInfoBitmap = null;
                bmp.Remove();
            }

            if (mCurrentShowBitmap != null)
            {
                var infoImageWidget = mWidgets[WidgetNames._InvObjInfo] as StaticImage;
                infoImageWidget.Image = mCurrentShowBitmap;
                infoImageWidget.Alpha = 1f;
                // Centered horizontally on the figure image, shifted 5 px right, with its centre
                // at three quarters of the image height. Example: a 200x300 image and a 100x40
                // bitmap give X = 100 - 50 + 5 = 55 and Y = 225 - 20 = 205.
                infoImageWidget.X = mWidgets[WidgetNames._InvEquipImage].Width / 2f - mCurrentShowBitmap.Width / 2f + 5f;
                infoImageWidget.Y = mWidgets[WidgetNames._InvEquipImage].Height * 0.75f - mCurrentShowBitmap.Height / 2f;
                infoImageWidget.Width = mCurrentShowBitmap.Width;
                infoImageWidget.Height = mCurrentShowBitmap.Height;

                this.mCurrentShowFX = new Effect();
                this.mCurrentShowFX.IsGuiEffect = true;
                // The local copy keeps the handler tied to this bitmap even after
                // mCurrentShowBitmap points to a newer one.
                IDrawableBitmap2D copyOfImage = mCurrentShowBitmap;

                this.mCurrentShowFX.DoneEvent += delegate
                {
                    infoImageWidget.Image = null;
                    infoImageWidget.Alpha = 0f;
                    copyOfImage.Dispose();
                };

                this.VisualContext.Director.QueueEffect(this.mCurrentShowFX, "InventoryShortInfo");
            }
        }

        /// <summary>
        /// Fading out active item description.
        /// </summary>
        private void FadeOutItemDescription(bool _instantly)
        {
            _instantly = true;
            if (this.mCurrentShowFX != null)
            {
                if (_instantly)
                {
                    this.mCurrentShowFX.StopAndRemove();
                }
            }
        }

        /// <summary>
        /// The Player (inventory owner) armor changed.
        /// </summary>
        /// <param name="_armor">The new equipped armor.</param>
        private void Player_SwitchedArmorEvent(AdvObjectItemRustung _armor)
        {
            // The list is rebuilt to move the equipped marker.
            SetWidgetToItemTexture(WidgetNames._InvArmor, _armor);
            NotifyInventoryItemAddedOrRemoved(false, null);
        }

        private void Player_SwitchedWeaponEvent(AdvObjectItemWaffe _oldWaffe, AdvObjectItemWaffe _newWaffe, ObneZa.AdvSys.AdvEquipment.WaffeAccess _slot)
        {
            WidgetNames widId = _slot == AdvEquipment.WaffeAccess.Primary ? WidgetNames._InvEquipL : WidgetNames._InvEquipR;
            // Decided before the rebuild. The selection follows the switch only when the old
            // weapon was selected and this slot was the one last clicked.
            bool selectItem = this.InventoryList.SelectedItem != null && this.InventoryList.SelectedItem.Tag == _oldWaffe && widId == this.mActiveMouseEquipSelection;

            SetWidgetToItemTexture(widId, _newWaffe);
            // The list is rebuilt to move the equipped marker to the new weapon.
            NotifyInventoryItemAddedOrRemoved(false, null);

            if (selectItem)
            {
                this.ItemList_SelectSpecificItem(_newWaffe);
            }
        }

        private void Player_SwitchedSkillEvent(AdvObjectItemSkillDevice _oldSkill, AdvObjectItemSkillDevice _newSkill, ObneZa.AdvSys.AdvEquipment.SkillAccess _slot)
        {
            WidgetNames widId = _slot == AdvEquipment.SkillAccess.Primary ? WidgetNames._InvEquipDevL : WidgetNames._InvEquipDevR;
            bool selectItem = this.InventoryList.SelectedItem != null && this.InventoryList.SelectedItem.Tag == _oldSkill && widId == this.mActiveMouseEquipSelection;

            SetWidgetToItemTexture(widId, _newSkill);
            NotifyInventoryItemAddedOrRemoved(false, null);

            if (selectItem)
            {
                this.ItemList_SelectSpecificItem(_newSkill);
            }
        }

        private void mFigurReference_GotMoneyEvent(float _amount)
        {
            // The amount is ignored; the label always shows the figure's current total.
            mWidgets[WidgetNames._InvMoneyText].Text = VisualContext.TexidMgr.GetTextForToken("TXTREF_TITLE_MONEY") + ": " +
                                                       mFigurReference.mMoneyValue.ToString();
        }

        private void mFigurReference_GotExperienceEvent(float _amount)
        {
            mWidgets[WidgetNames._InvXPText].Text =
                VisualContext.TexidMgr.GetTextForToken("TXTREF_TITLE_SYRATRON") + ": " +
                mFigurReference.mExperienceValue.ToString();
        }

        /// <summary>
        /// Starts the gui combination with world item.
        /// </summary>
        /// <param name="_item">
        /// The item being combined.
        /// </param>
        public void StartCombineWithWorldObject(AdvObject _item)
        {
            // A second world combine while one is running is ignored.
            if (InputState == State.InWorldCombine)
            {
                return;
            }

            mCombineWorldItem = _item as AdvObjectItem;

            // Objects that are not items are logged and ignored, and the state stays unchanged.
            if (mCombineWorldItem == null)
            {
                BLLog.DefaultLogsys.LogError("Uh-oh. The object we are trying to combine is null or not an item");
                return;
            }

            // Disable combine input.
            InputState = State.InWorldCombine;

            // Composite and animate background icon.
            FxBitmap2D combineSelection = new FxBitmap2D();
            combineSelection.Bitmap = VisualContext.ResMan.GetBitmap2D(ResolveItemIconResource(_item as AdvObjectItem));

            // The icon first follows the world object, then flies to the centre of the first
            // combine slot.
            Pos2DFollowObject follow = new Pos2DFollowObject(0f, 0.3f, _item.Token);
            combineSelection.AddValueAnimator("Position", follow);

            // Slot centre in absolute coordinates. Example: a 64x64 slot at (400, 100) gives (432,
            // 132).
            float targetX = mWidgets[WidgetNames._InvCombine1].AbsoluteArea.X + mWidgets[WidgetNames._InvCombine1].Width / 2.0f;
            float targetY = mWidgets[WidgetNames._InvCombine1].AbsoluteArea.Y + mWidgets[WidgetNames._InvCombine1].Height / 2.0f;
            Pos2DInterpolation lerp =
                new Pos2DInterpolation(0.5f, 1f, new Position2D<float>(targetX, targetY), ePos2DInterpolation.Cubic);
            combineSelection.AddValueAnimator("Position", lerp);
            combineSelection.AddAlphaAnimator(0f, 0.2f, 0.0f, 1f);
            combineSelection.AddAlphaAnimator(1.5f, 0.5f, 1f, 0f);
            combineSelection.AddScaleAnimator_Pulse(0.2f, 1.8f, 2f);
            combineSelection.ScaleToPixelSize(mWidgets[WidgetNames._InvCombine1].Width, mWidgets[WidgetNames._InvCombine1].Height);
            combineSelection.RenderLayer = RenderLayer.OnTopOfGUI;
            combineSelection.TimeOut = 2.5f;
            combineSelection.IsGuiEffect = true;
            // The screen opens only when the flight ends normally. If the effect is stopped early,
            // nothing happens.
            lerp.DoneEvent += (_sender, _forced) =>
            {
                if (_forced)
                {
                    return;
                }
                this.Show();
                SetWidgetToItemTexture(WidgetNames._InvCombine1, mCombineWorldItem);

                ListBox listBox = (ListBox) mWidgets[WidgetNames._InvList];
                // No entry is selected, so the player picks the second item first.
                listBox.SelectedIndex = -1;
            };

            mFigurReference.PlayEffect(combineSelection, "StartWorldCombineItemFly");
        }

        /// <summary>
        /// The play combine fail effect.
        /// </summary>
        private void PlayCombineFailEffect()
        {
            // A running fail effect is restarted instead of being stacked.
            if (this.mCombineFailSequence != null)
            {
                this.mCombineFailSequence.StopAndRemove();
            }

            mCombineFailSequence = new EffectSequence();
            mCombineFailSequence.IsGuiEffect = true;
            this.VisualContext.Director.QueueEffect(this.mCombineFailSequence, "CombineFail");

            // The window shake through XPos, the red X fade and the sound run in parallel.
            var parallelizer = new EffectParallelizer();
            this.mCombineFailSequence.AddEffect(parallelizer);

            FloatOscillatorAnim xposAnim = new FloatOscillatorAnim(0, 0.3f, 6.5f, 2f, eFloatOscillator.Triangle);
            xposAnim.Target = this.mGuiXPosAnimatableFloat;
            parallelizer.AddEffect(xposAnim);

            FloatAnimLinear alphaAnim = new FloatAnimLinear(0f, 0.4f, 1f, 0f);
            alphaAnim.Target = mCombineFailAlphaAnimatableFloat;
            parallelizer.AddEffect(alphaAnim);

            FxSound gfxSound = new FxSound(0, "RES_SOUND_COMBINE_FAIL", null);
            parallelizer.AddEffect((Effect)gfxSound);
		}

		/// <summary>
		/// Plays the combine success effect.
		/// </summary>
		private void PlayCombineSuccessEffectAndExecute()
		{
            if (this.mCombineSuccessSequence != null)
            {
                this.mCombineSuccessSequence.StopAndRemove();
            }

			mCombineSuccessSequence = new EffectSequence();
            mCombineSuccessSequence.IsGuiEffect = true;
			VisualContext.Director.QueueEffect(this.mCombineSuccessSequence, "CombineSuccess");

			var parallelizer = new EffectParallelizer();
			mCombineSuccessSequence.AddEffect(parallelizer);
			// Both combine slots glow at the same time as the icons fade and the sound plays.
			parallelizer.AddEffect(CreateComboGlowEffect(WidgetNames._InvCombine1));
			parallelizer.AddEffect(CreateComboGlowEffect(WidgetNames._InvCombine2));

			FloatAnimLinear alphaAnim = new FloatAnimLinear(0.2f, 0.5f, 0f);
			alphaAnim.Target = mCombineSuccessAlphaAnimatableFloat;
            parallelizer.AddEffect(alphaAnim);

			FxSound gfxSound = new FxSound(0, "RES_SOUND_COMBINE_SUCCESS", null);
            parallelizer.AddEffect(gfxSound);

			// The stored action is queued when the parallel effects end. Clearing is disabled
			// until then, so the combine cannot be dropped halfway.
			parallelizer.DoneEvent += ComboEffect_DoneEvent;

		    // Disable the clear button after the combine action.
            mWidgets[WidgetNames._InvCombineClear].Enabled = false;
        }

        /// <summary>
        /// The combo effect_ done event.
        /// </summary>
        /// <param name="_sender">
        /// The _sender.
        /// </param>
        /// <param name="_forced">
        /// The _forced.
        /// </param>
        private void ComboEffect_DoneEvent(Effect _sender, bool _forced)
		{
            // Re-enable the clean button after the combine effect resolved.
            mWidgets[WidgetNames._InvCombineClear].Enabled = true;

			// If the combine state was left during the effect, for example by Hide, the action is
			// dropped without being executed.
			if (InputState != State.InCombine && InputState != State.InWorldCombine)
			{
				this.mCombineAction = null;
				return;
			}

            // Clean gui state.
            bool dontHide = InputState == State.InWorldCombine;
            // The state is reset before queueing. Leaving the combine clears the selection, but
            // the action already holds both items.
            InputState = State.Normal;

            // Delayed executing is somehow ugly.
            this.mFigurReference.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(this.mCombineAction);
            this.mCombineAction = null;

            // Restores the icon alpha that the success effect faded to 0.
            this.mCombineSuccessAlphaAnimatableFloat.Value = 1f;

            // dontHide is true for world combines, and the screen is then closed, because it was
            // opened only for that combine.
            if (dontHide)
            {
                Hide();
            }
        }

        /// <summary>
        /// The create combo glow effect.
        /// </summary>
        /// <param name="_widgetId">
        /// The _widget id.
        /// </param>
        /// <returns>
        /// The ObneZa.FxSystem.FxBitmap2D.
        /// </returns>
        private FxBitmap2D CreateComboGlowEffect(WidgetNames _widgetId)
        {
            var widgetPos = mWidgets[_widgetId].AbsoluteArea;
            var widgetSource = mWidgets[_widgetId].Size;
            // The glow is placed at the centre of the widget.
            widgetPos.X += widgetSource.X / 2f;
            widgetPos.Y += widgetSource.Y / 2f;

            FxBitmap2D comboGlow = new FxBitmap2D(0.0f, 0.85f, VisualContext.ResMan.GetBitmap2D("RES_BITMAP2D_COMBOGLOW"), widgetPos.X, widgetPos.Y);
            if (comboGlow.Bitmap == null)
            {
                return null;
            }

            // The glow is scaled to the widget size and then enlarged by 20%. Example: a 64 px
            // wide widget and a 128 px bitmap give 0.5 × 1.2 = 0.6.
            comboGlow.ScaleX = widgetSource.X / comboGlow.Bitmap.Width;
            comboGlow.ScaleY = widgetSource.Y / comboGlow.Bitmap.Height;
            comboGlow.ScaleX *= 1.2f;
            comboGlow.ScaleY *= 1.2f;
            comboGlow.RenderLayer = RenderLayer.OnTopOfGUI;
            comboGlow.IsGuiEffect = true;
            comboGlow.AddAlphaAnimator(0f, 0.5f, 0f, 1f);
            comboGlow.AddAlphaAnimator(0.5f, 0.25f, 1f, 0f);

            return comboGlow;
        }
    }
}
