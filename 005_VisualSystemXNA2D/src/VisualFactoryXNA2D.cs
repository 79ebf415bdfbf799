/*
 * Supplies the XNA 2D version of each visual type. A one-time static Initialize installs this
 * factory as the shared instance, and CreateVisualType maps a TypeObjectType to a new 2D visual
 * object bound to the given context and object manager. Interactive and screen types take the
 * manager as an adventure object manager, while the status icons take it as given.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.Interfaces;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.Visual2D;
using VisualSystemXNA2D.Visual;
using VisualSystemXNA2D.Core;
namespace VisualSystemXNA2D {
    public class VisualFactoryXNA2D:VisualFactory {
        /// <summary>
        /// Stores a new factory in mInstance on the first call; any later call throws
        /// ApplicationException, so callers must initialize exactly once.
        /// </summary>
        public static void Initialize() {
            if(mInstance == null)
                mInstance = new VisualFactoryXNA2D();
			else
				throw new ApplicationException("Already initialized.");
        }
        /// <summary>
        /// Each call builds a new object; a TypeObjectType value without a case here leaves newobj
        /// null and returns null, so callers must check the result.
        /// </summary>
        public override VisualTypeObject CreateVisualType(VisualManagerContext _context,ObjectBaseManager _mgr,TypeObjectType _type) {
            VisualTypeObject newobj = null;
            switch(_type) {
                #region INTERACTIVE OBJECTS
                // Interactive objects receive the manager through an as cast, so a manager that is
                // not an AdvObjectManager reaches the constructor as null instead of throwing.
                case TypeObjectType.VisualDoor: {
                        newobj = new VisualTypeObjectDoor2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualItem: {
                        newobj = new VisualTypeObjectItem2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualNPC: {
                        newobj = new VisualTypeObjectNPC2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                // Signs get VisualTypeObjectSign2D, whose constructor only forwards to its base.
                case TypeObjectType.VisualSign: {
                        newobj = new VisualTypeObjectSign2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualMonster: {
                        newobj = new VisualTypeObjectMonster2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualSearchBox: {
                        newobj = new VisualTypeObjectSearchbox2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualSimpleGfx2D: {
                        newobj = new VisualTypeObjectSimpleGfx2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                #endregion
                #region SCREENTYPE OBJECTS
                // Screen types use the same cast; the quest log and journal screens also take the
                // context's GUI manager.
                case TypeObjectType.VisualFigurInventoryScreen: {
                        newobj = new VisualTypeObjectFigurInventoryScreen2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualObjectInformation: {
                        newobj = new VisualTypeObjectObjectInformation2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualFigurActionBubble: {
                        newobj = new VisualTypeObjectFigurActionBubble2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.VisualFigurQuestLogScreen: {
                        newobj = new VisualTypeObjectFigurQuestLogScreen2D(_context, _mgr as AdvObjectManager, _context.GuiManager);
                        break;
                    }
                case TypeObjectType.VisualFigurJournalScreen: {
                        newobj = new VisualTypeObjectFigurJournalScreen2D(_context, _mgr as AdvObjectManager, _context.GuiManager);
                        break;
                    }
                case TypeObjectType.VisualSkillInformation: {
                        newobj = new VisualTypeObjectSkillInformation2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                #endregion
                #region STATUS BUTTONS
                // Status icons get the manager without a cast, so they accept any
                // ObjectBaseManager.
                case TypeObjectType.VisualFigurInventorySackIcon: {
                        newobj = new VisualTypeObjectFigurInventorySackIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.VisualFigurQuestLogIcon: {
                        newobj = new VisualTypeObjectFigurQuestLogIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.VisualFigurUMapIcon: {
                        newobj = new VisualTypeObjectFigurUmapIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.VisualFigurJournalIcon: {
                        newobj = new VisualTypeObjectFigurJournalIcon2D(_context, _mgr);
                        break;
                    }
                #endregion
            }
            return newobj;
        }
    }
}
