/*
 * Serializable saved form of an NPC info visual. Next to the base token, active flag, time
 * interval and graphics token, it holds three tokens for dialog info, new dialog info and quest
 * info. CreateOriginalObject asks the TypeObjectManager for a new VisualNPCInfo object.
 */
namespace ObneZa.Visual2D
{
    using System;
    using System.Runtime.CompilerServices;
    using ObneZa.AdvSys;
    using ObneZa.AdvType;
    using ObneZa.Visual;

    [Serializable]
    public class VisualTypeObjectDataNPCInfo : VisualTypeObjectData
    {
        /// <summary>
        /// These are public fields, so they are serialized together with the object; the
        /// constructors fill them in.
        /// </summary>
        public string mDialogInfoToken;
        public string mDialogNewInfoToken;
        public string mQuestInfoToken;

        /// <summary>
        /// Used when no tokens are known yet; each of the three tokens starts as the text not-set.
        /// </summary>
        public VisualTypeObjectDataNPCInfo()
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualNPCInfo;
            this.mDialogInfoToken = "not-set";
            this.mDialogNewInfoToken = "not-set";
            this.mQuestInfoToken = "not-set";
        }

        public VisualTypeObjectDataNPCInfo(string _token, bool _active, int _timeinterval, string _gfxtoken, string _dialogtoken, string _dialognewtoken, string _questtoken) : base(_token, _active, _timeinterval, _gfxtoken)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualNPCInfo;
            this.mDialogInfoToken = _dialogtoken;
            this.mDialogNewInfoToken = _dialognewtoken;
            this.mQuestInfoToken = _questtoken;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager tmgr = _mObjectMgrReference as TypeObjectManager;
            if (tmgr != null)
            {
                VisualManagerContext visualcontext = tmgr.VisualContextDefaultRef;
            }
            return tmgr.CreateNewVisualTypeObject(ObneZa.AdvType.TypeObjectType.VisualNPCInfo);
        }
    }
}
