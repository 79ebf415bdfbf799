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
        public static void Initialize() {
            if(mInstance == null)
                mInstance = new VisualFactoryXNA2D();
			else
				throw new ApplicationException("Already initialized.");
        }
        public override VisualTypeObject CreateVisualType(VisualManagerContext _context,ObjectBaseManager _mgr,TypeObjectType _type) {
            VisualTypeObject newobj = null;
            switch(_type) {
                #region INTERACTIVE OBJECTS
                case TypeObjectType.OBJECT_DOOR: {
                        newobj = new VisualTypeObjectDoor2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_ITEM: {
                        newobj = new VisualTypeObjectItem2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_NPC: {
                        newobj = new VisualTypeObjectNPC2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_SIGN: {
                        newobj = new VisualTypeObjectSign2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_MONSTER: {
                        newobj = new VisualTypeObjectMonster2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_SEARCHBOX: {
                        newobj = new VisualTypeObjectSearchbox2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_SIMPLEGFX: {
                        newobj = new VisualTypeObjectSimpleGfx2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                #endregion
                #region SCREENTYPE OBJECTS
                case TypeObjectType.SCREENTYPE_FIGURINVENTORY: {
                        newobj = new VisualTypeObjectFigurInventoryScreen2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.SCREENTYPE_OBJECTINFORMATION: {
                        newobj = new VisualTypeObjectObjectInformation2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.OBJECT_ACTIONBUBBLE: {
                        newobj = new VisualTypeObjectFigurActionBubble2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                case TypeObjectType.SCREENTYPE_FIGURQUESTLOG: {
                        newobj = new VisualTypeObjectFigurQuestLogScreen2D(_context, _mgr as AdvObjectManager, _context.GuiManager);
                        break;
                    }
                case TypeObjectType.SCREENTYPE_FIGURJOURNAL: {
                        newobj = new VisualTypeObjectFigurJournalScreen2D(_context, _mgr as AdvObjectManager, _context.GuiManager);
                        break;
                    }
                case TypeObjectType.OBJECT_SKILL_INFORMATION: {
                        newobj = new VisualTypeObjectSkillInformation2D(_context, _mgr as AdvObjectManager);
                        break;
                    }
                #endregion
                #region STATUS BUTTONS
                case TypeObjectType.ICON_FIGURINVENTORYSACK: {
                        newobj = new VisualTypeObjectFigurInventorySackIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.ICON_FIGURQUESTLOG: {
                        newobj = new VisualTypeObjectFigurQuestLogIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.ICON_FIGURUMAP: {
                        newobj = new VisualTypeObjectFigurUmapIcon2D(_context, _mgr);
                        break;
                    }
                case TypeObjectType.ICON_FIGURJOURNAL: {
                        newobj = new VisualTypeObjectFigurJournalIcon2D(_context, _mgr);
                        break;
                    }
                #endregion
            }
            return newobj;
        }
    }
}
