/*
 * Serializable form of the skill-information visual type object: headline position, info text
 * frame and token, and info graphic frame and token, tagged as VisualSkillInformation.
 * VisualTypeObjectSkillInformation fills it in WriteDataObject and reads it back in
 * RelocateFromDataObject, and the type manager's factory builds the live object from it.
 */
using System;

using Phase.NET.Base;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual2D
{
    [Serializable]
    public class VisualTypeObjectSkillInformationData : VisualTypeObjectData
    {
        public Position2D<int> mHeadlineTextPos;
        public Rectangle2D<int> mInfoTextFrame;
        public string mInfoTextToken;
        public Rectangle2D<int> mInfoGfxFrame;
        public string mInfoGfxToken;

        /// <summary>
        /// Gets a standard data template object.
        /// </summary>
        /// <returns>Initialized data object.</returns>
        public VisualTypeObjectSkillInformationData()
            : base()
        {
            mObjectType = TypeObjectType.VisualSkillInformation;

            mHeadlineTextPos = new Position2D<int>();
            mInfoTextFrame = new Rectangle2D<int>();
            // Tokens default to "not-set", so a default-built data object has non-null strings.
            mInfoTextToken = "not-set";
            mInfoGfxFrame = new Rectangle2D<int>();
            mInfoGfxToken = "not-set";
        }

        public VisualTypeObjectSkillInformationData(string _token, bool _active, int _timeinterval, string _gfxtoken,
            Position2D<int> _headtextpos,
            Rectangle2D<int> _infotextpos, string _texttoken,
            Rectangle2D<int> _gfxpos, string _infogfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualSkillInformation;

            // The passed position and rectangles are copied into new instances, so later changes
            // by the caller do not reach this object; the token strings are taken as given.
            mHeadlineTextPos = new Position2D<int>(_headtextpos);

            mInfoTextFrame = new Rectangle2D<int>(_infotextpos);
            mInfoTextToken = _texttoken;
            mInfoGfxFrame = new Rectangle2D<int>(_gfxpos);
            mInfoGfxToken = _infogfxtoken;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager _tom = _mObjectMgrReference as TypeObjectManager;
            if (_tom != null)
            {
                VisualManagerContext context = _tom.VisualContextDefaultRef;
            }
            // The live object is produced by the manager's factory for the VisualSkillInformation
            // type.
            return _tom.CreateNewVisualTypeObject(TypeObjectType.VisualSkillInformation);
        }
    }
}
