/*
 * Brain variant that, whenever its owner is hit, relocates every member of the PingPongs group in
 * the owner's parent container. All matching members with a sprite are first taken out of the
 * ItemPlacer. Each is then given a fresh placement, registered again at its new area, and sent
 * there through a fast GoalPingPoingMove while its room position stays where it was. The hit
 * message is then passed on to the base brain.
 */
using System.Collections.Generic;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Math;
using ObneZa.misc;
using ObneZa.Visual2D;

namespace ObneZa.AI.Goals {
    public class GoalThink_PingPoing : GoalThink {
        public GoalThink_PingPoing(AdvObjectAIControlled _owner) : base(_owner) {}

        protected override bool _HandleMessage(Message _msg) {
            if (_msg is Message_GotAttacked) {
                DropList pongpongs =
                    mOwner.ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(AIProfile.DropListNames[(int) DropListRef.PingPongs]);

                var listEntity = new List<AdvObjectAIControlled>();

                // Hide all pongs
                foreach (BlueprintObject blueobj in pongpongs.mDropList) {
                    // No check skips the owner, so it is relocated as well when its template token
                    // is in the list.
                    foreach (ObjectBase groupobj in mOwner.ContainerParent.Container.ContainerList) {
                            var liveObj = groupobj as AdvObjectAIControlled;
                            if (liveObj != null) {
                                if (liveObj.GetTemplateObjectReferenceToken() == blueobj.mObjectTemplateToken) {
                                    var sprite = liveObj.GetMainVisual() as VisualTypeObjectSprite;
                                    if (sprite != null) {
                                        // Every match is taken out of the ItemPlacer before any is
                                        // placed again, so no new spot is computed while another
                                        // member is still registered there.
                                        mOwner.ObjectMgrReference.AdvWorldRef.ItemPlacer.RemoveGameObject(liveObj);
                                        listEntity.Add(liveObj);
                                    }
                                }
                            }
                    }
                }

                // Show all poings
                foreach (var liveObj in listEntity) {
                    var pos = new Phase.NET.Modules.Position2D<float>();

                    var placer = mOwner.ObjectMgrReference.AdvWorldRef.ItemPlacer;
                    var visSprite = (liveObj.GetMainVisual() as VisualTypeObjectSprite);
                    Phase.NET.Modules.Position3D<float> oldPos = liveObj.RoomPos.Pos;
                    // The room position is cleared only while the placer computes the new spot and
                    // is restored afterwards, so the object travels there through the move goal.
                    liveObj.RoomPos.SetNowhere();
                    pos = placer.CalculatePosition(liveObj, ((Phase.NET.GfxBase.IObjectBase)visSprite.Sprite).Area.Size);
                    var newArea = new Phase.NET.Modules.Rectangle2D<float>(pos, ((Phase.NET.GfxBase.IObjectBase)visSprite.Sprite).Area.Size);
                    placer.AddGameObject(liveObj, newArea);

                    liveObj.RoomPos.Pos = oldPos;
                    liveObj.MoveSpeed = 1000;

                    // An existing move goal is not replaced, so the object keeps heading to its
                    // earlier target although its placer area already points at the new one.
                    if (!liveObj.Brain.HasSubgoal(typeof (GoalPingPoingMove))) {
                        liveObj.Brain.AddSubgoalToFront(new GoalPingPoingMove(liveObj, new Vector(pos.X, pos.Y, 0f), 5f));
                    }

                    // Damage instantly
                    if (liveObj.Brain.CurrentLocalSubGoal is GoalPingPoingMove) {
                        liveObj.Midenor_EndCombatRound();
                    }
                }
            }

            return base._HandleMessage(_msg);
        }
    }
}
