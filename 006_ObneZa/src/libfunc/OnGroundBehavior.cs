/*
 * Describes how an item behaves toward the ground: whether it may be dropped, picked up or both,
 * where it is now, and which pickup effect plays. Values can be set from text through the generic
 * enum parser, and Clone copies all three fields. A new instance starts as DropAndGet, Somewhere
 * and no effect.
 */
using System;
using Phase.NET.GfxBase ;
using Phase.NET.Modules ;


namespace ObneZa.libfunc
{
    [Serializable]
    public class OnGroundBehavior
    {
        public OnGroundBehavior.DropGetStatus mDropGetValue;
        public OnGroundBehavior.ActualPlace mActualPlaceValue;
        public OnGroundBehavior.PickupEffectType mPickupEffect;

        public enum PickupEffectType {

            None,
            ItemGenericPickup,
            ItemGoldPickup,
            ItemExperiencePickup
        }

        public enum ActualPlace
        {
            Somewhere = 0,
            Onground = 1,
            Inventory = 2
        } 
		
        /// <summary>
        /// DropAndGet is 3, the union of Drop (1) and Get (2) as bits, but the checks below compare
        /// whole values rather than test bits.
        /// </summary>
        public enum DropGetStatus
        {
            None = 0,
            Drop = 1,
            Get = 2,
            DropAndGet = 3
        } 
        
        public OnGroundBehavior()
        {
            mDropGetValue = OnGroundBehavior.DropGetStatus.DropAndGet;
            mActualPlaceValue = OnGroundBehavior.ActualPlace.Somewhere;
            mPickupEffect = ObneZa.libfunc.OnGroundBehavior.PickupEffectType.None;
        }

        public OnGroundBehavior(OnGroundBehavior _obj)
        {
            mDropGetValue = _obj.mDropGetValue;
            mActualPlaceValue = _obj.mActualPlaceValue;
            mPickupEffect = _obj.mPickupEffect;
        }

        public OnGroundBehavior Clone()
        {
            return new OnGroundBehavior(this);
        }

        public OnGroundBehavior.DropGetStatus GetDropGetStatusFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<OnGroundBehavior.DropGetStatus>(_txt);
        }
        public OnGroundBehavior.ActualPlace GetActualPlaceFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<OnGroundBehavior.ActualPlace>(_txt);
        }
 
        public OnGroundBehavior.PickupEffectType GetPickupEffectFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<OnGroundBehavior.PickupEffectType>(_txt);
        }

        /// <summary>
        /// Leaves the pickup effect as it was.
        /// </summary>
        public void Init(OnGroundBehavior.DropGetStatus _status, OnGroundBehavior.ActualPlace _place)
        {
            mDropGetValue = _status;
            mActualPlaceValue = _place;
        }

        //gibt true zurück, wenn das Item droppable ist.
        public bool CheckDrop()
        {
            // Only Get forbids dropping, so None, Drop and DropAndGet all count as droppable.
            if (mDropGetValue == OnGroundBehavior.DropGetStatus.Get)
                return false;
            else
                return true;
        }

        public bool CheckGet()
        {
            // Get and DropAndGet allow pickup; None and Drop do not.
            if (mDropGetValue == OnGroundBehavior.DropGetStatus.Get || mDropGetValue == OnGroundBehavior.DropGetStatus.DropAndGet)
                return true;
            else
                return false;
        }
    }
}
